/*
 * Counts a skeleton as spawned. When it is destroyed after dying it may be replaced by a
 * resurrected skeleton that resumes its path; otherwise it pays a kill reward.
 */
using UnityEngine;

public class ca_creep_skeleton : MonoBehaviour {
	
	private ca_creep_waypoints ccw_cur;
	public int curWP;
	private ca_creep_params cp;
	private ca_creep_skeleton_ress sr;
	public ca_creep_skeleton_ress ca_csr;
	private int roll;
	
	private bool ressurected;


	void Awake () {
		animation["Walk"].speed = 1.6f;
		animation["Death"].speed = 1.0f;
		animation["Death1"].speed = 1.4f;
		animation["Death2"].speed = 1.4f;
	}


	void Start () {
		ccw_cur = GetComponent<ca_creep_waypoints>();
		// Only a starting value; OnDestroy reads the index again because it advances as the creep
		// walks.
		curWP = ccw_cur.i;
		ca_GameCore.spawned_creeps++;
		cp = GetComponent<ca_creep_params>();
	}
	

	void OnDestroy() {
		curWP = ccw_cur.i;
		
		// Integer range 0 to 99: values 0 to 40 (41 of 100) take the resurrection branch, and 41
		// to 99 take the normal one.
		roll = Random.Range(0, 100);

		// Unity names instantiated copies with a "(Clone)" suffix; the object with this exact name
		// never resurrects and adds 40 instead of 4 to goldEarned.
		if (roll <= 40 && gameObject.name != "ca_Creep20(Clone)") {
			if (gameObject.tag == "Dead") {
				// Resurrection counts no kill and leaves the enemy counter alone, because the new
				// skeleton lowers it when it is destroyed in turn. Setting curWP right after
				// Instantiate runs before the copy's Start, which applies it.
				ca_creep_skeleton_ress ca_csrc = (ca_creep_skeleton_ress)Instantiate(ca_csr, transform.position, transform.rotation);
				ca_csrc.curWP = curWP;
			}
			else if (gameObject.tag != "Dead") {
				ca_GameCore.enemycounter -= cp.ec_decrese;
			}
		}
		else if (roll >= 41 && gameObject.name != "ca_Creep20(Clone)") {
			if (gameObject.tag == "Dead") {
				ca_GameCore.killed_creeps++;
				ca_GameCore.goldEarned += 4;
				AchievementWindow.KilledCreeps[4]++;
				AchievementWindow.KilledCreeps[13] += 4;
				PlayerPrefs.SetInt ("KilledSkeletons", AchievementWindow.KilledCreeps[4]);
				PlayerPrefs.SetInt ("GoldEarned", AchievementWindow.KilledCreeps[13]);
				ca_GameCore.gold +=	cp.Reward;
				ca_GameCore.enemycounter -= cp.ec_decrese;
			}
			else if (gameObject.tag != "Dead") {
				ca_GameCore.enemycounter -= cp.ec_decrese;
			}
		}
		else if (gameObject.name == "ca_Creep20(Clone)") {
			if (gameObject.tag == "Dead") {
				ca_GameCore.killed_creeps++;
				ca_GameCore.goldEarned += 40;
				AchievementWindow.KilledCreeps[4]++;
				AchievementWindow.KilledCreeps[13] += 40;
				PlayerPrefs.SetInt ("KilledSkeletons", AchievementWindow.KilledCreeps[4]);
				PlayerPrefs.SetInt ("GoldEarned", AchievementWindow.KilledCreeps[13]);
				ca_GameCore.gold +=	cp.Reward;
				ca_GameCore.enemycounter -= cp.ec_decrese;
			}
			else if (gameObject.tag != "Dead") {
				ca_GameCore.enemycounter -= cp.ec_decrese;
			}
		}
	}
}
