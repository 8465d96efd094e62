/*
 * Freezes a creep's movement, Walk animation and rotation when added. After 2 seconds, a creep
 * that still has health gets its maxMS, maxAS and maxRS values back, and the component removes
 * itself in either case. CastUpdate restarts the timer.
 */
using UnityEngine;
using System.Collections;

public class ca_skill_et_petrifaction : MonoBehaviour {
	private ca_creep_params CP;
	private float curms;
	private float curas;
	private float currs;
	
	void Awake () {
		CP = GetComponent<ca_creep_params>();
		curms = CP.maxMS;
		curas = CP.maxAS;
		currs = CP.maxRS;
		CP.moveSpeed = 0;
		CP.animation["Walk"].speed = 0;
		CP.rotationSpeed = 0;	
		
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
			Destroy (this);
		}
		if(CP.curHP<=0){
			Destroy (this);
		}
	}
}
