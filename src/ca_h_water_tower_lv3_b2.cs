/*
 * Runs a level-three tower variant that fires area projectiles at the nearest enemy, giving each
 * one boom_range along with its target and damage. It follows the same cycle as the plain
 * projectile tower. Awake passes base damage and cooldown to ca_tower_accesor before Start calls
 * Cast. FixedUpdate holds one target and reloads through the accessor's AttackCD, and a tap on
 * towers[1] opens the upgrade, sell and close panel. The panel spends or refunds gold in
 * ca_GameCore, moves the shared camera, and replaces this object with the lv4_b2 prefab or with
 * towers[0].
 */
using UnityEngine;

public class ca_h_water_tower_lv3_b2 : MonoBehaviour
{
	private int guiFontSize;
	public GUISkin VGS64;
	public ca_h_water_p_b2 ca_h_water_p_go;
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
	public bool isselected;
	private Rect windowRect;
	private RaycastHit hit;
	public AudioClip[] ca_h_water_tower_sounds;
	public GameObject target;
	public GameObject[] towers;
	public GameObject Range_Circle;
	public ParticleEmitter[] fx;
	/// <summary>
	/// Copied unchanged into every projectile's boom_range.
	/// </summary>
	public int boom_range;
	public range_circle rc;
	private ca_h_water_tower_lv4_b2 ca_h_wt_lv4_b2;
	private ca_tower_accesor cta;
	
	private void Awake ()
	{
		windowRect = new Rect (0f, 0f, Screen.width / 2, Screen.height);
		rc = GetComponentInChildren<range_circle> ();
		rc.renderer.enabled = false;
		cta = GetComponent<ca_tower_accesor> ();
		cta.tower_AttackCD = AttackCD;
		cta.towerDamage = damage;
		Range_Circle.transform.localScale = new Vector3 (range, 0f, range);
		// towers[2] is the next-level prefab, read for the panel's values after each arrow and
		// instantiated on upgrade.
		ca_h_wt_lv4_b2 = towers [2].gameObject.GetComponent<ca_h_water_tower_lv4_b2> ();
	}
	
	private void Start ()
	{
		// Up to 480 pixels high gives 20, 481 to 600 gives 24, 601 to 800 gives 30, and taller
		// screens keep 0.
		if (Screen.height <= 480) {
			guiFontSize = 20;
		}
		if (Screen.height <= 600 && Screen.height >= 481) {
			guiFontSize = 24;
		}
		if (Screen.height <= 800 && Screen.height >= 601) {
			guiFontSize = 30;
		}
		cta.Cast ();
		// Shots leave from world height 2.7 over the tower, a little higher than the plain
		// projectile tower's 2.4.
		AttackPoint = new Vector3 (transform.position.x, 2.7f, transform.position.z);
		
	}
	
	private void FixedUpdate ()
	{
		// A target tagged Dead is replaced in the same step.
		if (target == null || target.tag == "Dead") {
			target = GetClosestTarget (transform.position);
		}
		if (target != null) {
			// Firing needs the timer at exactly 0, which the clamp below produces one step after
			// the countdown overshoots zero.
			if (AttackTimer == 0f) {
				Attack ();
				AttackTimer = cta.AttackCD;
			}
			float distance = Vector3.Distance (target.transform.position, transform.position);
			// The 0.3 margin lets a target sit slightly past range before it is released: with
			// range 4, 4.25 is kept and 4.31 is released.
			if (distance > range + 0.3f) {
				target = null;
			}
			if (AttackTimer < 0f) {
				AttackTimer = 0f;
			}
		}
		// This countdown runs with or without a target, so an idle tower waits just below zero and
		// fires on the step after it finds an enemy.
		if (AttackTimer > 0f) {
			AttackTimer -= Time.deltaTime;
		}
		if (Input.touchCount > 0) {
			// Only a finished touch selects, and only while no build menu is open and
			// ca_GameCore.select_index is 0.
			if (Input.GetTouch (0).phase == TouchPhase.Ended && !ca_GameCore.buildmenu && ca_GameCore.select_index == 0) {
				Ray ray = Camera.main.ScreenPointToRay (Input.GetTouch (0).position);
				if (Physics.Raycast (ray, out hit)) {
					// A hit on towers[1] selects this tower and puts the camera 13 units up
					// looking straight down.
					if (hit.collider.gameObject == towers [1]) {
						ca_GameCore._camera.transform.position = new Vector3 (transform.position.x, 13f, transform.position.z);
						ca_GameCore._camera.transform.rotation = Quaternion.Euler (90f, 0f, 0f);
						ca_GameCore.buildmenu = true;
						ca_GameCore.cameramove = false;
						isselected = true;
						rc.renderer.enabled = true;
					}
				}
			}
		}
	}
	
	private GameObject GetClosestTarget (Vector3 position)
	{
		// The mask 256 limits the overlap to layer 8; squared distances give the same order
		// without square roots.
		Collider[] hitColliders = Physics.OverlapSphere (position, range, 256);
		if (hitColliders.Length == 0) {
			return null;
		}
		float minSqrDistance = float.PositiveInfinity;
		GameObject result = null;
		foreach (Collider collider in hitColliders) {
			Transform t = collider.transform;
			float sqrMagnitude = (t.position - position).sqrMagnitude;
			if (sqrMagnitude < minSqrDistance) {
				minSqrDistance = sqrMagnitude;
				result = collider.gameObject;
			}
		}
		return result;
	}
	
	private void Attack ()
	{
		audio.PlayOneShot (ca_h_water_tower_sounds [0]);
		// Each projectile gets boom_range, the target, the accessor's Damage and this tower as
		// owner; no attack type is passed here.
		ca_h_water_p_b2 projectile = (ca_h_water_p_b2)Instantiate (ca_h_water_p_go, AttackPoint, transform.rotation);
		projectile.boom_range = boom_range;
		projectile.target = target;
		projectile.damage = cta.Damage;
		projectile.owner = gameObject;
	}
	
	private void OnGUI ()
	{
		GUI.skin = VGS64;
		GUI.skin.label.fontSize = guiFontSize;
		GUI.skin.button.fontSize = guiFontSize;
		if (isselected) {
			GUI.Window (0, windowRect, DoTowerWindow, string.Empty);
		}
	}
	
	private void DoTowerWindow (int windowID)
	{
		GUILayout.BeginVertical ();
		// Unlike the other towers' panels, this one also shows the AoE value going to the next
		// level's AoE.
		GUILayout.Label (tname + "\n\nAttack Type: " + attack_type_str + "\nDamage: " + damage + "(" + cta.Damage + ")-->" + ca_h_wt_lv4_b2.damage + "\nReload Time: " + AttackCD + "(" + cta.AttackCD + ")-"+ "->"+ca_h_wt_lv4_b2.AttackCD +  "\nRange: " + range + "-->" + ca_h_wt_lv4_b2.range + "\nAoE: " + AoE + "-->" + ca_h_wt_lv4_b2.AoE + "\n" + tdesc);
		// The gold check follows the click, so a click with too little gold does nothing.
		if (GUI.Button (new Rect (Screen.width * 0.04f, Screen.height * 0.73f, Screen.width * 0.12f, Screen.height * 0.2f), "UPGRADE\n" + price + "G") && ca_GameCore.gold >= price) {
			AchievementWindow.KilledCreeps [16]++;
			PlayerPrefs.SetInt("TowersUpgraded", AchievementWindow.KilledCreeps [16]);
			ca_GameCore.gold -= price;
			// The lv4_b2 copy starts selected with its range circle on, which keeps the build menu
			// open; fx[0] spawns at the attack point.
			ca_h_water_tower_lv4_b2 upgraded = (ca_h_water_tower_lv4_b2)Instantiate (ca_h_wt_lv4_b2, transform.position, transform.rotation);
			upgraded.isselected = true;
			upgraded.audio.PlayOneShot (ca_h_water_tower_sounds [1]);
			upgraded.rc.renderer.enabled = true;
			Instantiate (fx [0], AttackPoint, transform.rotation);
			Destroy (gameObject);
		}
		if (GUI.Button (new Rect (Screen.width * 0.18f, Screen.height * 0.73f, Screen.width * 0.12f, Screen.height * 0.2f), "SELL\n" + sellprice + "G")) {
			ca_GameCore.towersSold++;
			AchievementWindow.KilledCreeps [15]++;
			PlayerPrefs.SetInt("TowersSold", AchievementWindow.KilledCreeps [15]);
			// towers[0] takes the tower's place, and sellprice gold is refunded.
			Instantiate (towers [0], transform.position, transform.rotation);
			ca_GameCore.gold += sellprice;
			ca_GameCore.buildmenu = false;
			ca_GameCore.cameramove = true;
			// Sell and close restore the overview camera: height ca_GameCore.scaleInt, two units
			// back on z, tilted 63 degrees.
			ca_GameCore._camera.transform.position = new Vector3 (transform.position.x, ca_GameCore.scaleInt, transform.position.z - 2f);
			ca_GameCore._camera.transform.rotation = Quaternion.Euler (63f, 0f, 0f);
			Destroy (gameObject);
		}
		if (GUI.Button (new Rect (Screen.width * 0.32f, Screen.height * 0.73f, Screen.width * 0.12f, Screen.height * 0.2f), "CLOSE")) {
			ca_GameCore.buildmenu = false;
			ca_GameCore.cameramove = true;
			isselected = false;
			rc.renderer.enabled = false;
			ca_GameCore._camera.transform.position = new Vector3 (transform.position.x, ca_GameCore.scaleInt, transform.position.z - 2f);
			ca_GameCore._camera.transform.rotation = Quaternion.Euler (63f, 0f, 0f);
		}
		GUILayout.EndVertical ();
	}
}
