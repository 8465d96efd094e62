/*
 * Runs a first-level arrow tower. Each physics step it keeps or reacquires the nearest enemy in
 * range and fires a projectile once its cooldown reaches zero. A tap on its linked object opens a
 * side window for upgrading, selling or closing. Awake hands the base cooldown and damage to the
 * ca_tower_accesor component and Start calls Cast on it; after that, shots and the window read the
 * effective values back from it. Upgrading swaps this object for the second-level tower found on
 * towers[2], selling spawns towers[0] in its place, and both paths, like closing, change the
 * shared ca_GameCore camera and menu flags.
 */
using UnityEngine;

public class ca_h_arrow_tower_lv1 : MonoBehaviour {
   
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
	
	public int price_lv1;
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
	/// <summary>
	/// towers[0] is spawned on sell, towers[1] is the object a tap must hit to select this tower,
	/// and towers[2] carries the next-level component read in Awake.
	/// </summary>
	public GameObject[] towers;
	
	public GameObject Range_Circle;
	
	//auto-aiming with search area
	//the colliders in the range
	Collider[] inRange;
	//smallest distance/shortest way
	float minDist;
	//outcome of all the calculations
	GameObject closestTarget;
	
	public ParticleEmitter[] fx;

	private range_circle rc;
	ca_h_arrow_tower_lv2 ca_h_at_lv2;

	// for upgrade system
	ca_tower_accesor cta;
	
	RaycastHit hit;
	
	void Awake ()
	{ 			
		// The window covers the left half of the screen at full height, e.g. 800x480 gives a
		// 400x480 rect.
		windowRect = new Rect(0, 0, Screen.width / 2, Screen.height);
		rc = GetComponentInChildren<range_circle>();
		rc.renderer.enabled = false;
		
		//for upgrade system
		cta  = this.GetComponent<ca_tower_accesor>();
		cta.tower_AttackCD = AttackCD;
		cta.towerDamage = damage;
		
		// Zero y flattens the range indicator while its width and depth scale with range.
		Range_Circle.transform.localScale = new Vector3(range, 0f, range);
		
		ca_h_at_lv2 = towers[2].gameObject.GetComponent<ca_h_arrow_tower_lv2>();
	}

	
	void Start () {

		//for gui font size baed on resolution
		if ( Screen.height <= 480 )	{guiFontSize = 20;}	
		if ( Screen.height <= 600 && Screen.height >= 481 ) {guiFontSize = 24;}
		if ( Screen.height <= 800 && Screen.height >= 601 ) {guiFontSize = 30;}

		// this is for upgrade system
		cta.Cast();

		// The muzzle height is a fixed world y, not an offset from the tower's own height.
		AttackPoint = new Vector3(transform.position.x, 1.45f, transform.position.z);


	}
	
	void FixedUpdate()
	{
		// A target tagged Dead is replaced as if it were gone.
		if (target == null || target.tag == "Dead" ) {
			target = GetClosestTarget(transform.position);
			}
			
		if (target != null) {
			// Firing needs an exact zero, which the clamp below produces; e.g. timer 0.01 with a
			// 0.02 step drops to -0.01, the next step clamps it to 0, and the step after that
			// fires.
			if(AttackTimer == 0) {
			Attack();
			AttackTimer = cta.AttackCD;
			}
			
			//for search target for smart clcie:
			float enemy_to_tower_distance = Vector3.Distance(target.transform.position, transform.position);
			// The 0.3 margin keeps a target picked up at the edge until its centre is 0.3 beyond
			// range, instead of dropping and refinding it every step.
			if(enemy_to_tower_distance > range + 0.3f) target = null;
			
			if(AttackTimer < 0) AttackTimer = 0f;
 		      }
		if(AttackTimer > 0) AttackTimer -= Time.deltaTime;	

		//user input
		if (Input.touchCount > 0) {
			// Only the release of the first touch counts, and only while no build menu is open and
			// select_index is 0.
			if (Input.GetTouch(0).phase == TouchPhase.Ended) {
					if(ca_GameCore.buildmenu != true)
					{
						if(ca_GameCore.select_index == 0)
						{
							Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch (0).position);
							if (Physics.Raycast(ray, out hit)) {
									// Every tower runs this raycast; only the one whose towers[1]
									// was hit opens its window.
									if(hit.collider.gameObject == towers[1])
									{
											// Puts the camera 13 units above the tower, looking
											// straight down.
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
			// Layer mask 256 limits the search to colliders on layer 8.
			Collider[] cols = Physics.OverlapSphere(position, range, 256);
			if(cols.Length == 0) return null;
			float minSqrDistance = Mathf.Infinity;
			GameObject closestTarget = null;
			float sqrDistanceToCenter;
			Transform t;
			foreach (Collider col in cols){
				t = col.transform;
				sqrDistanceToCenter = (t.position - position).sqrMagnitude;
				// Strict less-than keeps the first of equally near colliders; colliders at 3 and 4
				// units give 9 and 16, so the one at 3 wins.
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
	
		
	public void DoTowerWindow(int windowID)
	{
		// Each stat shows the base value, the effective value from cta in brackets, then the next
		// level's value after the arrow.
		GUILayout.Label(tname + "\n\nAttack Type: " + attack_type_str + "\nDamage: " + damage + "("+cta.Damage + ")-->" + ca_h_at_lv2.damage + "\nReload Time: " + AttackCD + "("+cta.AttackCD + ")-->" + ca_h_at_lv2.AttackCD +
		                 "\nRange: " + range + "-->"+ ca_h_at_lv2.range + "\nAoE: " + AoE + "\n" + tdesc); 
		
		// Buttons are placed by screen fractions; on 800x480 this one sits at (32, 350.4) and is
		// 96 by 96.
		if (GUI.Button(new Rect(Screen.width*0.04f, Screen.height*0.73f, Screen.width*0.12f, Screen.height*0.2f), "UPGRADE\n" + price + "G"))
		{
			if (ca_GameCore.gold >= price){
			AchievementWindow.KilledCreeps[16] += 1;
			PlayerPrefs.SetInt("TowersUpgraded", AchievementWindow.KilledCreeps[16]);
			
			ca_GameCore.gold -= price; 
			// Instantiate runs the new tower's Awake at once, which hides its range circle, so the
			// lines below re-show it and mark it selected while buildmenu stays true.
			ca_h_arrow_tower_lv2 tower_upgraded = (ca_h_arrow_tower_lv2)Instantiate(ca_h_at_lv2, transform.position, transform.rotation);
			tower_upgraded.isselected = true;
			tower_upgraded.audio.PlayOneShot(ca_h_arrow_tower_sounds[1]);
			tower_upgraded.rc.renderer.enabled = true;
			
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
			
		    // The replacement object appears at the same pose before this tower is destroyed.
		    Instantiate(towers[0], transform.position, transform.rotation);
		    ca_GameCore.gold += sellprice; 
		    //show camera
		    ca_GameCore.buildmenu = false;
		    ca_GameCore.cameramove = true;
		    // Restores the overview camera: height from scaleInt, 2 units back along z, pitched
		    // down 63 degrees.
		    ca_GameCore._camera.transform.position = new Vector3(this.transform.position.x, ca_GameCore.scaleInt, this.transform.position.z - 2f);
										ca_GameCore._camera.transform.rotation = Quaternion.Euler(63, 0, 0);
		    isselected = false;
		    Destroy(gameObject);
		}
		if (GUI.Button(new Rect(Screen.width*0.32f, Screen.height*0.73f, Screen.width*0.12f, Screen.height*0.2f), "CLOSE"))
		{
		    // Unlike sell and upgrade, close keeps the tower and only undoes the state the tap
		    // set.
		    ca_GameCore.buildmenu = false;
		    ca_GameCore.cameramove = true;
		    isselected = false;
		    rc.renderer.enabled = false;
		    ca_GameCore._camera.transform.position = new Vector3(this.transform.position.x, ca_GameCore.scaleInt, this.transform.position.z - 2f);
										ca_GameCore._camera.transform.rotation = Quaternion.Euler(63, 0, 0);
		}
	}
}
