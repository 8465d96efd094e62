/*
 * Runs a level-three tower variant that damages its target directly on every reload instead of
 * firing projectiles. A looping sound and a particle stream from a child h_tower_place run while a
 * target is held. FixedUpdate picks the nearest enemy, aims the child h_tower_place_2 at it and
 * counts the reload down. Attack scales ca_tower_accesor.Damage by the target's armor and applies
 * it through ca_creep_params. Awake hands base damage and cooldown to the accessor before Start
 * calls Cast. Tapping towers[1] opens the upgrade, sell and close panel, which changes gold,
 * camera and menu state in ca_GameCore.
 */
using UnityEngine;

public class ca_h_water_tower_lv3_b1 : MonoBehaviour
{
	private int guiFontSize;
	public GUISkin VGS64;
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
	public int cdamage;
	public bool isselected;
	private Rect windowRect;
	private RaycastHit hit;
	public AudioClip[] ca_h_water_tower_sounds;
	public GameObject target;
	public GameObject[] towers;
	public GameObject Range_Circle;
	public ParticleEmitter[] fx;
	public range_circle rc;
	private ca_h_water_tower_lv4_b1 ca_h_wt_lv4_b1;
	/// <summary>
	/// Both child components are looked up once, htp in Start and htp2 in Awake; FixedUpdate needs
	/// both and only runs after Start.
	/// </summary>
	private h_tower_place htp;
	private h_tower_place_2 htp2;
	/// <summary>
	/// Fetched again from the target on every step it is held, so Attack always reads the current
	/// target's armor.
	/// </summary>
	private ca_creep_params CP;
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
		// towers[2] is the next-level prefab, used for the values after each arrow in the panel
		// and instantiated on upgrade.
		ca_h_wt_lv4_b1 = towers [2].gameObject.GetComponent<ca_h_water_tower_lv4_b1> ();
		htp2 = GetComponentInChildren<h_tower_place_2> ();
	}

	private void Start ()
	{
		// Same height bands as the other towers: up to 480 gives 20, 481 to 600 gives 24, 601 to
		// 800 gives 30, and above 800 stays 0.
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
		htp = GetComponentInChildren<h_tower_place> ();

	}

	private void FixedUpdate ()
	{
		if (target == null || target.tag == "Dead") {
			// While no live target is held, the timer is reset to 0.2 on every step and the stream
			// is switched off, so the first hit on a new target lands about 0.2 seconds after it
			// is acquired.
			AttackTimer = 0.2f;
			htp.particleSystem.enableEmission = false;
			target = GetClosestTarget (transform.position);
			// The loop starts only when a target was found and nothing is already playing; finding
			// no target stops the sound.
			if (!audio.isPlaying && target != null) {
				audio.clip = ca_h_water_tower_sounds [0];
				audio.loop = true;
				audio.Play ();
			}
			if(target == null)
			{
				audio.Stop();
			}
		}
		if (target != null) {
			CP = target.GetComponent<ca_creep_params> ();
			if (AttackTimer == 0f) {
				Attack ();
				// Unlike the projectile towers, the reload here uses the raw AttackCD field, not
				// the accessor's value.
				AttackTimer = AttackCD;
			}
			// Emission is turned on again on every step a target is held, which undoes the
			// switch-off above when a new target is found in the same step.
			htp.particleSystem.enableEmission = true;
			// The aim point is the minimum corner of the target collider's world bounds.
			htp2.transform.LookAt (target.transform.collider.bounds.min);
			float distance = Vector3.Distance (target.transform.position, transform.position);
			// A released target is handled on the next step, where the null check resets the
			// timer, stops the stream and searches again.
			if (distance > range + 0.3f) {
				target = null;
			}
			if (AttackTimer < 0f) {
				AttackTimer = 0f;
			}
			// Here the countdown only runs while a target is held, and the clamp comes first: a
			// small positive timer drops below zero, is clamped to 0 on the next step, and fires
			// on the step after.
			if (AttackTimer > 0f) {
				AttackTimer -= Time.deltaTime;
			}
		}
		if (Input.touchCount > 0) {
			if (Input.GetTouch (0).phase == TouchPhase.Ended && !ca_GameCore.buildmenu && ca_GameCore.select_index == 0) {
				Ray ray = Camera.main.ScreenPointToRay (Input.GetTouch (0).position);
				if (Physics.Raycast (ray, out hit)) {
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
		// The mask 256 limits the overlap to layer 8; on ties, the first collider found wins.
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
		// Damage after armor is Damage minus Damage times armor_p, scaled by armor type (0 and 4
		// by 1, 1 by 2, 2 by 1.5, 3 by 0.5) and rounded with Mathf.RoundToInt, which rounds halves
		// to even. Example: Damage 40, armor_p 0.25, type 2 gives (40 - 10) * 1.5 = 45, and Damage
		// 25, armor_p 0, type 3 gives 12.5, which rounds to 12. Any other type leaves cdamage at
		// its previous value.
		if (CP.armor_type == 0) {
			cdamage = Mathf.RoundToInt (cta.Damage - cta.Damage * CP.armor_p);
		}
		if (CP.armor_type == 1) {
			cdamage = Mathf.RoundToInt ((cta.Damage - cta.Damage * CP.armor_p) * 2);
		}
		if (CP.armor_type == 2) {
			cdamage = Mathf.RoundToInt ((cta.Damage - cta.Damage * CP.armor_p) * 1.5f);
		}
		if (CP.armor_type == 3) {
			cdamage = Mathf.RoundToInt ((cta.Damage - cta.Damage * CP.armor_p) * 0.5f);
		}
		if (CP.armor_type == 4) {
			cdamage = Mathf.RoundToInt (cta.Damage - cta.Damage * CP.armor_p);
		}
		CP.AdjustCurrentHealth (cdamage);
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
		// Reload time shows AttackCD twice because this tower never reads the accessor's cooldown,
		// while damage still shows the accessor's value.
		GUILayout.Label (tname + "\n\nAttack Type: " + attack_type_str + "\nDamage: " + damage + "(" + cta.Damage + ")--->" + ca_h_wt_lv4_b1.damage + "\nReload Time: " + AttackCD + "(" + AttackCD + ")--->"  +ca_h_wt_lv4_b1.AttackCD  + "\nRange: " + range + "--->" + ca_h_wt_lv4_b1.range + "\nAoE: " + AoE + "\n" + tdesc);
		// The button is drawn regardless of gold; a click with too little gold does nothing.
		if (GUI.Button (new Rect (Screen.width * 0.04f, Screen.height * 0.73f, Screen.width * 0.12f, Screen.height * 0.2f), "UPGRADE\n" + price + "G") && ca_GameCore.gold >= price) {
			AchievementWindow.KilledCreeps [16]++;
			PlayerPrefs.SetInt("TowersUpgraded", AchievementWindow.KilledCreeps [16]);
			ca_GameCore.gold -= price;
			// The lv4_b1 copy starts selected with its range circle shown, so the panel and build
			// menu stay open across the swap; fx[0] spawns at the tower's base position.
			ca_h_water_tower_lv4_b1 upgraded = (ca_h_water_tower_lv4_b1)Instantiate (ca_h_wt_lv4_b1, transform.position, transform.rotation);
			upgraded.isselected = true;
			upgraded.audio.PlayOneShot (ca_h_water_tower_sounds [1]);
			upgraded.rc.renderer.enabled = true;
			Instantiate (fx [0], transform.position, transform.rotation);
			Destroy (gameObject);
		}
		if (GUI.Button (new Rect (Screen.width * 0.18f, Screen.height * 0.73f, Screen.width * 0.12f, Screen.height * 0.2f), "SELL\n" + sellprice)) {
			ca_GameCore.towersSold++;
			AchievementWindow.KilledCreeps [15]++;
			PlayerPrefs.SetInt("TowersSold", AchievementWindow.KilledCreeps [15]);
			Instantiate (towers [0], transform.position, transform.rotation);
			ca_GameCore.gold += sellprice;
			ca_GameCore.buildmenu = false;
			ca_GameCore.cameramove = true;
			// Sell and close restore the overview camera at height ca_GameCore.scaleInt, two units
			// back on z, tilted 63 degrees.
			ca_GameCore._camera.transform.position = new Vector3 (transform.position.x, ca_GameCore.scaleInt, transform.position.z - 2f);
			ca_GameCore._camera.transform.rotation = Quaternion.Euler (63f, 0f, 0f);
			isselected = false;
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
