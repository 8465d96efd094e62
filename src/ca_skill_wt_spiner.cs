/*
 * Works the same as ca_skill_wt_spin. It freezes the creep, rotates it 360 degrees per second for
 * 2 seconds, and extends that window on each CastUpdate. Then it restores the saved max speeds if
 * the creep is alive, resets its position, and destroys itself.
 */
using UnityEngine;
using System.Collections;

public class ca_skill_wt_spiner : MonoBehaviour {
	private ca_creep_params CP;
	private float curms;
	private float curas;
	private float currs;
	private Vector3 curpos;
	

	void Awake () {
		CP = GetComponent<ca_creep_params> ();		
		curms = CP.maxMS;
		curas = CP.maxAS;
		currs = CP.maxRS;
		curpos = CP.transform.position;
		CP.moveSpeed = 0.0f;
		CP.animation["Walk"].speed = 0.0f;
		CP.rotationSpeed = 0.0f;
		StartCoroutine ("dispell", 2f);	
		}
		

	void FixedUpdate ()
	{
			CP.transform.Rotate (Vector3.up * 360.0f * Time.deltaTime);
	}

		public void CastUpdate (){
			StopCoroutine ("dispell");
			StartCoroutine ("dispell", 2f);	   	
		}

	IEnumerator dispell(float waitTime){
		yield return new WaitForSeconds(waitTime);
		// Restored speeds come from maxMS, maxAS and maxRS saved in Awake, not from the creep's
		// speeds before the effect.
		if (CP.curHP > 0){
			CP.moveSpeed = curms;
			CP.animation["Walk"].speed = curas;
			CP.rotationSpeed = currs;
			CP.transform.position = curpos;
			Destroy (this);
		}
		if (CP.curHP <= 0){
			CP.transform.position = curpos;
			Destroy (this);
		}
	}
}
