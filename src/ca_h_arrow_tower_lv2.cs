/*
 * Drives a second-level arrow tower with the same loop as the first level: nearest-enemy targeting
 * inside range, cooldown-timed projectile shots, and a tap-opened window offering upgrade, sell
 * and close. The first-level upgrade instantiates this tower and then sets isselected and enables
 * rc on the new copy. Awake passes the base cooldown and damage to ca_tower_accesor and Start
 * calls Cast, after which shots and stats use its effective values. Upgrading replaces this tower
 * with the third-level tower read from towers[2].
 */
using UnityEngine;

public class ca_h_arrow_tower_lv2 : MonoBehaviour {
   
	public GUISkin VGS64;
	public ca_h_arrow_p ca_h_arrow_p_go;
	public Vector3 AttackPoint;
	
	public string tname;
	public string targets_av;
	public string attack_type_str;
	public string tdesc;	
	public string AoE;

	public float AttackTimer;
	public float AttackCD;

	public int price;
	public int sellprice;

	public float range;	
	public int attack_type;
	public int damage;

	public bool isselected = false;
	private Rect windowRect; 
	private int guiFontSize;
	
	public AudioClip[] ca_h_arrow_tower_sounds;
	
	public GameObject target;
	public GameObject[] towers;
	
	public GameObject Range_Circle;
	
	public ParticleEmitter[] fx;
	/// <summary>
	/// Assigned in Awake from a child range_circle; the tower that upgrades into this one reads it
	/// right after instantiating it.
	/// </summary>
	public range_circle rc;

	ca_h_arrow_tower_lv3 ca_h_at_lv3;
	
	//for upgrade system
	ca_tower_accesor cta;
	
	RaycastHit hit;
	
	void Awake ()
	{ 				
		// The rect uses the screen size at Awake only.
		windowRect = new Rect(0, 0, Screen.width / 2, Screen.height);
		rc = GetComponentInChildren<range_circle>();
		rc.renderer.enabled = false;
		
		//for upgrade system
		cta  = this.GetComponent<ca_tower_accesor>();
		cta.tower_AttackCD = AttackCD;
		cta.towerDamage = damage;
		
		Range_Circle.transform.localScale = new Vector3(range, 0f, range);
		
		// Next-level values for the stats window and the upgrade prefab both come from this
		// component on towers[2].
		ca_h_at_lv3 = towers[2].gameObject.GetComponent<ca_h_arrow_tower_lv3>();
	}

	
	void Start () {

		//for gui font size baed on resolution
		if ( Screen.height <= 480 )	{guiFontSize = 20;}	
		if ( Screen.height <= 600 && Screen.height >= 481 ) {guiFontSize = 24;}
		if ( Screen.height <= 800 && Screen.height >= 601 ) {guiFontSize = 30;}

		// this is for upgrade system
		cta.Cast();

		// Shots leave from 2.75 units up in world y, above the first level's 1.45.
		AttackPoint = new Vector3(transform.position.x, 2.75f, transform.position.z);


	}
	
	void FixedUpdate()
	{
		if (target == null || target.tag == "Dead" ) {
			target = GetClosestTarget(transform.position);
			}
			
		if (target != null) {
			// With a cta.AttackCD of 0.5 and a 0.02 step, the timer counts down to about zero over
			// roughly 25 steps, is clamped to 0, and fires on a following step.
			if(AttackTimer == 0) {
			Attack();
			AttackTimer = cta.AttackCD;
			}
			
			//for search target for smart clcie:
			float enemy_to_tower_distance = Vector3.Distance(target.transform.position, transform.position);
			// Distance is measured centre to centre, while OverlapSphere matched any part of a
			// collider, so a large enemy can be acquired, shot at and dropped within the same
			// step.
			if(enemy_to_tower_distance > range + 0.3f) target = null;
			
			if(AttackTimer < 0) AttackTimer = 0f;
 		      }
		// While idle the timer keeps falling below zero and is clamped only once a target exists,
		// so the first shot at a new target comes one step after acquiring it.
		if(AttackTimer > 0) AttackTimer -= Time.deltaTime;	

		//user input
		if (Input.touchCount > 0) {
			if (Input.GetTouch(0).phase == TouchPhase.Ended) {
					if(ca_GameCore.buildmenu != true)
					{
						if(ca_GameCore.select_index == 0)
						{
							Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch (0).position);
							if (Physics.Raycast(ray, out hit)) {
									if(hit.collider.gameObject == towers[1])
									{
											ca_GameCore._camera.transform.position = new Vector3(this.transform.position.x, 13f, this.transform.position.z);
											ca_GameCore._camera.transform.rotation = Quaternion.Euler(90, 0, 0);
											ca_GameCore.buildmenu = true;
											ca_GameCore.cameramove = false;
											isselected = true;
											rc.renderer.enabled = true;
									}
						    }
						 }
					}
			}
		}
	}


	GameObject GetClosestTarget (Vector3 position){
			// Returns null at once when nothing overlaps; otherwise it does a linear scan by
			// squared distance, which avoids a square root per collider.
			Collider[] cols = Physics.OverlapSphere(position, range, 256);
			if(cols.Length == 0) return null;
			float minSqrDistance = Mathf.Infinity;
			GameObject closestTarget = null;
			float sqrDistanceToCenter;
			Transform t;
			foreach (Collider col in cols){
				t = col.transform;
				sqrDistanceToCenter = (t.position - position).sqrMagnitude;
				if (sqrDistanceToCenter < minSqrDistance){
					minSqrDistance = sqrDistanceToCenter;
					closestTarget = col.gameObject;
				}
			}
			return closestTarget;
		}

	
	void Attack()
	{
		audio.PlayOneShot(ca_h_arrow_tower_sounds[0]);
		
		ca_h_arrow_p go_arrow = (ca_h_arrow_p)Instantiate(ca_h_arrow_p_go, AttackPoint, transform.rotation);
		go_arrow.attacktype = attack_type;
		go_arrow.target = target;
		//for upgrde system
		go_arrow.damage = cta.Damage;
		go_arrow.owner = this.gameObject;
	}


	void OnGUI()
	{
		GUI.skin = VGS64;
		GUI.skin.label.fontSize = guiFontSize;
		GUI.skin.button.fontSize = guiFontSize;
			
		if(isselected)
		{
			GUI.Window (0, windowRect, DoTowerWindow, string.Empty);
		}
	}
	
		
	void DoTowerWindow(int windowID)
	{
		GUILayout.BeginVertical();
		// For example, damage 10 with cta giving 12 and a third-level damage of 15 shows "Damage:
		// 10(12)-->15".
		GUILayout.Label(tname + "\n\nAttack Type: " + attack_type_str + "\nDamage: " + damage + "("+cta.Damage + ")-->" + ca_h_at_lv3.damage + "\nReload Time: " + AttackCD + "("+cta.AttackCD + ")-->" + ca_h_at_lv3.AttackCD +
		                 "\nRange: " + range + "-->"+ ca_h_at_lv3.range + "\nAoE: " + AoE + "\n" + tdesc); 
		
		if (GUI.Button(new Rect(Screen.width*0.04f, Screen.height*0.73f, Screen.width*0.12f, Screen.height*0.2f), "UPGRADE\n" + price + "G"))
		{
			// Without enough gold the click does nothing and no message is shown.
			if (ca_GameCore.gold >= price){
			AchievementWindow.KilledCreeps[16] += 1;
			PlayerPrefs.SetInt("TowersUpgraded", AchievementWindow.KilledCreeps[16]);
			
			ca_GameCore.gold -= price; 
			// Same pose as this tower; the new copy's Awake runs during Instantiate, before
			// isselected and rc are set below.
			ca_h_arrow_tower_lv3 tower_upgraded = (ca_h_arrow_tower_lv3)Instantiate(ca_h_at_lv3, transform.position, transform.rotation);
			tower_upgraded.isselected = true;
			tower_upgraded.audio.PlayOneShot(ca_h_arrow_tower_sounds[1]);
			tower_upgraded.rc.renderer.enabled = true;
			
			// The effect is spawned before Destroy, so AttackPoint is still read from this tower.
			Instantiate(fx[0], AttackPoint, transform.rotation);
			
		    Destroy(gameObject);
		    }
		}
		
		if (GUI.Button(new Rect(Screen.width*0.18f, Screen.height*0.73f, Screen.width*0.12f, Screen.height*0.2f), "SELL\n" + sellprice))
		{
		    //this is for scoring system	
			ca_GameCore.towersSold++;
			
			AchievementWindow.KilledCreeps[15] += 1;
			PlayerPrefs.SetInt("TowersSold", AchievementWindow.KilledCreeps[15]);
			
		    // Selling pays sellprice and spawns towers[0] where this tower stood, after the
		    // running total is saved under TowersSold.
		    Instantiate(towers[0], transform.position, transform.rotation);
		    ca_GameCore.gold += sellprice; 
		    //show camera
		    ca_GameCore.buildmenu = false;
		    ca_GameCore.cameramove = true;
		    ca_GameCore._camera.transform.position = new Vector3(this.transform.position.x, ca_GameCore.scaleInt, this.transform.position.z - 2f);
										ca_GameCore._camera.transform.rotation = Quaternion.Euler(63, 0, 0);
		  	Destroy(gameObject);
		}
		// Close hides rc and releases the camera and menu flags so that taps can select towers
		// again.
		if (GUI.Button(new Rect(Screen.width*0.32f, Screen.height*0.73f, Screen.width*0.12f, Screen.height*0.2f), "CLOSE"))
		{
		    ca_GameCore.buildmenu = false;
		    ca_GameCore.cameramove = true;
		    isselected = false;
		    rc.renderer.enabled = false;
		    ca_GameCore._camera.transform.position = new Vector3(this.transform.position.x, ca_GameCore.scaleInt, this.transform.position.z - 2f);
										ca_GameCore._camera.transform.rotation = Quaternion.Euler(63, 0, 0);
		}
		GUILayout.EndVertical();
	}
}
