/*
 * Runs a placed fire tower. On each physics step it keeps or finds the nearest enemy in range,
 * fires a projectile prefab when its cooldown timer is at zero, and handles touch selection of the
 * tower. Selecting it opens an immediate-mode GUI window with stats and buttons to sell or close.
 * Once experience is full, a second window lets the player choose one of three skills. Awake seeds
 * the ca_tower_accesor with base damage and cooldown before Start calls its Cast, and attacks then
 * read damage and cooldown back from that component rather than from this class's fields.
 */
using UnityEngine;
using System;

public class ca_h_fire_tower_lv4_b2 : MonoBehaviour
{
	public int exp;
	public int exp_max;
	public int range;
	public int sellprice;
	public int damage;
	public int armor_reduce;
	public int boom_range;
	
	//T_INFO:
	public string tname;
	public string tdesc;
	public string targets_av;
	public string attack_type_str;
	public string AoE;
	public int attack_type;
	
	public string skilldesc;
	
    public GUISkin VGS64;
	private int guiFontSize;
	public Texture2D[] skillicons;
	
	public float AttackTimer;
	public float AttackCD;
	
	public ca_h_fire_p_b2 ca_h_fire_p_go;
	public Vector3 AttackPoint;
	
	
	public bool isselected = false;
	private bool skillwindow = false;
	
	private Rect windowRect;
	private RaycastHit hit;
	
	public AudioClip ca_h_fire_tower_shoot;
	public GameObject target;
	public GameObject[] towers;
	
	public int skill;
	public int skilltolearn;
	
	public GameObject Range_Circle;
	public range_circle rc;
	
	public level_up lu;
	
	private ca_tower_accesor cta;

	void Awake () 
	{
		windowRect = new Rect(0, 0, (Screen.width / 2), Screen.height);		
		rc = GetComponentInChildren < range_circle >();
		rc.renderer.enabled = false;
		cta = GetComponent < ca_tower_accesor >();
		// Base cooldown and damage go into the accessor here in Awake, so they are set before
		// Start calls cta.Cast().
		cta.tower_AttackCD = AttackCD;
		cta.towerDamage = damage;
		lu = GetComponentInChildren < level_up >();
		lu.renderer.enabled = false;
		Range_Circle.transform.localScale = new Vector3 (range, 0, range);
		
	}
	void Start ()
	{
		// Font size steps with screen height: up to 480 gives 20, 481–600 gives 24, 601–800 gives
		// 30. Taller screens match no branch and keep 0, which Unity GUI styles treat as the
		// font's default size.
		if (Screen.height <= 480)
			guiFontSize = 20;
		if (Screen.height <= 600 && Screen.height >= 481)
			guiFontSize = 24;
		if (Screen.height <= 800 && Screen.height >= 601)
			guiFontSize = 30;
		
		cta.Cast();
		// Projectiles spawn from a fixed height of 2.7, directly over the tower.
		AttackPoint = new Vector3 (transform.position.x, 2.7f, transform.position.z);
		
	}
	void FixedUpdate () 
	{
		// A new target is picked only when none is held or the held one is tagged Dead, so the
		// tower keeps its target even if another enemy comes closer.
		if (target == null || target.tag == "Dead")
		{
			target = GetClosestTarget (transform.position);
		}
		if (target != null)
		{
			// Fires only when the timer is exactly 0, then reloads it from cta.AttackCD rather
			// than the AttackCD field.
			if (AttackTimer == 0)
			{
				Attack();
				AttackTimer = cta.AttackCD;
			}
			float dist = Vector3.Distance (target.transform.position, transform.position);
			// The range check runs after the shot, so a target that has just left range still gets
			// this step's projectile and is dropped afterwards.
			if (dist > range)
			{
				target = null;
			}
			// Subtracting the step time seldom lands on exactly 0. With a 1.0 cooldown and a 0.03
			// step, the timer ends near -0.02 and is reset to 0 here on the next step, so the shot
			// fires the step after that. This reset runs only while a target is held.
			if (AttackTimer < 0)
			{
				AttackTimer = 0;
			}
			
		}
		
		if (AttackTimer > 0)
		{
			AttackTimer -= Time.deltaTime;
		}
		
		// Experience is capped at exp_max so the equality checks that gate skill learning can be
		// met.
		if (exp > exp_max)
		{
			exp = exp_max;
		}
		
		if (Input.touchCount > 0)
		{
			// Only a finished first touch counts, and only while no build menu is open and
			// select_index is 0.
			if (Input.GetTouch(0).phase == TouchPhase.Ended && !ca_GameCore.buildmenu && ca_GameCore.select_index == 0) 
			{
				Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
				if (Physics.Raycast(ray, out hit)) 
				{
					if (hit.collider.gameObject == towers[1]) 
					{
						// Selecting points the camera straight down from 13 units above the tower
						// and sets buildmenu, which blocks the selection check above until the
						// menu is closed.
						ca_GameCore._camera.transform.position = new Vector3 (transform.position.x, 13, transform.position.z);
						ca_GameCore._camera.transform.rotation = Quaternion.Euler (90, 0, 0);
						ca_GameCore.buildmenu = true;
						ca_GameCore.cameramove = false;
						isselected = true;
						rc.renderer.enabled = true;
					}
				}
			}
		}
		// The level-up marker shows only while experience is full and no skill has been learned.
		if (exp == exp_max && skill != 0)
		{
			lu.renderer.enabled = false;
		}
		if (exp == exp_max && skill == 0)
		{
			lu.renderer.enabled = true;
		}
	}
	/// <summary>
	/// Returns the nearest collider's object among those within range that match layer mask 256,
	/// compared by squared distance, or null when none overlap.
	/// </summary>
	GameObject GetClosestTarget(Vector3 position)
	{
		Collider[] hitColliders = Physics.OverlapSphere (position, range, 256);
		if (hitColliders.Length == 0) 
		{
			return null;
		}
		float nearest = float.PositiveInfinity;
		GameObject nearObj = null;
		foreach(Collider c in hitColliders) 
		{
			Transform trans = c.transform;
			var cur = (trans.position - position).sqrMagnitude;
			if(cur < nearest)
			{
				nearest = cur;
				nearObj = c.gameObject;
			}
		}
		return nearObj;
	}
	void Attack()
	{
		
		audio.PlayOneShot (ca_h_fire_tower_shoot);
		// The projectile copies the splash radius, target and learned skill, takes its damage from
		// cta.Damage rather than the damage field, and records this tower as owner.
		ca_h_fire_p_b2 ca = (ca_h_fire_p_b2)Instantiate (ca_h_fire_p_go, AttackPoint, transform.rotation);
		ca.boom_range = boom_range;
		ca.target = target;
		ca.skill = skill;
		ca.damage = cta.Damage;
		ca.owner = gameObject;
		
	}
	void OnGUI () 
	{
		GUI.skin = VGS64;
        GUI.skin.label.fontSize = guiFontSize;
        GUI.skin.button.fontSize = guiFontSize;
		
		// Both windows use id 0, and the buttons keep isselected and skillwindow from both being
		// true at once.
		if (isselected)
			GUI.Window (0, windowRect, DoTowerWindow, string.Empty);
		if (skillwindow)
			GUI.Window (0, windowRect, DoSkillWindow, string.Empty);	

	}
	void DoTowerWindow (int windowID)
    {
		GUILayout.BeginVertical();
		GUILayout.Label (tname + "\n\n" 
						+ "Attack Type: " + attack_type_str + "\n"
						+ "Damage: " + damage + "(" + cta.Damage + ")" +"\n"
						+ "Reload Time: " + AttackCD + "(" + cta.AttackCD + ")" +"\n"
						+ "Range: " + range + "\n"
						+ "AoE: " + AoE + "\n"
						+ "Experience: " + exp + "/" + exp_max + "\n"
						+ "\n" + skilldesc
						);
		
		if (exp == exp_max)
		{
			// The button is drawn whenever experience is full, but a click opens the skill window
			// only while skill is 0. The icon drawn after it covers the button face.
			if (GUI.Button (new Rect (Screen.width * 0.04f, Screen.height * 0.73f, Screen.width * 0.12f, Screen.height * 0.2f), "Learn\nSkill") && skill == 0)
			{
				isselected = false;
				skillwindow = true;
			}
			GUI.DrawTexture (new Rect (Screen.width * 0.04f, Screen.height * 0.73f, Screen.width * 0.12f, Screen.height * 0.2f), skillicons[0]);
		}
		if (GUI.Button (new Rect (Screen.width * 0.18f, Screen.height * 0.73f, Screen.width * 0.12f, Screen.height * 0.2f), "SELL\n" + sellprice + "G"))
        {
			// Selling raises the session count and achievement counter 15, saves the counter under
			// TowersSold, refunds sellprice, restores the angled camera and spawns towers[0] here
			// before destroying the tower.
			ca_GameCore.towersSold ++;
			AchievementWindow.KilledCreeps[15]++;
			PlayerPrefs.SetInt ("TowersSold",AchievementWindow.KilledCreeps[15]);
			ca_GameCore.gold += sellprice;
			ca_GameCore._camera.transform.position = new Vector3 (transform.position.x, ca_GameCore.scaleInt, transform.position.z - 2);
			ca_GameCore._camera.transform.rotation = Quaternion.Euler (63, 0, 0);
			Instantiate (towers[0], transform.position, transform.rotation);
			ca_GameCore.buildmenu = false;
			ca_GameCore.cameramove = true;
			isselected = false;
			skillwindow = false;
			Destroy (gameObject);
		}
		if (GUI.Button (new Rect (Screen.width * 0.32f, Screen.height * 0.73f, Screen.width * 0.12f, Screen.height * 0.2f), "CLOSE"))
        {
			ca_GameCore._camera.transform.position = new Vector3 (transform.position.x, ca_GameCore.scaleInt, transform.position.z - 2);
			ca_GameCore._camera.transform.rotation = Quaternion.Euler (63, 0, 0);
			ca_GameCore.buildmenu = false;
			ca_GameCore.cameramove = true;
			isselected = false;
			skillwindow = false;
			rc.renderer.enabled = false;
		}
		GUILayout.EndVertical();
	}
	void DoSkillWindow (int windowID)
    {
		// Each icon button only stages a choice in skilltolearn (1, 2 or 3) and shows its
		// description; nothing is learned until Learn is pressed.
		if (GUI.Button (new Rect (Screen.width * 0.05f, Screen.height * 0.07f, Screen.width * 0.12f, Screen.height * 0.2f), string.Empty))
        {
			skilltolearn = 1;
			skilldesc = "Blazing Fire \nThis skill allows to blind enemies for 2 seconds and slow them by 10%";
		}
		GUI.DrawTexture (new Rect (Screen.width * 0.05f, Screen.height * 0.07f, Screen.width * 0.12f, Screen.height * 0.2f), skillicons[1]);
		
		if (GUI.Button (new Rect (Screen.width * 0.19f, Screen.height * 0.07f, Screen.width * 0.12f, Screen.height * 0.2f), string.Empty))
        {
			skilltolearn = 2;
			skilldesc = "Dispersing Fire \nThis skill allows to ignore an enemy armor";
		}
		GUI.DrawTexture (new Rect (Screen.width * 0.19f, Screen.height * 0.07f, Screen.width * 0.12f, Screen.height * 0.2f), skillicons[2]);
		
		if (GUI.Button (new Rect (Screen.width * 0.33f, Screen.height * 0.07f, Screen.width * 0.12f, Screen.height * 0.2f), string.Empty))
        {
			skilltolearn = 3;
			skilldesc = "Wrath of Fire \nThis skill allows to inflict 2x damage with 25% chance";
		}
		GUI.DrawTexture (new Rect (Screen.width * 0.33f, Screen.height * 0.07f, Screen.width * 0.12f, Screen.height * 0.2f), skillicons[3]);
		
		GUI.Label (new Rect (Screen.width * 0.04f, Screen.height * 0.3f, Screen.width * 0.4f, Screen.height * 0.3f), skilldesc);
		
		// Learn appears only once a choice is staged. It commits the skill, copies that skill's
		// icon into slot 0 for the tower window, and returns to that window.
		if (skilltolearn > 0 && GUI.Button (new Rect (Screen.width * 0.04f, Screen.height * 0.73f, Screen.width * 0.12f, Screen.height * 0.2f), "Learn\nSkill"))
        {
			skill = skilltolearn;
			skillwindow = false;
			isselected = true;
			skillicons[0] = skillicons[skilltolearn];
		}
		if (GUI.Button (new Rect (Screen.width * 0.32f, Screen.height * 0.73f, Screen.width * 0.12f, Screen.height * 0.2f), "CANCEL"))
        {
			isselected = true;
			skillwindow = false;
			skilltolearn = 0;
		}
	}
}
