/*
 * Applies an adjustable slow. Cast takes the fraction slow of the creep's current move, rotation
 * and Walk animation speeds, subtracts those amounts and starts a 4-second dispell. Dispell adds
 * the stored amounts back, then destroys both the child debuff object and this component.
 */
using UnityEngine;
using System.Collections;

public class ca_skill_st_slow : MonoBehaviour {
	private ca_creep_params CP;
	private ca_skill_st_slow_debuff casstsd;

	/// <summary>
	/// Fraction of the current speed to remove; e.g. slow 0.25 on moveSpeed 8 stores 2 and leaves
	/// 6.
	/// </summary>
	public float slow;


	private float slow_p_ms;
	private float slow_p_rs;
	private float slow_p_as;
	

	
	public void Cast () {
		CP = GetComponent<ca_creep_params>();
		casstsd = GetComponentInChildren<ca_skill_st_slow_debuff>();
		slow_p_ms = CP.moveSpeed*slow;
		slow_p_rs = CP.rotationSpeed*slow;
		slow_p_as = CP.animation["Walk"].speed*slow;

		CP.moveSpeed = CP.moveSpeed - slow_p_ms;
	
		CP.rotationSpeed = CP.rotationSpeed - slow_p_rs;
		CP.animation["Walk"].speed = CP.animation["Walk"].speed - slow_p_as;

		
		StartCoroutine("dispell", 4f);
	}
	
	public void CastUpdate () {
	
		// Restores the stored amounts without touching the timer; the support towers stop the
		// running dispell first and then Cast again with the stronger slow.
		CP.moveSpeed = CP.moveSpeed + slow_p_ms;

		CP.rotationSpeed = CP.rotationSpeed + slow_p_rs;
		CP.animation["Walk"].speed = CP.animation["Walk"].speed + slow_p_as;
	}
	
	public IEnumerator dispell(float waitTime) {
		yield return new WaitForSeconds( waitTime );
		if(CP.moveSpeed>0){
			CP.moveSpeed = CP.moveSpeed + slow_p_ms;

			CP.rotationSpeed = CP.rotationSpeed + slow_p_rs;
			CP.animation["Walk"].speed = CP.animation["Walk"].speed + slow_p_as;				
			Destroy (casstsd.gameObject);
			Destroy (this);
		}else if(CP.moveSpeed == 0){
			Destroy (casstsd.gameObject);
			Destroy (this);
		}
	}
}
