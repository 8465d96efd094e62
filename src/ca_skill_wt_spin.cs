/*
 * Freezes a creep and spins it 360 degrees per second about the up axis for 2 seconds. Awake saves
 * the maximum speeds and the position and starts the dispell timer. CastUpdate restarts the full 2
 * seconds from the new cast. When the timer ends, dispell restores speeds only if the creep is
 * alive, always resets its position, and removes this component.
 */
using UnityEngine;
using System.Collections;

public class ca_skill_wt_spin : MonoBehaviour {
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
		// Stopping first keeps a single timer running, so repeated casts extend the effect rather
		// than ending it early.
		StopCoroutine ("dispell");
		StartCoroutine ("dispell", 2f);	   	
	}



	IEnumerator dispell(float waitTime){
						yield return new WaitForSeconds(waitTime);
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
