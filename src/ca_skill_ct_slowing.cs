/*
 * Slows a creep when added by taking 10% of its current move speed, rotation speed and Walk
 * animation speed, and storing each amount so dispell can add the same amounts back after 2
 * seconds. CastUpdate restarts the timer without slowing the creep a second time.
 */
using UnityEngine;
using System.Collections;

public class ca_skill_ct_slowing : MonoBehaviour {
	private ca_creep_params CP;
	private float slow_p_ms;
	private float slow_p_rs;
	private float slow_p_as;
	
	void Awake () {
		CP = GetComponent<ca_creep_params>();
		
		// E.g. moveSpeed 5 stores 0.5 and leaves 4.5.
		slow_p_ms = CP.moveSpeed*0.1f;
		slow_p_rs = CP.rotationSpeed*0.1f;
		slow_p_as = CP.animation["Walk"].speed*0.1f;
		
		CP.moveSpeed = CP.moveSpeed - slow_p_ms;
		CP.rotationSpeed = CP.rotationSpeed - slow_p_rs;
		CP.animation["Walk"].speed = CP.animation["Walk"].speed - slow_p_as;
		StartCoroutine("dispell", 2f);
	}

	public void CastUpdate () {
		StopCoroutine("dispell");
		StartCoroutine("dispell", 2.0f);
	}
	IEnumerator dispell(float waitTime) {
		yield return new WaitForSeconds( waitTime );	
		if(CP.moveSpeed>0){
			CP.moveSpeed = CP.moveSpeed + slow_p_ms;

			CP.rotationSpeed = CP.rotationSpeed + slow_p_rs;
			CP.animation["Walk"].speed = CP.animation["Walk"].speed + slow_p_as;

			Destroy (this);
		}
		if(CP.moveSpeed==0){
			Destroy (this);
		}
	}
}
