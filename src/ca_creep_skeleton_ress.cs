/*
 * A resurrected skeleton spawned by ca_creep_skeleton. It continues from the waypoint index its
 * predecessor reached and plays a spawn effect. Its kill reward matches an ordinary skeleton's.
 */
using UnityEngine;

public class ca_creep_skeleton_ress : MonoBehaviour {
	
	private ca_creep_waypoints ccw_cur;
	private ca_creep_params cp;
	public GameObject ress_effect;
	
	public int curWP;
	public int oldWP;


	void Awake () {
		// The component is fetched in Awake, which Instantiate runs at once. Start runs later,
		// after the spawner has set curWP.
		ccw_cur = GetComponent<ca_creep_waypoints>();
	}


	void Start () {
		// Set before ca_creep_waypoints' delayed start reads WPs[i], so the creep heads for that
		// waypoint instead of the first one.
		ccw_cur.i = curWP;
		Instantiate(ress_effect, transform.position, transform.rotation);
		cp = GetComponent<ca_creep_params>();
		
		animation["Walk"].speed = 1.6f;
		animation["Death"].speed = 1.0f;
		animation["Death1"].speed = 1.4f;
		animation["Death2"].speed = 1.4f;
	}
	
	
	void OnDestroy() {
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
}
