/*
 * Runs one tower that damages the nearest creep directly. FixedUpdate keeps a target or finds a
 * new one through GetClosestTarget, counts down AttackTimer and calls Attack, which scales
 * cta.Damage by the creep's armor and applies it through its ca_creep_params. A touch on towers[1]
 * opens a menu, drawn by OnGUI and DoTowerWindow, to upgrade into the towers[2] prefab, sell, or
 * close. Awake copies AttackCD and damage into cta before Start calls Cast. Selection is shared
 * with other scripts through the static ca_GameCore flags and camera.
 */
using System;
using UnityEngine;

public class ca_h_earth_tower_lv3_b1 : MonoBehaviour
{
	private int guiFontSize;

	public GUISkin VGS64;

	public Texture2D[] towericons;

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

	public AudioClip[] ca_h_earth_tower_sounds;

	public GameObject target;

	public GameObject[] towers;

	public GameObject Range_Circle;

	public ParticleEmitter[] fx;

	public range_circle rc;

	private ca_h_earth_tower_lv4_b1 ca_h_et_lv4_b1;

	private h_tower_place htp;

	private h_tower_place_2 htp2;

	private ca_creep_params CP;

	private ca_tower_accesor cta;

	private void Awake()
	{
		windowRect = new Rect(0f, 0f, Screen.width / 2, Screen.height);
		rc = GetComponentInChildren<range_circle>();
		rc.renderer.enabled = false;
		cta = GetComponent<ca_tower_accesor>();
		cta.tower_AttackCD = AttackCD;
		cta.towerDamage = damage;
		Range_Circle.transform.localScale = new Vector3(range, 0f, range);
		// towers[2] must carry a ca_h_earth_tower_lv4_b1; its fields feed the upgrade preview, and
		// it is the prefab cloned on upgrade.
		ca_h_et_lv4_b1 = towers[2].gameObject.GetComponent<ca_h_earth_tower_lv4_b1>();
		htp2 = GetComponentInChildren<h_tower_place_2>();
	}

	private void Start()
	{
		// Heights up to 480 give 20, 481–600 give 24 and 601–800 give 30; taller screens match no
		// branch and keep the default of 0.
		if (Screen.height <= 480)
		{
			guiFontSize = 20;
		}
		if (Screen.height <= 600 && Screen.height >= 481)
		{
			guiFontSize = 24;
		}
		if (Screen.height <= 800 && Screen.height >= 601)
		{
			guiFontSize = 30;
		}
		cta.Cast();
		htp = GetComponentInChildren<h_tower_place>();
	}

	private void FixedUpdate()
	{
		if (target == null || target.tag == "Dead")
		{
			// Each retarget restarts the timer at 0.2, so a new target is first hit only after
			// that short delay.
			AttackTimer = 0.2f;
			htp.particleSystem.enableEmission = false;
			target = GetClosestTarget(transform.position);
			if (!audio.isPlaying && target != null)
			{
				audio.clip = ca_h_earth_tower_sounds[0];
				audio.loop = true;
				audio.Play();
			}
			if (target == null)
			{
				audio.Stop();
			}
		}
		if (target != null)
		{
			CP = target.GetComponent<ca_creep_params>();
			// Attacks fire only on an exact zero. With AttackCD 1 and a 0.02 step, the decrements
			// leave the timer slightly below zero, the next tick clamps it to 0, and the tick
			// after that attacks.
			if (AttackTimer == 0f)
			{
				Attack();
				AttackTimer = AttackCD;
			}
			htp.particleSystem.enableEmission = true;
			htp2.transform.LookAt(target.transform.collider.bounds.center);
			float distance = Vector3.Distance(target.transform.position, transform.position);
			// Targets are picked within range but kept until range + 0.3, so a creep on the edge
			// is not dropped and re-picked every tick.
			if (distance > range + 0.3f)
			{
				target = null;
			}
			if (AttackTimer < 0f)
			{
				AttackTimer = 0f;
			}
			// The countdown runs only while there is a target.
			if (AttackTimer > 0f)
			{
				AttackTimer -= Time.deltaTime;
			}
		}
		// The camera then looks straight down from height 13 above the tower, and buildmenu blocks
		// other selections.
		if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended && !ca_GameCore.buildmenu && ca_GameCore.select_index == 0f)
		{
			Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
			if (Physics.Raycast(ray, out hit) && hit.collider.gameObject == towers[1])
			{
				ca_GameCore._camera.transform.position = new Vector3(transform.position.x, 13f, transform.position.z);
				ca_GameCore._camera.transform.rotation = Quaternion.Euler(90f, 0f, 0f);
				ca_GameCore.buildmenu = true;
				ca_GameCore.cameramove = false;
				isselected = true;
				rc.renderer.enabled = true;
			}
		}
	}

	private GameObject GetClosestTarget(Vector3 position)
	{
		// Only colliders in layer mask 256 within range count. Squared distances avoid a square
		// root, and the strict comparison keeps the first of equal candidates.
		Collider[] hitColliders = Physics.OverlapSphere(position, range, 256);
		if (hitColliders.Length == 0)
		{
			return null;
		}
		float minSqrDistance = float.PositiveInfinity;
		GameObject result = null;
		foreach (Collider hitCollider in hitColliders)
		{
			Transform t = hitCollider.transform;
			float sqrMagnitude = (t.position - position).sqrMagnitude;
			if (sqrMagnitude < minSqrDistance)
			{
				minSqrDistance = sqrMagnitude;
				result = hitCollider.gameObject;
			}
		}
		return result;
	}

	private void Attack()
	{
		// Damage is cut by the armor_p fraction, then scaled by type: 0 and 2 keep it, 1 halves
		// it, 3 doubles it, and 4 multiplies it by 1.5. Damage 40 with armor_p 0.25 gives a base
		// of 30, so type 1 takes 15, type 3 takes 60 and type 4 takes 45. Any other type leaves
		// cdamage from the previous attack.
		if (CP.armor_type == 0)
		{
			cdamage = Mathf.RoundToInt(cta.Damage - cta.Damage * CP.armor_p);
		}
		if (CP.armor_type == 1)
		{
			cdamage = Mathf.RoundToInt((cta.Damage - cta.Damage * CP.armor_p) * 0.5f);
		}
		if (CP.armor_type == 2)
		{
			cdamage = Mathf.RoundToInt(cta.Damage - cta.Damage * CP.armor_p);
		}
		if (CP.armor_type == 3)
		{
			cdamage = Mathf.RoundToInt((cta.Damage - cta.Damage * CP.armor_p) * 2f);
		}
		if (CP.armor_type == 4)
		{
			cdamage = Mathf.RoundToInt((cta.Damage - cta.Damage * CP.armor_p) * 1.5f);
		}
		CP.AdjustCurrentHealth(cdamage);
	}

	private void OnGUI()
	{
		GUI.skin = VGS64;
		GUI.skin.label.fontSize = guiFontSize;
		GUI.skin.button.fontSize = guiFontSize;
		if (isselected)
		{
			GUI.Window(0, windowRect, DoTowerWindow, string.Empty);
		}
	}

	private void DoTowerWindow(int windowID)
	{
		GUILayout.BeginVertical();
		// Damage shows this level's value, the live cta.Damage in brackets, and the next level's
		// value after the arrow.
		GUILayout.Label(tname + "\n\nAttack Type: " + attack_type_str + "\nDamage: " + damage + "(" + cta.Damage + ")--->" + ca_h_et_lv4_b1.damage + "\nReload Time: " + AttackCD + "(" + AttackCD + ")--->" + ca_h_et_lv4_b1.AttackCD + "\nRange: " + range + "--->" + ca_h_et_lv4_b1.range + "\nAoE: " + AoE + "\n" + tdesc);
		// The click is tested before the gold check. The clone starts selected with its circle
		// shown and buildmenu stays true, so the menu carries over to the upgraded tower.
		if (GUI.Button(new Rect(Screen.width * 0.04f, Screen.height * 0.73f, Screen.width * 0.12f, Screen.height * 0.2f), "UPGRADE\n" + price + "G") && ca_GameCore.gold >= price)
		{
			AchievementWindow.KilledCreeps[16]++;
			PlayerPrefs.SetInt("TowersUpgraded", AchievementWindow.KilledCreeps[16]);
			ca_GameCore.gold -= price;
			ca_h_earth_tower_lv4_b1 upgraded = (ca_h_earth_tower_lv4_b1)Instantiate(ca_h_et_lv4_b1, transform.position, transform.rotation);
			upgraded.isselected = true;
			upgraded.audio.PlayOneShot(ca_h_earth_tower_sounds[1]);
			upgraded.rc.renderer.enabled = true;
			Instantiate(fx[0], transform.position, transform.rotation);
			Destroy(gameObject);
		}
		if (GUI.Button(new Rect(Screen.width * 0.18f, Screen.height * 0.73f, Screen.width * 0.12f, Screen.height * 0.2f), "SELL\n" + sellprice))
		{
			ca_GameCore.towersSold++;
			AchievementWindow.KilledCreeps[15]++;
			PlayerPrefs.SetInt("TowersSold", AchievementWindow.KilledCreeps[15]);
			// towers[0] takes this tower's place, and the camera returns to the 63-degree view at
			// scaleInt height.
			Instantiate(towers[0], transform.position, transform.rotation);
			ca_GameCore.gold += sellprice;
			ca_GameCore.buildmenu = false;
			ca_GameCore.cameramove = true;
			ca_GameCore._camera.transform.position = new Vector3(transform.position.x, ca_GameCore.scaleInt, transform.position.z - 2f);
			ca_GameCore._camera.transform.rotation = Quaternion.Euler(63f, 0f, 0f);
			isselected = false;
			Destroy(gameObject);
		}
		if (GUI.Button(new Rect(Screen.width * 0.32f, Screen.height * 0.73f, Screen.width * 0.12f, Screen.height * 0.2f), "Close"))
		{
			ca_GameCore.buildmenu = false;
			ca_GameCore.cameramove = true;
			isselected = false;
			rc.renderer.enabled = false;
			ca_GameCore._camera.transform.position = new Vector3(transform.position.x, ca_GameCore.scaleInt, transform.position.z - 2f);
			ca_GameCore._camera.transform.rotation = Quaternion.Euler(63f, 0f, 0f);
		}
		GUILayout.EndVertical();
	}
}
