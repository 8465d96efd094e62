/*
 * Lowers the creep's armor by 3 and recalculates it through calcarmor_p; after 2 seconds it adds
 * the 3 back and removes itself, and CastUpdate restarts that timer.
 */
using UnityEngine;
using System.Collections;

public class ca_skill_at_armor_reduce : MonoBehaviour {
	private ca_creep_params CP;
	
	void Awake () {
		CP = GetComponent<ca_creep_params>();
		
		CP.armor = CP.armor - 3;
		CP.calcarmor_p();
		StartCoroutine("dispell", 2.0f);
	}
	
	public void CastUpdate () {
		StopCoroutine("dispell");
		StartCoroutine("dispell", 2.0f);
	}
	IEnumerator dispell(float waitTime) {
		yield return new WaitForSeconds( waitTime );
		CP.armor = CP.armor + 3;
		CP.calcarmor_p();
		Destroy (this);
	}
	
}
