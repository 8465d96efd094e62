/*
 * Runs one water tower. Each physics step it keeps its current target or picks the nearest enemy
 * on layer 8 within range. When its countdown reaches zero, it spawns a ca_h_water_p_b2 projectile
 * that carries the current skill and the damage read from the ca_tower_accesor on the same object.
 * Awake passes the base AttackCD and damage to that accessor before Start calls its Cast, and
 * later shots read the accessor's AttackCD and Damage instead of the local fields. Touching the
 * towers[1] collider opens an info window for selling and closing, and once exp reaches exp_max it
 * also offers a skill pick.
 */
using UnityEngine;

public class ca_h_water_tower_lv4_b2 : MonoBehaviour {
	
	public int armor_reduce = 0;
	
	/// <summary>
	/// Set in Start from the screen height; above 800 pixels no bracket matches and it keeps its
	/// default of 0.
	/// </summary>
	int guiFontSize;
	public GUISkin VGS64;
	
	public int exp = 0;
	public int exp_max = 0;
	public Texture2D[] skillicons;
	// Projectile gameObject
	public ca_h_water_p_b2 ca_h_water_p_go;
	public Vector3 AttackPoint;
	
	// Tower status
	public string tname;
	public string targets_av;
	public string attack_type_str;
	public string tdesc;
	public string AoE;
	/// <summary>
	/// Seconds until the next shot; FixedUpdate fires only when it is exactly 0 and clamps a
	/// negative overshoot back to 0.
	/// </summary>
	public float AttackTimer;
	public float AttackCD;
	public int sellprice;
	public int range;
	public int attack_type;
	public int damage;
	public bool isselected;
	private bool skillwindow = false;
	private Rect windowRect;
	private RaycastHit hit;
	
	// Sounds
	public AudioClip ca_h_water_tower_shoot;
	
	public GameObject target; // tower target
	/// <summary>
	/// Index 0 is the prefab placed when the tower is sold; index 1 is the object whose collider a
	/// touch must hit to select this tower.
	/// </summary>
	public GameObject[] towers;
	
	/// <summary>
	/// 0 means no skill learned; 1 to 3 come from the skill window and are copied into every
	/// projectile.
	/// </summary>
	public int skill = 0;
	public int skilltolearn = 0;
	public string skilldesc;
	
	public GameObject Range_Circle;
	public range_circle rc;
	public level_up lu;
	
	public int boom_range;
	
	ca_tower_accesor cta;
	
	void Awake() {
		// Both windows cover the left half of the screen at full height.
		windowRect = new Rect(0, 0, Screen.width / 2, Screen.height);
		rc = GetComponentInChildren<range_circle>();
		rc.renderer.enabled = false;
		cta = GetComponent<ca_tower_accesor>();
		// These copies must happen before Start calls cta.Cast(), because shots and the info
		// window read the accessor's values.
		cta.tower_AttackCD = AttackCD;
		cta.towerDamage = damage;
		
		lu = GetComponentInChildren<level_up>();
		lu.renderer.enabled = false;
		
		// The circle is scaled to the range on x and z and flattened on y.
		Range_Circle.transform.localScale = new Vector3(range, 0, range);
	}
	
	void Start() {
		// For example, a height of 600 falls in the second bracket and gives 24.
		if(Screen.height <= 480){
		guiFontSize = 20;
		}
		if(Screen.height <= 600 && Screen.height >= 481){
			guiFontSize = 24;
		}
		if(Screen.height <= 800 && Screen.height >= 601){
			guiFontSize = 30;
		}
		cta.Cast();
		
		AttackPoint =  new Vector3(transform.position.x, 2.7f, transform.position.z);
	}
	
	void FixedUpdate() {
		// A target tagged Dead is dropped and replaced by a fresh search.
		if(target == null || target.tag == "Dead") {
			target = GetClosestTarget(transform.position);
		}

		if(target != null) {
			// The timer resets to cta.AttackCD, not the AttackCD field; once a later step takes it
			// below zero, e.g. to -0.01, the clamp below sets 0 and the following step shoots.
			if(AttackTimer==0) {
				Attack();
				AttackTimer = cta.AttackCD;
			}
			
			float canShootDist = Vector3.Distance(target.transform.position, transform.position);
			// Distance is measured in 3D; a target beyond range is dropped and the next step
			// searches again.
			if(canShootDist > range)
				target = null;
			
			if(AttackTimer < 0) 
				AttackTimer = 0;
		} 
		
		// Inside FixedUpdate, Time.deltaTime gives the fixed step; without a target the clamp
		// above is skipped, so a negative value stays until one is found.
		if(AttackTimer > 0)
			AttackTimer -= Time.deltaTime;
		
		if(exp > exp_max)
			exp = exp_max;
		
		
		if(Input.touchCount>0){
			// Only the end of the first touch counts, and only while no build menu is open and
			// select_index is 0.
			if(Input.GetTouch(0).phase==TouchPhase.Ended && !ca_GameCore.buildmenu && ca_GameCore.select_index == 0) {
				Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
				if(Physics.Raycast(ray,out hit)){ // проверить выбор gameobject
					if(hit.collider.gameObject==towers[1]) {
						// The camera moves straight above the tower at height 12, looking down.
						ca_GameCore._camera.transform.position=new Vector3(transform.position.x, 12, transform.position.z);
						ca_GameCore._camera.transform.rotation=Quaternion.Euler (90, 0,0);	
						ca_GameCore.buildmenu = true;
						ca_GameCore.cameramove = false;
						isselected =  true;
						rc.renderer.enabled = true;
					}
				}
			}	
		}
		
		if(exp == exp_max && skill != 0)
			lu.renderer.enabled = false;
		
		// The level-up marker shows only while exp is full and no skill has been learned.
		if(exp == exp_max && skill == 0)
			lu.renderer.enabled = true;
	}
	
	// Return Closest Target
	GameObject GetClosestTarget(Vector3 position) {
		// The radius is the tower range, and the mask 1<<8 keeps only colliders on layer 8.
		Collider[] candidates =  Physics.OverlapSphere(position, range, 1<<8);
		if(candidates.Length == 0) {
			return null;
		}
		
		// We will find the closest target in list of target
		float tmpDist = Mathf.Infinity;
		GameObject closestTarget = null;
		
		// Iterate over all the targets
		foreach(Collider potentialTarget in candidates) {
			Transform potentialTargetTransform = potentialTarget.transform;
			// Squared distance orders candidates the same way as distance, without a square root;
			// on a tie the first collider found is kept.
			float dist = (potentialTargetTransform.position - position).sqrMagnitude;
			if (dist < tmpDist) {
				tmpDist = dist; 
				closestTarget = potentialTarget.gameObject; 
			}
		}
		
		return closestTarget;
	}
	
	// Attack Method
	void Attack() {
		// Each shot spawns one projectile at AttackPoint and hands it the splash range, target,
		// skill, the accessor's damage and this tower as owner.
		audio.PlayOneShot(ca_h_water_tower_shoot);
		
		ca_h_water_p_b2 towerProjective = (ca_h_water_p_b2)Instantiate(ca_h_water_p_go, AttackPoint, transform.rotation);
		
		towerProjective.boom_range = boom_range;
		towerProjective.target = target;
		towerProjective.skill = skill;
		towerProjective.damage = cta.Damage;
		towerProjective.owner = this.gameObject;
	}
	

	
	void OnGUI() {
			// Both windows use ID 0; the buttons swap isselected and skillwindow so the two
			// windows take turns.
			GUI.skin = VGS64;
		GUI.skin.label.fontSize = guiFontSize;
		GUI.skin.button.fontSize = guiFontSize;
		
		if(isselected == true) {
			GUI.Window(0, windowRect, DoTowerWindow, string.Empty);
		}
		
		if(skillwindow == true) {
				GUI.Window(0, windowRect, DoSkillWindow, string.Empty);
		}
	}
			/// <summary>
			/// Shows base stats with the accessor's values in parentheses, then the Learn, Sell and
			/// Close buttons near the screen bottom.
			/// </summary>
			void DoTowerWindow(int windowID) {
		
				// START WINDOW
		
				GUILayout.BeginVertical();
		
				// START TOWER INFO
				GUILayout.Label(tname+"\n\n"+"Attack Type: "+attack_type_str+"\nDamage: "+damage+"("+cta.Damage+")"+"\nReload Time: "+AttackCD+"("+cta.AttackCD+")"+"\nRange: "+range+"\nAoE: "+AoE+"\nExperience: "+exp+"/"+exp_max+"\n\n"+skilldesc);
				// END TOWER INFO
		
				if(exp==exp_max) {
					if(GUI.Button(new Rect(Screen.width*0.04f,Screen.height*0.73f,Screen.width*0.12f,Screen.height*0.2f),"Learn\nSkill")) {
						// A skill can be learned only once; the icon drawn over the button is
						// skillicons[0], which is replaced by the learned skill's icon.
						if(skill == 0) {
							isselected = false;
							skillwindow = true;
						}
					}
			GUI.DrawTexture(new Rect(Screen.width*0.04f,Screen.height*0.73f,Screen.width*0.12f,Screen.height*0.2f),skillicons[0]);
				}
		
				if(GUI.Button(new Rect(Screen.width*0.18f,Screen.height*0.73f,Screen.width*0.12f,Screen.height*0.2f),"SELL\n"+sellprice+"G")) {
					// A sale is counted both in ca_GameCore and in achievement slot 15, which is
					// also written to PlayerPrefs.
					ca_GameCore.towersSold++;
					AchievementWindow.KilledCreeps[15]++;
					PlayerPrefs.SetInt("TowersSold",AchievementWindow.KilledCreeps[15]);
					ca_GameCore.gold += sellprice;
					// The camera returns to the angled view: height 8, 2 units behind, pitched 63
					// degrees, the same as Close.
					ca_GameCore._camera.transform.position=new Vector3(transform.position.x, 8, transform.position.z-2);
					ca_GameCore._camera.transform.rotation=Quaternion.Euler (63, 0,0);	
					// The towers[0] prefab takes this tower's place before this object is
					// destroyed.
					Instantiate(towers[0], transform.position, transform.rotation);
					ca_GameCore.buildmenu = false;
					ca_GameCore.cameramove = true;
					isselected=false;
					skillwindow = false;
					Destroy(this.gameObject);
				}
		
				if(GUI.Button(new Rect(Screen.width*0.32f,Screen.height*0.73f,Screen.width*0.12f,Screen.height*0.2f),"CLOSE")) {
					ca_GameCore._camera.transform.position=new Vector3(transform.position.x, 8, transform.position.z-2);
					ca_GameCore._camera.transform.rotation=Quaternion.Euler (63, 0,0);	
					ca_GameCore.buildmenu = false;
					ca_GameCore.cameramove = true;
					isselected=false;
					skillwindow = false;
					rc.renderer.enabled = false;
				}
		
				GUILayout.EndVertical();
				// END DRAWING
	}
	
	/// <summary>
	/// Three blank buttons with icons drawn on top set skilltolearn and its description; the Learn
	/// button appears once one is chosen.
	/// </summary>
	void DoSkillWindow(int windowID) {
		if(GUI.Button(new Rect(Screen.width*0.05f,Screen.height*0.07f,Screen.width*0.12f,Screen.height*0.2f),"")) {
					skilltolearn = 1;
					skilldesc = "Torrent of Power \nThis skill allows to toss up enemies with 10% chance for 1 seconds";
		}
		GUI.DrawTexture(new Rect(Screen.width*0.05f,Screen.height*0.07f,Screen.width*0.12f,Screen.height*0.2f),skillicons[1]);
		
		if(GUI.Button(new Rect(Screen.width*0.19f,Screen.height*0.07f,Screen.width*0.12f,Screen.height*0.2f),"")) {
					skilltolearn = 2;
					skilldesc = "Sway of Water \nThis skill allows to ignore an enemy armor";
		}
		GUI.DrawTexture(new Rect(Screen.width*0.19f,Screen.height*0.07f,Screen.width*0.12f,Screen.height*0.2f),skillicons[2]);
		
		if(GUI.Button(new Rect(Screen.width*0.33f,Screen.height*0.07f,Screen.width*0.12f,Screen.height*0.2f),"")) {
					skilltolearn = 3;
					skilldesc = "Might of Water \nThis skill allows to inflict 2x damage with 25% chance";
		}
	GUI.DrawTexture(new Rect(Screen.width*0.33f,Screen.height*0.07f,Screen.width*0.12f,Screen.height*0.2f),skillicons[3]);
	
					GUI.Label(new Rect(Screen.width*0.04f,Screen.height*0.3f,Screen.width*0.4f,Screen.height*0.3f), skilldesc);
	
	if(skilltolearn > 0) {
			if(GUI.Button(new Rect(Screen.width*0.04f,Screen.height*0.73f,Screen.width*0.12f,Screen.height*0.2f),"Learn\nSkill")) {
					skill = skilltolearn;
					skillwindow = false;
					isselected = true;
					// Copying the chosen icon into slot 0 makes the info window show the learned
					// skill.
					skillicons[0] = skillicons[skilltolearn];
			}
	}
	
				if(GUI.Button(new Rect(Screen.width*0.32f,Screen.height*0.73f,Screen.width*0.12f,Screen.height*0.2f),"CANCEL")) {
					isselected=true;
					skillwindow = false;
					// skilldesc keeps the last picked description, which the info window's label
					// then shows.
					skilltolearn = 0;
			}
	}
}
