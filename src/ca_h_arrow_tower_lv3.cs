/*
 * Runs a third-level arrow tower: nearest-enemy targeting in range, projectile shots on a
 * cooldown, and a tap-opened window to upgrade, sell or close, with menu and camera state shared
 * through ca_GameCore. Stats flow from Awake to Start: the base AttackCD and damage go into
 * ca_tower_accesor, Cast runs, and attacks and the window then use the resulting cta values. The
 * upgrade button replaces this tower with the fourth-level tower on towers[2]. rc is public so the
 * second-level upgrade can show it again after instantiating this tower.
 */
using UnityEngine;

public class ca_h_arrow_tower_lv3 : MonoBehaviour {
   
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
	public range_circle rc;
	
	ca_h_arrow_tower_lv4 ca_h_at_lv4;
	
	//for upgrade system
	ca_tower_accesor cta;
	
	RaycastHit hit;
	
	void Awake ()
	{ 					
		windowRect = new Rect(0, 0, Screen.width / 2, Screen.height);
		// GetComponentInChildren also searches this object itself, and the range circle starts
		// hidden until the tower is selected.
		rc = GetComponentInChildren<range_circle>();
		rc.renderer.enabled = false;
		
		//for upgrade system
		cta  = this.GetComponent<ca_tower_accesor>();
		cta.tower_AttackCD = AttackCD;
		cta.towerDamage = damage;
		
		Range_Circle.transform.localScale = new Vector3(range, 0f, range);
		
		// towers[2] must carry a ca_h_arrow_tower_lv4 component, whose damage, cooldown and range
		// appear after the arrows in the window.
		ca_h_at_lv4 = towers[2].gameObject.GetComponent<ca_h_arrow_tower_lv4>();
	}

	
	void Start () {

		//for gui font size baed on resolution
		if ( Screen.height <= 480 )	{guiFontSize = 20;}	
		if ( Screen.height <= 600 && Screen.height >= 481 ) {guiFontSize = 24;}
		if ( Screen.height <= 800 && Screen.height >= 601 ) {guiFontSize = 30;}

		// this is for upgrade system
		cta.Cast();

		// Shots leave from 3.75 world units up.
		AttackPoint = new Vector3(transform.position.x, 3.75f, transform.position.z);


	}
	
	void FixedUpdate()
	{
		// Retargeting happens only when the target is gone, tagged Dead, or dropped for range; a
		// closer enemy does not take over otherwise.
		if (target == null || target.tag == "Dead" ) {
			target = GetClosestTarget(transform.position);
			}
			
		if (target != null) {
			if(AttackTimer == 0) {
			Attack();
			// The reload used is cta's, not the AttackCD field, which only feeds cta in Awake.
			AttackTimer = cta.AttackCD;
			}
			
			//for search target for smart clcie:
			float enemy_to_tower_distance = Vector3.Distance(target.transform.position, transform.position);
			// For example, range 5 keeps the target until its centre is more than 5.3 units away.
			if(enemy_to_tower_distance > range + 0.3f) target = null;
			
			if(AttackTimer < 0) AttackTimer = 0f;
 		      }
		if(AttackTimer > 0) AttackTimer -= Time.deltaTime;	

		//user input
		if (Input.touchCount > 0) {
			// Selection triggers on release, so a drag that ends over the tower selects it too.
			if (Input.GetTouch(0).phase == TouchPhase.Ended) {
					if(ca_GameCore.buildmenu != true)
					{
						if(ca_GameCore.select_index == 0)
						{
							Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch (0).position);
							if (Physics.Raycast(ray, out hit)) {
									// Only the ray's first hit counts, so any collider in front of
									// towers[1] blocks the tap.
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
			// 256 masks layer 8 only; range is the sphere radius.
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
		// Sound [0] is the shot, and [1] is played on the new tower after an upgrade.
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
			// Called on every OnGUI pass while selected, with fixed id 0 and an empty title.
			GUI.Window (0, windowRect, DoTowerWindow, string.Empty);
		}
	}
	
		
	void DoTowerWindow(int windowID)
	{
		GUILayout.BeginVertical();
		GUILayout.Label(tname + "\n\nAttack Type: " + attack_type_str + "\nDamage: " + damage +  "("+cta.Damage + ")-->" + ca_h_at_lv4.damage + "\nReload Time: " + AttackCD + "("+cta.AttackCD + ")-->" + ca_h_at_lv4.AttackCD +
		                 "\nRange: " + range + "-->" + ca_h_at_lv4.range +  "\nAoE: " + AoE + "\n" + tdesc); 
		
		if (GUI.Button(new Rect(Screen.width*0.04f, Screen.height*0.73f, Screen.width*0.12f, Screen.height*0.2f), "UPGRADE\n" + price + "G"))
		{
			// KilledCreeps[16] counts upgrades and is saved as TowersUpgraded on every successful
			// upgrade.
			if (ca_GameCore.gold >= price){
			AchievementWindow.KilledCreeps[16] += 1;
			PlayerPrefs.SetInt("TowersUpgraded", AchievementWindow.KilledCreeps[16]);
			
			ca_GameCore.gold -= price; 
			ca_h_arrow_tower_lv4 tower_upgraded = (ca_h_arrow_tower_lv4)Instantiate(ca_h_at_lv4, transform.position, transform.rotation);
			tower_upgraded.isselected = true;
			tower_upgraded.audio.PlayOneShot(ca_h_arrow_tower_sounds[1]);
			// Re-shows the range circle that the new tower's Awake hid.
			tower_upgraded.rc.renderer.enabled = true;
			
			Instantiate(fx[0], AttackPoint, transform.rotation);
			
		    Destroy(gameObject);
		    }
		}
		
		// Selling always pays sellprice, whatever the current gold.
		if (GUI.Button(new Rect(Screen.width*0.18f, Screen.height*0.73f, Screen.width*0.12f, Screen.height*0.2f), "SELL\n" + sellprice))
		{
		    //this is for scoring system	
			ca_GameCore.towersSold++;
			
			AchievementWindow.KilledCreeps[15] += 1;
			PlayerPrefs.SetInt("TowersSold", AchievementWindow.KilledCreeps[15]);
			
		    Instantiate(towers[0], transform.position, transform.rotation);
		    ca_GameCore.gold += sellprice; 
		    //show camera
		    ca_GameCore.buildmenu = false;
		    ca_GameCore.cameramove = true;
		    ca_GameCore._camera.transform.position = new Vector3(this.transform.position.x, ca_GameCore.scaleInt, this.transform.position.z - 2f);
										ca_GameCore._camera.transform.rotation = Quaternion.Euler(63, 0, 0);
		  	Destroy(gameObject);
		}
		// Close keeps the tower; only the selection, the range circle and the camera revert.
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
