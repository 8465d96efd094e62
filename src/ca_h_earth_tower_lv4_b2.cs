/*
 * Runs one tower that targets the nearest collider on layer 8 within range, fires a projectile at
 * it on a cooldown, and shows a panel for stats, skill choice and selling. Awake hands the base
 * cooldown and damage to the sibling ca_tower_accesor, and Start calls its Cast. After that,
 * attacks and the panel read cta.AttackCD and cta.Damage. FixedUpdate handles targeting, the
 * countdown and touch selection. OnGUI switches between the tower panel and the skill panel
 * through isselected and skillwindow, which touch selection and the panels' buttons toggle.
 */
using UnityEngine;

public class ca_h_earth_tower_lv4_b2 : MonoBehaviour {
	private int guiFontSize;
	public int armor_reduce;
	public GUISkin VGS64;
	public int exp;
	public int exp_max;
	
	public Texture2D[] skillicons;
	
	public ca_h_earth_p_b2 ca_h_earth_p_go;
	public Vector3 AttackPoint;
	public string tname;
	public string targets_av;
	public string attack_type_str;
	public string tdesc;
	public string AoE;
	public float AttackTimer;
	public float AttackCD;
	public int sellprice;
	public int range;
	public int attack_type;
	public int damage;
	public bool isselected;
	private bool skillwindow;
	private Rect windowRect;
	private RaycastHit hit;
	public AudioClip ca_h_earth_tower_shoot;
	
	public GameObject target;
	public GameObject[] towers;
	
	public int skill;
	public int skilltolearn;
	public string skilldesc;
	public GameObject Range_Circle;
	public range_circle rc;
	public level_up lu;
	public int boom_range;
	private ca_tower_accesor cta;
	
	void Awake () {
		windowRect = new Rect (0, 0, (Screen.width /2), Screen.height);
		
		rc = GetComponentInChildren<range_circle>();
		rc.renderer.enabled = false;
		
		cta = gameObject.GetComponent<ca_tower_accesor>();
		cta.tower_AttackCD = AttackCD;
		cta.towerDamage = damage;
		
		lu = GetComponentInChildren<level_up>();
		lu.renderer.enabled = false;
		
		Range_Circle.transform.localScale = new Vector3(range, 0, range);
	}
	
	// Use this for initialization
	void Start () {
		// Picks the GUI font size from the screen height. Heights above 800 match no branch and
		// leave guiFontSize at its default of 0.
		if (Screen.height <= 480)
			guiFontSize = 20;
		if (Screen.height <= 600 && Screen.height >= 481)
			guiFontSize = 24;
		if (Screen.height <= 800 && Screen.height >= 601)
			guiFontSize = 30;
		cta.Cast();
		AttackPoint = new Vector3(transform.position.x, 2.7f, transform.position.z);
	}
	
	void FixedUpdate () {
		if (target == null || target.tag == "Dead") {
			target = GetClosestTarget(transform.position);
		}
		
		if (target != null) {
			
			// A shot fires only when AttackTimer is exactly 0, and the timer then reloads from the
			// accessor's cooldown. The countdown below usually overshoots below zero, and the
			// clamp at the end of this block sets it back to 0, so the shot comes on the next
			// FixedUpdate. With no target the timer can stay negative until a target appears.
			if (AttackTimer == 0) {
				Attack();
				AttackTimer = cta.AttackCD;
			}
			
			float targetDistance = Vector3.Distance (target.transform.position, transform.position);
			
			// Range is checked after the attack check, so a target that has just left range can
			// still be shot in this step before it is dropped. The next step searches again.
			if (targetDistance > range) {
				target = null;
			}
			
			if (AttackTimer < 0) {
				AttackTimer = 0;
			}
		}
		
		if (AttackTimer > 0) {
			AttackTimer = AttackTimer - Time.deltaTime;
		}
		
		if (exp > exp_max)
			exp = exp_max;
		
		// Selection needs a finished touch, no open build menu and select_index 0. A hit on
		// towers[1] puts the camera straight down above the tower at height 13. Setting buildmenu
		// blocks this check on later touches until Close or Sell resets it.
		if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended && !ca_GameCore.buildmenu && ca_GameCore.select_index == 0)
			{
				Ray ray = Camera.main.ScreenPointToRay (Input.GetTouch(0).position);
				
				if (Physics.Raycast (ray, out hit))
				{
				if (hit.collider.gameObject == towers[1])
					{
						ca_GameCore._camera.transform.position = new Vector3 (transform.position.x, 13, transform.position.z);
						ca_GameCore._camera.transform.rotation = Quaternion.Euler (90, 0, 0);
						ca_GameCore.buildmenu = true;
						ca_GameCore.cameramove = false;
						isselected = true;
						rc.renderer.enabled = true;
					}
				}
			}
		
		// The level-up marker shows only while exp is at exp_max and no skill has been learned.
		// Exp was clamped above, so it cannot be past exp_max here.
		if (exp == exp_max && skill != 0)
			lu.renderer.enabled = false;
		
		if (exp == exp_max && skill == 0)
			lu.renderer.enabled = true;
	}
	
	private GameObject GetClosestTarget (Vector3 position) {
		// Only colliders on layer 8 are gathered. Squared distances give the same order as real
		// ones without a square root. On a tie, the first collider returned wins.
		int creepsLayerMask = 1 << 8;
		 Collider[] cols = Physics.OverlapSphere ( position, range, creepsLayerMask);
		if (cols.Length == 0)
			return null;
		
		float closestDistanceSqr = Mathf.Infinity;
		
		GameObject closestTarget = null;
		
		foreach (Collider col in cols) {  
			Transform t = col.transform;

			var direction = t.position - position;
			
			float dist = direction.sqrMagnitude;
			
			if (dist < closestDistanceSqr) {
				closestDistanceSqr = dist;
				closestTarget = col.gameObject;
			} 
		}
		return closestTarget; 
	}
	
	private void Attack () {
		audio.PlayOneShot(ca_h_earth_tower_shoot);
		ca_h_earth_p_b2 par = ((ca_h_earth_p_b2) Instantiate(ca_h_earth_p_go, AttackPoint, transform.rotation));	
		par.boom_range = boom_range;
		par.target = target;
		par.skill = skill;
		par.damage = cta.Damage;
		par.owner = gameObject;
	}
	
		void OnGUI() {
		GUI.skin = VGS64;
		GUI.skin.label.fontSize = guiFontSize;
		GUI.skin.button.fontSize = guiFontSize;
		if (isselected)
			GUI.Window (0, windowRect, DoTowerWindow, "");
		if (skillwindow)
			GUI.Window (0, windowRect, DoSkillWindow, "");
	}
		
	void DoTowerWindow(int windowID) {
		GUILayout.BeginVertical ();
		GUILayout.Label (tname +
			"\n\nAttack Type: " + attack_type_str +
			"\nDamage: " + damage + "(" + cta.Damage + ")" +
			"\nReload Time: " + AttackCD + "(" + cta.AttackCD + ")"+
			"\nRange: " + range +
			"\nAoE: " + AoE +
			"\nExperience: " + exp + "/" + exp_max +
			"\n\n" + skilldesc
			);
		// The Learn Skill button appears at full experience but acts only while no skill is
		// learned. The icon drawn over it comes from skillicons[0], which DoSkillWindow replaces
		// with the learned skill's icon.
		if (exp == exp_max) {
			if (GUI.Button(new Rect (Screen.width * 0.04f, Screen.height * 0.73f, Screen.width * 0.12f, Screen.height * 0.2f), "Learn\nSkill")) {
				if (skill == 0) {
					isselected = false;
					skillwindow = true;
				}
			}
			
			GUI.DrawTexture(new Rect (Screen.width * 0.04f, Screen.height * 0.73f, Screen.width * 0.12f, Screen.height * 0.2f), skillicons[0]);
		}
		// Selling bumps the sold counters and saves the achievement counter at index 15 under the
		// TowersSold key. It then adds sellprice to gold, restores the angled camera at height
		// scaleInt, spawns towers[0] in place and destroys this tower.
		if (GUI.Button(new Rect (Screen.width * 0.18f, Screen.height * 0.73f, Screen.width * 0.12f, Screen.height * 0.2f), "SELL\n" + sellprice + "G")) {
				ca_GameCore.towersSold++;
				AchievementWindow.KilledCreeps[15]++;
				PlayerPrefs.SetInt ("TowersSold", AchievementWindow.KilledCreeps[15]);
				ca_GameCore.gold += sellprice;
				ca_GameCore._camera.transform.position = new Vector3 (transform.position.x, ca_GameCore.scaleInt, transform.position.z - 2);
				ca_GameCore._camera.transform.rotation = Quaternion.Euler (63, 0, 0);
				Instantiate (towers[0], transform.position, transform.rotation);
				ca_GameCore.buildmenu = false;
				ca_GameCore.cameramove = true;
				isselected = false;
				skillwindow = false;
			Destroy(gameObject);
			}
		if (GUI.Button(new Rect (Screen.width * 0.32f, Screen.height * 0.73f, Screen.width * 0.12f, Screen.height * 0.2f), "CLOSE")) {
				ca_GameCore._camera.transform.position = new Vector3 (transform.position.x, ca_GameCore.scaleInt, transform.position.z - 2);
				ca_GameCore._camera.transform.rotation = Quaternion.Euler (63, 0, 0);
				ca_GameCore.buildmenu = false;
				ca_GameCore.cameramove = true;
				isselected = false;
				skillwindow = false;
				rc.renderer.enabled = false;
			}
		GUILayout.EndVertical ();
	}
	
	void DoSkillWindow(int windowID) {
		// Each icon button only stages a choice in skilltolearn (1, 2 or 3) and sets skilldesc.
		// Nothing is learned until Learn Skill below is pressed.
		if (GUI.Button(new Rect (Screen.width * 0.05f, Screen.height * 0.07f, Screen.width * 0.12f, Screen.height * 0.2f), "")) {
				skilltolearn = 1;
				skilldesc = "Great Fracture" + " \nThis skill allows to stop enemies for 2 seconds with 2% chance";
			}
		GUI.DrawTexture(new Rect (Screen.width * 0.05f, Screen.height * 0.07f, Screen.width * 0.12f, Screen.height * 0.2f), skillicons[1]);
		if (GUI.Button(new Rect (Screen.width * 0.19f, Screen.height * 0.07f, Screen.width * 0.12f, Screen.height * 0.2f), "")) {
				skilltolearn = 2;
				skilldesc = "Retributive Earthquake" + " \nThis skill allows to ignore an enemy armor";
			}
		GUI.DrawTexture(new Rect (Screen.width * 0.19f, Screen.height * 0.07f, Screen.width * 0.12f, Screen.height * 0.2f), skillicons[2]);
		if (GUI.Button(new Rect (Screen.width * 0.33f, Screen.height * 0.07f, Screen.width * 0.12f, Screen.height * 0.2f), "")) {
				skilltolearn = 3;
				skilldesc = "Double Earthquake" + " \nThis skill allows to inflict 2x damage with 25% chance";
			}
		GUI.DrawTexture(new Rect (Screen.width * 0.33f, Screen.height * 0.07f, Screen.width * 0.12f, Screen.height * 0.2f), skillicons[3]);
		GUI.Label(new Rect (Screen.width * 0.04f, Screen.height * 0.30f, Screen.width * 0.40f, Screen.height * 0.2f), skilldesc);
		
		if (skilltolearn > 0) {
			if (GUI.Button(new Rect (Screen.width * 0.04f, Screen.height * 0.73f, Screen.width * 0.12f, Screen.height * 0.2f), "Learn\nSkill")) {
				// Learning stores the choice in skill, which later shots pass to their
				// projectiles. It also copies the chosen icon into slot 0 so the tower panel shows
				// it.
				skill = skilltolearn;
				skillwindow = false;
				isselected = true;
				skillicons[0] = skillicons[skilltolearn];
			}
		}
		// Cancel clears the staged choice but leaves skilldesc, so the tower panel still shows the
		// last description picked.
		if (GUI.Button(new Rect (Screen.width * 0.32f, Screen.height * 0.73f, Screen.width * 0.12f, Screen.height * 0.2f), "CANCEL")) {
				isselected = true;
				skillwindow = false;
				skilltolearn = 0;
			}
	}
}
