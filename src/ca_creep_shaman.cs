/*
 * Counts a shaman as spawned and heals it every six seconds by 1.2 percent of its maximum health,
 * capped at the maximum. Its OnDestroy pays rewards only for creeps tagged "Dead".
 */
using UnityEngine;
using System.Collections;

public class ca_creep_shaman : MonoBehaviour {
	public ParticleSystem heal;
	private ca_creep_params cp;
	
	
	void Start () {
		animation["Walk"].speed = 1.4f;
		animation["Death"].speed = 1.6f;
		animation["Death1"].speed = 1.6f;
		animation["Death2"].speed = 1.6f;
		
		ca_GameCore.spawned_creeps++;
		cp = GetComponent<ca_creep_params>();
		
		// Emission stays off until the first heal turns it on.
		heal.enableEmission = false;
		StartCoroutine("Selfheal", 6.0f);
	}
	
	
	IEnumerator Selfheal(float waitTime) {
		yield return new WaitForSeconds(waitTime);
		
		heal.enableEmission = true;
		heal.Play();
		
		// With maxHP 500 each tick adds 6. The HP bar only rescales in AdjustCurrentHealth, so a
		// heal shows on the bar at the next hit.
		cp.curHP += cp.maxHP * 0.012f;
		
		if (cp.curHP >= cp.maxHP) {
			cp.curHP = cp.maxHP;
		}

		StartCoroutine("Selfheal", 6.0f);
	}


	void OnDestroy() {
		if (gameObject.tag == "Dead") {
			ca_GameCore.killed_creeps++;
			ca_GameCore.goldEarned += 10;
			AchievementWindow.KilledCreeps[10]++;
			AchievementWindow.KilledCreeps[13] += 10;
			PlayerPrefs.SetInt ("KilledShamans", AchievementWindow.KilledCreeps[10]);
			PlayerPrefs.SetInt ("GoldEarned", AchievementWindow.KilledCreeps[13]);
			ca_GameCore.gold +=	cp.Reward;
			ca_GameCore.enemycounter -= cp.ec_decrese;
		}
		else if (gameObject.tag != "Dead") {
			ca_GameCore.enemycounter -= cp.ec_decrese;
		}
	}
}
