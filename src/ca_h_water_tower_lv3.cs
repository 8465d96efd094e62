/*
 * Runs a level-three tower that fires homing projectiles at the nearest enemy in range, and shows
 * an upgrade, sell and close panel when the tower is tapped. Awake hands the base damage and
 * cooldown to the sibling ca_tower_accesor before Start calls its Cast. From then on, attacks and
 * the panel read the accessor's Damage and AttackCD rather than the raw fields. FixedUpdate holds
 * one target, counts the reload down and fires through Attack, and a tap on towers[1] sets
 * isselected so that OnGUI draws DoTowerWindow. The panel changes shared state in ca_GameCore
 * (gold, buildmenu, cameramove, the camera) and replaces this object on upgrade or sell.
 */
using UnityEngine;

public class ca_h_water_tower_lv3 : MonoBehaviour
{
	private int guiFontSize;
	public GUISkin VGS64;
	public ca_h_water_p ca_h_water_p_go;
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
	public range_circle rc;
	private ca_h_water_tower_lv4 ca_h_wt_lv4;
	private ca_tower_accesor cta;

	private void Awake ()
	{
		// The panel covers the left half of the screen at full height.
		windowRect = new Rect (0f, 0f, Screen.width / 2, Screen.height);
		rc = GetComponentInChildren<range_circle> ();
		rc.renderer.enabled = false;
		cta = GetComponent<ca_tower_accesor> ();
		cta.tower_AttackCD = AttackCD;
		cta.towerDamage = damage;
		Range_Circle.transform.localScale = new Vector3 (range, 0f, range);
		// towers[2] is the next-level prefab; its component supplies the values shown after each
		// arrow in the panel, and it is what an upgrade instantiates.
		ca_h_wt_lv4 = towers [2].gameObject.GetComponent<ca_h_water_tower_lv4> ();
	}

	private void Start ()
	{
		// Font size follows screen height: 480 or less gives 20, 481 to 600 gives 24, and 601 to
		// 800 gives 30; taller screens match no branch and keep the int default of 0.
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
		// Projectiles spawn at world height 2.4 directly over the tower.
		AttackPoint = new Vector3 (transform.position.x, 2.4f, transform.position.z);
	}

	private void FixedUpdate ()
	{
		// A target tagged Dead is treated like a destroyed one, so the search runs again in this
		// same step.
		if (target == null || target.tag == "Dead") {
			target = GetClosestTarget (transform.position);
		}
		if (target != null) {
			// Firing needs the timer at exactly 0; the clamp below turns any overshoot past zero
			// into 0, so a shot comes one step after the countdown crosses zero.
			if (AttackTimer == 0f) {
				Attack ();
				AttackTimer = cta.AttackCD;
			}
			float distance = Vector3.Distance (target.transform.position, transform.position);
			// The extra 0.3 keeps a target that drifts just past the edge: with range 5, a target
			// 5.2 away is kept and one 5.31 away is released.
			if (distance > range + 0.3f) {
				target = null;
			}
			if (AttackTimer < 0f) {
				AttackTimer = 0f;
			}
		}
		// This countdown also runs without a target, so an idle tower rests just below zero; when
		// it finds an enemy, that step clamps the timer to 0 and the next step fires.
		if (AttackTimer > 0f) {
			AttackTimer -= Time.deltaTime;
		}
		if (Input.touchCount > 0) {
			// Only a finished touch counts, and only while no build menu is open and
			// ca_GameCore.select_index is 0.
			if (Input.GetTouch (0).phase == TouchPhase.Ended && !ca_GameCore.buildmenu && ca_GameCore.select_index == 0) {
				Ray ray = Camera.main.ScreenPointToRay (Input.GetTouch (0).position);
				if (Physics.Raycast (ray, out hit)) {
					// towers[1] is the object whose collider must be hit to select this tower;
					// selecting puts the camera 13 units up looking straight down and locks camera
					// movement.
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
		// The mask 256 limits the overlap to layer 8; squared distances order the hits the same as
		// true distances and need no square root.
		Collider[] hitColliders = Physics.OverlapSphere (position, range, 256);
		if (hitColliders.Length == 0) {
			return null;
		}
		float minSqrDistance = float.PositiveInfinity;
		GameObject result = null;
		foreach (Collider collider in hitColliders) {
			Transform t = collider.transform;
			float sqrMagnitude = (t.position - position).sqrMagnitude;
			// Strict less-than keeps the first of equally distant colliders in array order.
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
		// The projectile takes the accessor's Damage, not the base damage field.
		ca_h_water_p projectile = (ca_h_water_p)Instantiate (ca_h_water_p_go, AttackPoint, transform.rotation);
		projectile.attacktype = attack_type;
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
		// Each stat reads as base value, then the accessor's current value in parentheses, then
		// the next level's value after the arrow.
		GUILayout.Label (tname + "\n\nAttack Type: " + attack_type_str + "\nDamage: " + damage + "(" + cta.Damage + ")-->" + ca_h_wt_lv4.damage + "\nReload Time: " + AttackCD + "(" + cta.AttackCD + ")-->" + ca_h_wt_lv4.AttackCD + "\nRange: " + range + "-->" + ca_h_wt_lv4.range + "\nAoE: " + AoE + "\n" + tdesc);
		// The button is drawn even when gold is short; a click then does nothing because the gold
		// check comes after it.
		if (GUI.Button (new Rect (Screen.width * 0.04f, Screen.height * 0.73f, Screen.width * 0.12f, Screen.height * 0.2f), "UPGRADE\n" + price + "G") && ca_GameCore.gold >= price) {
			// Index 16 of AchievementWindow.KilledCreeps is incremented for each upgrade and saved
			// under TowersUpgraded.
			AchievementWindow.KilledCreeps [16]++;
			PlayerPrefs.SetInt("TowersUpgraded", AchievementWindow.KilledCreeps [16]);
			ca_GameCore.gold -= price;
			ca_h_water_tower_lv4 upgraded = (ca_h_water_tower_lv4)Instantiate (ca_h_wt_lv4, transform.position, transform.rotation);
			// The new tower starts selected with its range circle shown, so the panel stays open
			// and ca_GameCore.buildmenu is left true.
			upgraded.isselected = true;
			upgraded.audio.PlayOneShot (ca_h_water_tower_sounds [1]);
			upgraded.rc.renderer.enabled = true;
			Instantiate (fx [0], AttackPoint, transform.rotation);
			Destroy (gameObject);
		}
		if (GUI.Button (new Rect (Screen.width * 0.18f, Screen.height * 0.73f, Screen.width * 0.12f, Screen.height * 0.2f), "SELL\n" + sellprice)) {
			ca_GameCore.towersSold++;
			AchievementWindow.KilledCreeps [15]++;
			PlayerPrefs.SetInt("TowersSold", AchievementWindow.KilledCreeps [15]);
			// towers[0] is spawned in the tower's place before this object is destroyed.
			Instantiate (towers [0], transform.position, transform.rotation);
			ca_GameCore.gold += sellprice;
			ca_GameCore.buildmenu = false;
			ca_GameCore.cameramove = true;
			// Sell and close both restore the overview camera: height ca_GameCore.scaleInt, two
			// units back on z, tilted 63 degrees.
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
