/*
 * Runs one placed arrow tower: each physics step it looks for the nearest layer-8 collider within
 * range, fires a projectile whenever its timer sits at zero, and handles touch selection. Awake
 * pushes the base stats into the ca_tower_accesor component. The values that component reports
 * back (cta.AttackCD, cta.Damage) are the ones used for reload and projectile damage. Selecting
 * the tower opens a window drawn in OnGUI, which can sell the tower or switch to a skill window,
 * and the chosen skill number is copied onto every projectile fired afterwards.
 */
using System;
using UnityEngine;

public class ca_h_arrow_tower_lv4 : MonoBehaviour
{
	/// <summary>
	/// Set from screen height in Start; heights above 800 match no branch there, so it stays 0.
	/// </summary>
	private int guiFontSize;
	
	public GUISkin VGS64;
	public int exp;
	public int exp_max;
	public Texture2D[] skillicons;
	
	public ca_h_arrow_p ca_h_arrow_p_go;
	public Vector3 AttackPoint;
	public string tname;		// Tower name
	public string targets_av;	// Targets available
	public string attack_type_str;	// Attack type
	public string tdesc;		// Flavor text
	public string AoE;		//Area of effect
	public float AttackTimer;	// Attack timer
	public float AttackCD;		// Cooldown period between attacks
	/// <summary>
	/// range is the search radius for targets, the distance at which a target is dropped, and the x
	/// and z scale of the range circle.
	/// </summary>
	public int sellprice, range, attack_type, damage;	// Base parameters
	
	public bool isselected;
	private bool skillwindow;
	private Rect windowRect;
	private RaycastHit hit;
	public AudioClip ca_h_arrow_tower_shoot;
	public GameObject target;
	public GameObject[] towers;
	public int skill;
	public int skilltolearn;
	public string skilldesc;
	
	// Range circle calling
	public GameObject Range_Circle;
	public range_circle rc;
	public level_up lu;					// Normally the yellow arrow above would be used, but it is usually covered by range circle
	private ca_tower_accesor cta;		// Adds managed access to tower parameters
	
	private void Awake()
	{
		// The tower window and the skill window share this rect, which covers the left half of the
		// screen.
		windowRect = new Rect(0, 0, (Screen.width / 2), (Screen.height));
		
		rc = GetComponentInChildren<range_circle>();
		rc.renderer.enabled = false;
		
		
		// The base cooldown and damage are copied into the accessor here in Awake, so they are in
		// place before Start calls cta.Cast().
		cta = GetComponent<ca_tower_accesor>();
		cta.tower_AttackCD = AttackCD;
		cta.towerDamage = damage;
		
		lu = GetComponentInChildren<level_up>();
		lu.renderer.enabled = false;
		
		// A y scale of 0 flattens the circle; for example, range 6 gives a 6 by 6 disc.
		Range_Circle.transform.localScale = new Vector3(range, 0,  range);
	}
	
	private void Start()
	{
		if(Screen.height <= 480) { guiFontSize = 20; }
		if(Screen.height <= 600 && Screen.height >= 481) { guiFontSize = 24; }
		if(Screen.height <= 800 && Screen.height >= 601) { guiFontSize = 30; }		
		
		cta.Cast();
		// Projectiles spawn at a fixed height of 3.75 above the tower's ground position.
		AttackPoint = new Vector3(transform.position.x, 3.75f, transform.position.z);
	}

	private void FixedUpdate()
	{
		// A target tagged "Dead" counts as lost, so a new search runs in the same step.
		if(target == null || target.tag == "Dead")
		{
			target = GetClosestTarget(transform.position);
		}
		
		if(target != null)
		{
			// Firing needs AttackTimer to be exactly 0. The countdown usually overshoots to a
			// small negative value, the clamp below turns that into 0 one step later, and the shot
			// follows on the next step.
			if(AttackTimer == 0)
			{
				Attack();
				// The timer restarts from the accessor's cooldown rather than AttackCD, so changes
				// made through ca_tower_accesor affect reload time.
				AttackTimer = cta.AttackCD;
			}
			
			float distance = Vector3.Distance (target.transform.position, transform.position);
			// A target that moves out of range is dropped, so the next step searches again.
			if (distance > range)
			{
             	target = null;
             }
             // This clamp runs only while a target is held; with no target, a negative timer stays
             // negative until one appears.
             if(AttackTimer < 0) { AttackTimer = 0; }
		}
		
		if(AttackTimer > 0) { AttackTimer -= Time.deltaTime; }
		// exp is capped so that the exp == exp_max checks below and in the tower window can match.
		if(exp > exp_max) { exp = exp_max; }
		
		// Only a finished touch counts, and only while no build menu is open and select_index is
		// 0; the raycast must hit towers[1].
		if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended && 
				ca_GameCore.buildmenu == false && ca_GameCore.select_index == 0)
			{
				Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
				if (Physics.Raycast(ray, out hit) && hit.collider.gameObject == towers[1])
				{
					// While the menu is open, the camera looks straight down over the tower from
					// height 13.
					ca_GameCore._camera.transform.position = new Vector3(transform.position.x, 13, transform.position.z);
					ca_GameCore._camera.transform.rotation = Quaternion.Euler(90, 0, 0);
					ca_GameCore.buildmenu = true;
					ca_GameCore.cameramove = false;
					
					isselected = true;
					rc.renderer.enabled = true;
				}
			}
			
		// The level-up marker shows only while experience is full and no skill has been learned
		// yet.
		if(exp == exp_max && skill != 0)
		{ lu.renderer.enabled = false; }
		
		if(exp == exp_max && skill == 0)
		{ lu.renderer.enabled = true; }
		
	}
	
	private GameObject GetClosestTarget(Vector3 position)
	{
		// 1<<8 is a layer mask that selects only layer 8.
		Collider[] targets = Physics.OverlapSphere(position, range, 1<<8);
		if (targets.Length == 0)
		{ return null; }
		
		float minDist = Mathf.Infinity;
		GameObject closestTarget = null;
		
		foreach(Collider collider in targets)
		{
			Transform trans = collider.transform;
			// Squared distance keeps the same ordering as real distance without a square root.
			float dist = (trans.position - position).sqrMagnitude;
			if(dist < minDist)
			{
				minDist = dist;
				closestTarget = collider.gameObject;
			}
		}
		return closestTarget;
	}
	
	private void Attack()
	{
		audio.PlayOneShot(ca_h_arrow_tower_shoot);
		// The projectile receives the target, skill, owner and the accessor's damage, so hit
		// handling happens on the projectile.
		ca_h_arrow_p instance = (ca_h_arrow_p)Instantiate(ca_h_arrow_p_go, AttackPoint, transform.rotation);	
		instance.attacktype = attack_type;
		instance.target = target;
		instance.skill = skill;
		instance.damage = cta.Damage;
		instance.owner = this.gameObject;
		
	}
	
	void OnGUI()
	{
		GUI.skin = VGS64;
		GUI.skin.label.fontSize = guiFontSize;
		GUI.skin.button.fontSize = guiFontSize;		
		
		// Both windows use ID 0; the buttons switch isselected and skillwindow so that only one is
		// true at a time.
		if(isselected == true)
		{ GUI.Window(0, windowRect, DoTowerWindow, string.Empty); }
		if(skillwindow == true)
		{ GUI.Window(0, windowRect, DoSkillWindow, string.Empty); }
	}	
	
	void DoTowerWindow(int windowID)
	{
		GUILayout.BeginVertical();
		// Damage and reload time show the base value, followed by the accessor's current value in
		// brackets.
		GUILayout.Label(tname + "\n\nAttack Type: " + attack_type_str  + "\nDamage: " + damage + "(" + cta.Damage + ")" + "\nReload Time: " + AttackCD + "(" + cta.AttackCD + ")" + "\nRange: " + range + "\nAoE: " + AoE + "\nExperience: " + exp + "/" + exp_max + "\n" + tdesc + "\n\n" + skilldesc);
		if(exp == exp_max)
		{
			// The button switches to the skill window only while skill is 0, so a skill can be
			// learned once.
			if(GUI.Button(new Rect(Screen.width * 0.04f, Screen.height * 0.73f, Screen.width * 0.12f, Screen.height * 0.2f),
					"Learn\nSkill"))
			{ if(skill == 0){ isselected = false; skillwindow = true; } }
			// The icon is drawn after the button so it sits on top; after learning, skillicons[0]
			// holds the learned skill's icon.
			GUI.DrawTexture(new Rect(Screen.width * 0.04f, Screen.height * 0.73f, Screen.width * 0.12f, Screen.height * 0.2f), skillicons[0]);
		}
		
		if(GUI.Button(new Rect(Screen.width * 0.18f, Screen.height * 0.73f, Screen.width * 0.12f, Screen.height * 0.2f),
				"SELL\n" + sellprice + "G"))
		{
			// Selling increments the sold counters, saves the total under "TowersSold", refunds
			// sellprice and returns the camera to the angled view.
			ca_GameCore.towersSold += 1;
			AchievementWindow.KilledCreeps[15]++;
			PlayerPrefs.SetInt("TowersSold", AchievementWindow.KilledCreeps[15]);
			ca_GameCore.gold += sellprice;
			ca_GameCore._camera.transform.position = new Vector3(transform.position.x, ca_GameCore.scaleInt, transform.position.z - 2);
			ca_GameCore._camera.transform.rotation = Quaternion.Euler(63, 0, 0);
			// towers[0] is spawned in this tower's place before the tower object is destroyed.
			Instantiate(towers[0], transform.position, transform.rotation);
			ca_GameCore.buildmenu = false;
			ca_GameCore.cameramove = true;
			
			isselected = false;
			skillwindow = false;
			Destroy(this.gameObject);
			
		}
		
		if(GUI.Button(new Rect(Screen.width * 0.32f, Screen.height * 0.73f, Screen.width * 0.12f, Screen.height * 0.2f),
				"CLOSE"))
		{
			ca_GameCore._camera.transform.position = new Vector3(transform.position.x, ca_GameCore.scaleInt, transform.position.z - 2);
			ca_GameCore._camera.transform.rotation = Quaternion.Euler(63, 0, 0);
			ca_GameCore.buildmenu = false;
			ca_GameCore.cameramove = true;
			
			isselected = false;
			skillwindow = false;
			// Closing hides the range circle that selection turned on.
			rc.renderer.enabled = false;
		}
		GUILayout.EndVertical();
		
	}
	void DoSkillWindow(int windowID)
	{
		if(GUI.Button(new Rect(Screen.width * 0.05f, Screen.height * 0.07f, Screen.width * 0.12f, Screen.height * 0.2f), string.Empty))
		{
			// Picking an icon only stages skilltolearn and its text; nothing is learned until the
			// Learn button is pressed.
			skilltolearn = 1;
			skilldesc = "Acid Arrows \nThis skill allows to reduce an enemy armor by 3 for 2 seconds";
		}
		GUI.DrawTexture(new Rect(Screen.width * 0.05f, Screen.height * 0.07f, Screen.width * 0.12f, Screen.height * 0.2f), skillicons[1]);
		
		if(GUI.Button(new Rect(Screen.width * 0.19f, Screen.height * 0.07f, Screen.width * 0.12f, Screen.height * 0.2f), string.Empty))
		{
			skilltolearn = 2;
			skilldesc = "Spectral Arrows \nThis skill allows to ignore an enemy armor";
		}
		GUI.DrawTexture(new Rect(Screen.width * 0.19f, Screen.height * 0.07f, Screen.width * 0.12f, Screen.height * 0.2f), skillicons[2]);
		
		if(GUI.Button(new Rect(Screen.width * 0.33f, Screen.height * 0.07f, Screen.width * 0.12f, Screen.height * 0.2f), string.Empty))
		{
			skilltolearn = 3;
			skilldesc = "Deadly Arrows \nThis skill allows to inflict 2x damage with 25% chance";
		}
		GUI.DrawTexture(new Rect(Screen.width * 0.33f, Screen.height * 0.07f, Screen.width * 0.12f, Screen.height * 0.2f), skillicons[3]);
		
		GUI.Label(new Rect(Screen.width * 0.04f, Screen.height * 0.3f, Screen.width * 0.4f, Screen.height * 0.3f), skilldesc);
		
		if(skilltolearn > 0)
		{
			if(GUI.Button(new Rect(Screen.width * 0.04f, Screen.height * 0.73f, Screen.width * 0.12f, Screen.height * 0.2f),
					"Learn\nSkill"))
			{
				skill = skilltolearn;
				skillwindow = false;
				isselected = true;
				// Copying into slot 0 makes the tower window show the learned skill's icon.
				skillicons[0] = skillicons[skilltolearn];
			}
		}
		
		if(GUI.Button(new Rect(Screen.width * 0.32f, Screen.height * 0.73f, Screen.width * 0.12f, Screen.height * 0.2f),
				"CANCEL"))
		{
			isselected = true;
			skillwindow = false;
			// Cancel clears the staged choice but leaves skilldesc, which the tower window keeps
			// showing.
			skilltolearn = 0;
		}
	}
}
