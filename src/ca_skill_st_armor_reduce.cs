using UnityEngine;
using System.Collections;

/// <summary>
/// Armour reduction by ar for four seconds, applied only once Cast is called rather than on Awake.
/// </summary>
public class ca_skill_st_armor_reduce : MonoBehaviour {
	private ca_creep_params CP;
	public float ar;

	public void Cast () {
		CP = GetComponent<ca_creep_params>();

		CP.armor = CP.armor - ar;
		CP.calcarmor_p();

		StartCoroutine("dispell", 4.0f);
	}

	public void CastUpdate () {

		// Adds ar back without starting a new timer; the support towers stop the running dispell
		// first and then Cast again with the stronger value.
		CP.armor = CP.armor + ar;
		CP.calcarmor_p();

	}

	public IEnumerator dispell(float waitTime) {
		yield return new WaitForSeconds( waitTime );
		CP.armor = CP.armor + ar;
		CP.calcarmor_p();
		Destroy (this);
	}
}
