/*
 * Counts a rhino as spawned. When its object is destroyed it always lowers the enemy counter by
 * ec_decrese. Only if the creep was tagged "Dead" does it also add the kill, the gold reward and
 * the saved achievement totals.
 */
using UnityEngine;

public class ca_creep_rhino : MonoBehaviour {

	private ca_creep_params cp;


	void Start () {
		animation["Walk"].speed = 1.9f;
		ca_GameCore.spawned_creeps++;
		cp = GetComponent<ca_creep_params>();
	}


	void OnDestroy() {
		if (gameObject.tag == "Dead") {
			ca_GameCore.killed_creeps++;
			ca_GameCore.goldEarned += 11;
			AchievementWindow.KilledCreeps[11]++;
			AchievementWindow.KilledCreeps[13] += 11;
			PlayerPrefs.SetInt ("KilledRhinos", AchievementWindow.KilledCreeps[11]);
			PlayerPrefs.SetInt ("GoldEarned", AchievementWindow.KilledCreeps[13]);
			ca_GameCore.gold +=	cp.Reward;
			ca_GameCore.enemycounter -= cp.ec_decrese;
		}
		else if (gameObject.tag != "Dead") {
			ca_GameCore.enemycounter -= cp.ec_decrese;
		}
	}
}
