/*
 * Counts a salamander as spawned and changes its armor type every three seconds, swapping its
 * material to match. The armor type decides the damage multiplier that projectiles apply. Its
 * OnDestroy pays rewards only for creeps tagged "Dead".
 */
using UnityEngine;
using System.Collections;

public class ca_creep_salamander : MonoBehaviour {
	
	private ca_creep_access cca;
	private ca_creep_params cp;
	
	public Material[] skins;
	
	
	void Start () {
		cca = GetComponentInChildren<ca_creep_access>();
	
		ca_GameCore.spawned_creeps++;
		cp = GetComponent<ca_creep_params>();
		
		StartCoroutine("Skinshift", 3.0f);
	}
	
	
	IEnumerator Skinshift(float waitTime) {
		yield return new WaitForSeconds(waitTime);

		// Cycles 1 to 2 to 3 to 4 and back to 1, using skins[0] to skins[3]. If armor_type starts
		// outside 1 to 4, no branch matches and the cycle stops after the first wait.
		if (cp.armor_type == 1) {
 			cp.armor_type = 2;
			cca.renderer.sharedMaterial = skins[1];
			// Each step schedules the next one itself, so the cycle runs for as long as the object
			// exists.
			StartCoroutine("Skinshift", 3.0f);
		}
		else if (cp.armor_type == 2) {
			cp.armor_type = 3;
			cca.renderer.sharedMaterial = skins[2];
			StartCoroutine("Skinshift", 3.0f);
		}
		else if (cp.armor_type == 3) {
			cp.armor_type = 4;
			cca.renderer.sharedMaterial = skins[3];
			StartCoroutine("Skinshift", 3.0f);
		}
		else if (cp.armor_type == 4) {
			cp.armor_type = 1;
			cca.renderer.sharedMaterial = skins[0];
			StartCoroutine("Skinshift", 3.0f);
		}
	}


	void OnDestroy() {
		if (gameObject.tag == "Dead") {
			ca_GameCore.killed_creeps++;
			ca_GameCore.goldEarned += 8;
			AchievementWindow.KilledCreeps[8]++;
			AchievementWindow.KilledCreeps[13] += 8;
			PlayerPrefs.SetInt ("KilledSalamanders", AchievementWindow.KilledCreeps[8]);
			PlayerPrefs.SetInt ("GoldEarned", AchievementWindow.KilledCreeps[13]);
			ca_GameCore.gold +=	cp.Reward;
			ca_GameCore.enemycounter -= cp.ec_decrese;
		}
		else if (gameObject.tag != "Dead") {
			ca_GameCore.enemycounter -= cp.ec_decrese;
		}
	}
}
