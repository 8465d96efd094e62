/*
 * Stops a creep and sinks it 0.75 units when added. After 2 seconds, dispell returns it to the
 * saved position and, if it still has health, sets its move, Walk animation and rotation speeds to
 * the creep's maxMS, maxAS and maxRS. CastUpdate restarts the timer.
 */
using UnityEngine;
using System.Collections;

public class ca_skill_et_fracture : MonoBehaviour {
	private ca_creep_params CP;
	private float curms;
	private float curas;
	private float currs;
	private Vector3 curpos;

	void Awake () {
		CP = GetComponent<ca_creep_params>();
		curms = CP.maxMS;
		curas = CP.maxAS;
		currs = CP.maxRS;
		curpos=transform.position;
		CP.moveSpeed = 0;
		CP.animation["Walk"].speed = 0;
		CP.rotationSpeed = 0;	
		
		transform.position = new Vector3(transform.position.x,transform.position.y-0.75f,transform.position.z);
		StartCoroutine("dispell", 2.0f);

	}
	
	public void CastUpdate () {
		StopCoroutine("dispell");
		StartCoroutine("dispell", 2.0f);
	}
	
	IEnumerator dispell(float waitTime) {
		yield return new WaitForSeconds( waitTime );
		if(CP.curHP>0){
			CP.moveSpeed = curms;
			CP.animation["Walk"].speed = curas;
			CP.rotationSpeed = currs;	
			
			transform.position = curpos;
			
			Destroy (this);
		}
		if(CP.curHP<=0){
			transform.position = curpos;
				Destroy (this);
		}
	}
}
