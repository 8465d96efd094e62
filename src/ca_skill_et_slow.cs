using UnityEngine;
using System.Collections;

/// <summary>
/// Same 10% slow as ca_skill_ct_slowing for two seconds, with a recast only restarting the timer.
/// </summary>
public class ca_skill_et_slow : MonoBehaviour {
	private ca_creep_params CP;
	private float slow_p_ms;
	private float slow_p_rs;
	private float slow_p_as;

	void Awake () {
		CP = GetComponent<ca_creep_params>();
		
		slow_p_ms = CP.moveSpeed*0.1f;
		slow_p_rs = CP.rotationSpeed*0.1f;
		slow_p_as = CP.animation["Walk"].speed*0.1f;
		
		CP.moveSpeed = CP.moveSpeed - slow_p_ms;
		CP.rotationSpeed = CP.rotationSpeed - slow_p_rs;
		CP.animation["Walk"].speed = CP.animation["Walk"].speed - slow_p_as;

		StartCoroutine("dispell", 2.0f);
	}

	public void CastUpdate () {
		StopCoroutine("dispell");
		StartCoroutine("dispell", 2.0f);
	}

	IEnumerator dispell(float waitTime) {
		yield return new WaitForSeconds( waitTime );
		// The stored amounts are added back only while the creep still moves; a creep stopped by
		// death or another effect stays still and just loses the component.
		if(CP.moveSpeed>0){
			CP.moveSpeed = CP.moveSpeed + slow_p_ms;
			CP.rotationSpeed = CP.rotationSpeed + slow_p_rs;
			CP.animation["Walk"].speed = CP.animation["Walk"].speed + slow_p_as;	
			Destroy (this);
		}
		if(CP.moveSpeed<=0){
			Destroy (this);
		}
	}
}
