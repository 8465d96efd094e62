/*
 * Counts a velociraptor as spawned and alternates six-second periods of normal speed and rage.
 * Rage raises move speed, rotation speed and walk-animation speed by 60 percent. Rage and DebuffMS
 * start each other, so the cycle repeats while the object exists.
 */
using UnityEngine;
using System.Collections;

public class ca_creep_velo : MonoBehaviour {
	public ParticleSystem rage;
	private ca_creep_params cp;
	private float boost_ms;
	private float boost_rs;
	private float boost_as;
	
	void Start ()
	{
		animation["Walk"].speed = 1.25f;
		ca_GameCore.spawned_creeps++;
		cp = GetComponent<ca_creep_params>();
		
		StartCoroutine("Rage", 6.0f);
	}
	
	
	IEnumerator Rage(float waitTime) {
		yield return new WaitForSeconds(waitTime);
		
		rage.enableEmission = true;
		rage.Play();
		
		// Stores the absolute boost so DebuffMS can remove exactly what was added. Move speed 5
		// gets a boost of 3, rises to 8 and later returns to 5.
		boost_ms = cp.moveSpeed*0.6f; 
		boost_rs = cp.rotationSpeed*0.6f;
		boost_as = animation["Walk"].speed*0.6f;
		cp.moveSpeed = cp.moveSpeed+boost_ms;
		cp.rotationSpeed = cp.rotationSpeed+boost_rs;
		animation["Walk"].speed = animation["Walk"].speed+boost_as;
		
		StartCoroutine("DebuffMS", 6.0f);
	}


	IEnumerator DebuffMS(float waitTime) {
		yield return new WaitForSeconds(waitTime);
		
		// Subtracting the stored amounts, rather than dividing by 1.6, undoes the boost only if
		// nothing else changed these values in between.
		cp.moveSpeed = cp.moveSpeed-boost_ms;
		cp.rotationSpeed = cp.rotationSpeed-boost_rs;
		animation["Walk"].speed = animation["Walk"].speed-boost_as;

		StartCoroutine("Rage", 6.0f);
	}


	void OnDestroy() {
		if (gameObject.tag == "Dead") {
			ca_GameCore.killed_creeps++;
			ca_GameCore.goldEarned += 12;
			AchievementWindow.KilledCreeps[12]++;
			AchievementWindow.KilledCreeps[13] += 12;
			PlayerPrefs.SetInt ("KilledVelociraptors", AchievementWindow.KilledCreeps[12]);
			PlayerPrefs.SetInt ("GoldEarned", AchievementWindow.KilledCreeps[13]);
			ca_GameCore.gold +=	cp.Reward;
			ca_GameCore.enemycounter -= cp.ec_decrese;
		}
		else if (gameObject.tag != "Dead") {
			ca_GameCore.enemycounter -= cp.ec_decrese;
		}
	}
}
