/*
 * Starting one second after it begins, ignite calls AdjustCurrentHealth once per second with an
 * amount chosen by armor_type. Dispell removes the child debuff object and this component after
 * 4.5 seconds, which allows calls at 1, 2, 3 and 4 seconds. CastUpdate restarts both timers.
 */
using UnityEngine;
using System.Collections;

public class ca_skill_ft_ignite : MonoBehaviour {

	private ca_creep_params CP;
	private ca_skill_ft_ignite_debuff casftid;

	void Start () {
		CP = GetComponent<ca_creep_params>();
		casftid = GetComponentInChildren<ca_skill_ft_ignite_debuff>();
		StartCoroutine("ignite", 1.0f);
		StartCoroutine("dispell", 4.5f);
	}


	public void CastUpdate () {
		StopCoroutine("ignite");
		StopCoroutine("dispell");
		StartCoroutine("ignite", 1.0f);
		StartCoroutine("dispell", 4.5f);
	}

	IEnumerator ignite(float waitTime) {
		yield return new WaitForSeconds( waitTime );
		// Relative to the base 260, armor type 2 gets twice as much, type 3 gets 1.5 times and
		// type 4 gets half; other types get no call.
		if(CP.armor_type == 0){
			CP.AdjustCurrentHealth(260);
		}else if(CP.armor_type == 1){
			CP.AdjustCurrentHealth(260);
		}else if(CP.armor_type == 2){
			CP.AdjustCurrentHealth(520);
		}else if(CP.armor_type == 3){
			CP.AdjustCurrentHealth(390);
		}else if(CP.armor_type == 4){
			CP.AdjustCurrentHealth(130);
		}
		StartCoroutine("ignite", 1.0f);
	}
	IEnumerator dispell(float waitTime) {
		yield return new WaitForSeconds( waitTime );
		Destroy (casftid.gameObject);
		Destroy (this);
	}
}
