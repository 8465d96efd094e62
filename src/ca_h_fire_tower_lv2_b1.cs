/*
 * Controls one tower that damages the nearest collider on physics layer 8 within range, with no
 * projectile. Each physics step it keeps or replaces its target and applies damage once the
 * cooldown timer reaches zero. It also points a child object at the target, switches particle
 * emission and loops a sound while it has a target. Tapping the tower's selectable object opens a
 * window on the left half of the screen that compares this tower's stats with the next level's and
 * offers upgrade, sell and close. Awake gives the base damage and cooldown to ca_tower_accesor,
 * Start calls its Cast(), and the code reads Damage back from it.
 */
using System;
using UnityEngine;

public class ca_h_fire_tower_lv2_b1 : MonoBehaviour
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

	public AudioClip[] ca_h_fire_tower_sounds;

	public GameObject target;

	/// <summary>
	/// Each slot has its own role: [0] is spawned in place when the tower is sold, [1] is the
	/// object a tap must hit to select the tower, and [2] holds the next-level tower whose stats
	/// are shown and which is cloned on upgrade.
	/// </summary>
	public GameObject[] towers;

	public GameObject Range_Circle;

	public ParticleEmitter[] fx;

	public range_circle rc;

	private ca_h_fire_tower_lv3_b1 ca_h_ft_lv3_b1;

	private h_tower_place htp;

	private h_tower_place_2 htp2;

	private ca_creep_params CP;

	private ca_tower_accesor cta;

	private void Awake()
	{
		this.windowRect = new Rect(0f, 0f, Screen.width / 2, Screen.height);
		this.rc = GetComponentInChildren<range_circle>();
		this.rc.renderer.enabled = false;
		this.cta = GetComponent<ca_tower_accesor>();
		// These values must be on cta before Start calls cta.Cast(). Attack and the window then
		// use cta.Damage, not the raw damage field.
		this.cta.tower_AttackCD = this.AttackCD;
		this.cta.towerDamage = this.damage;
		// Scales the circle's x and z to the range and sets y to 0. With range 5 the circle
		// becomes 5 by 5 units.
		this.Range_Circle.transform.localScale = new Vector3(this.range, 0f, this.range);
		this.ca_h_ft_lv3_b1 = this.towers[2].gameObject.GetComponent<ca_h_fire_tower_lv3_b1>();
		this.htp2 = GetComponentInChildren<h_tower_place_2>();
	}

	private void Start()
	{
		// The three bands are 480 or less, 481 to 600, and 601 to 800. Above 800 no branch
		// matches, so guiFontSize keeps its default of 0.
		if (Screen.height <= 480)
		{
			this.guiFontSize = 20;
		}
		if (Screen.height <= 600 && Screen.height >= 481)
		{
			this.guiFontSize = 24;
		}
		if (Screen.height <= 800 && Screen.height >= 601)
		{
			this.guiFontSize = 30;
		}
		this.cta.Cast();
		// htp is looked up here and not in Awake. FixedUpdate runs only after Start, so htp is set
		// before its first use.
		this.htp = GetComponentInChildren<h_tower_place>();
	}

	private void FixedUpdate()
	{
		// When a new target is needed, the timer is set to 0.3 so the first hit comes after a
		// short delay. Emission is switched off until a target is confirmed. The loop sound starts
		// only if a target is found, and it stops when none is.
		if (this.target == null || this.target.tag == "Dead")
		{
			this.AttackTimer = 0.3f;
			this.htp.particleSystem.enableEmission = false;
			this.target = this.GetClosestTarget(transform.position);
			if (!audio.isPlaying && this.target != null)
			{
				audio.clip = this.ca_h_fire_tower_sounds[0];
				audio.loop = true;
				audio.Play();
			}
			if (this.target == null)
			{
				audio.Stop();
			}
		}
		if (this.target != null)
		{
			this.CP = this.target.GetComponent<ca_creep_params>();
			// The check for exactly 0 works because the steps below clamp any negative value to 0.
			// With AttackCD 1 and a fixed step of 0.02, the timer counts down for about 50 steps
			// and drops just below zero. The next step sets it back to 0, and the step after that
			// attacks. The countdown happens only inside this block, so it stops while there is no
			// target.
			if (this.AttackTimer == 0f)
			{
				this.Attack();
				this.AttackTimer = this.AttackCD;
			}
			this.htp.particleSystem.enableEmission = true;
			// Aims htp2 at the centre of the target collider's bounds, not at its pivot.
			this.htp2.transform.LookAt(this.target.transform.collider.bounds.center);
			float distance = Vector3.Distance(this.target.transform.position, transform.position);
			// The target is picked by OverlapSphere with range, but it is dropped only when the
			// distance between centres goes beyond range + 0.3. With range 5, a target is lost
			// only past 5.3.
			if (distance > this.range + 0.3f)
			{
				this.target = null;
			}
			if (this.AttackTimer < 0f)
			{
				this.AttackTimer = 0f;
			}
			if (this.AttackTimer > 0f)
			{
				this.AttackTimer -= Time.deltaTime;
			}
		}
		if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended && !ca_GameCore.buildmenu && ca_GameCore.select_index == 0f)
		{
			Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
			if (Physics.Raycast(ray, out this.hit) && this.hit.collider.gameObject == this.towers[1])
			{
				ca_GameCore._camera.transform.position = new Vector3(transform.position.x, 13f, transform.position.z);
				ca_GameCore._camera.transform.rotation = Quaternion.Euler(90f, 0f, 0f);
				ca_GameCore.buildmenu = true;
				ca_GameCore.cameramove = false;
				this.isselected = true;
				this.rc.renderer.enabled = true;
			}
		}
	}

	private GameObject GetClosestTarget(Vector3 position)
	{
		// The layer mask 256 is 1 << 8, so only colliders on layer 8 are found.
		Collider[] colliders = Physics.OverlapSphere(position, this.range, 256);
		if (colliders.Length == 0)
		{
			return null;
		}
		float closestSqrDistance = float.PositiveInfinity;
		GameObject result = null;
		foreach (Collider collider in colliders)
		{
			Transform t = collider.transform;
			// The squared distance sorts in the same order as the real distance without a square
			// root. Because the test is strictly less-than, the first of two equally close
			// colliders wins.
			float sqrMagnitude = (t.position - position).sqrMagnitude;
			if (sqrMagnitude < closestSqrDistance)
			{
				closestSqrDistance = sqrMagnitude;
				result = collider.gameObject;
			}
		}
		return result;
	}

	private void Attack()
	{
		// Armor types 0 and 1 take cta.Damage reduced by armor_p. Types 2, 3 and 4 then scale that
		// by 2, 1.5 and 0.5. For example, with Damage 40 and armor_p 0.25 the base is 30, so type
		// 2 takes 60 and type 4 takes 15. Any other type leaves cdamage at its previous value.
		if (this.CP.armor_type == 0)
		{
			this.cdamage = Mathf.RoundToInt(this.cta.Damage - this.cta.Damage * this.CP.armor_p);
		}
		if (this.CP.armor_type == 1)
		{
			this.cdamage = Mathf.RoundToInt(this.cta.Damage - this.cta.Damage * this.CP.armor_p);
		}
		if (this.CP.armor_type == 2)
		{
			this.cdamage = Mathf.RoundToInt((this.cta.Damage - this.cta.Damage * this.CP.armor_p) * 2f);
		}
		if (this.CP.armor_type == 3)
		{
			this.cdamage = Mathf.RoundToInt((this.cta.Damage - this.cta.Damage * this.CP.armor_p) * 1.5f);
		}
		if (this.CP.armor_type == 4)
		{
			this.cdamage = Mathf.RoundToInt((this.cta.Damage - this.cta.Damage * this.CP.armor_p) * 0.5f);
		}
		this.CP.AdjustCurrentHealth(this.cdamage);
	}

	private void OnGUI()
	{
		GUI.skin = this.VGS64;
		GUI.skin.label.fontSize = this.guiFontSize;
		GUI.skin.button.fontSize = this.guiFontSize;
		if (this.isselected)
		{
			GUI.Window(0, this.windowRect, this.DoTowerWindow, string.Empty);
		}
	}

	private void DoTowerWindow(int windowID)
	{
		GUILayout.BeginVertical();
		// Each stat shows the base value, then the value through cta in brackets, then the next
		// level's value after the arrow.
		GUILayout.Label(this.tname + "\n\nAttack Type: " + this.attack_type_str + "\nDamage: " + this.damage + "(" + this.cta.Damage + ")--->" + this.ca_h_ft_lv3_b1.damage + "\nReload Time: " + this.AttackCD + "(" + this.AttackCD + ")--->" + this.ca_h_ft_lv3_b1.AttackCD + "\nRange: " + this.range + "--->" + this.ca_h_ft_lv3_b1.range + "\nAoE: " + this.AoE + "\n" + this.tdesc);
		// The gold check runs only after the click is registered, so a click without enough gold
		// does nothing.
		if (GUI.Button(new Rect(Screen.width * 0.04f, Screen.height * 0.73f, Screen.width * 0.12f, Screen.height * 0.2f), "UPGRADE\n" + this.price + "G") && ca_GameCore.gold >= this.price)
		{
			AchievementWindow.KilledCreeps[16]++;
			PlayerPrefs.SetInt("TowersUpgraded", AchievementWindow.KilledCreeps[16]);
			ca_GameCore.gold -= this.price;
			// Instantiate on a component clones its whole GameObject. The clone is marked selected
			// with its range circle visible, so the window stays open on the new tower before this
			// one is destroyed.
			ca_h_fire_tower_lv3_b1 upgraded = (ca_h_fire_tower_lv3_b1)Instantiate(this.ca_h_ft_lv3_b1, transform.position, transform.rotation);
			upgraded.isselected = true;
			upgraded.audio.PlayOneShot(this.ca_h_fire_tower_sounds[1]);
			upgraded.rc.renderer.enabled = true;
			Instantiate(this.fx[0], transform.position, transform.rotation);
			Destroy(gameObject);
		}
		if (GUI.Button(new Rect(Screen.width * 0.18f, Screen.height * 0.73f, Screen.width * 0.12f, Screen.height * 0.2f), "SELL\n" + this.sellprice))
		{
			ca_GameCore.towersSold++;
			AchievementWindow.KilledCreeps[15]++;
			PlayerPrefs.SetInt("TowersSold", AchievementWindow.KilledCreeps[15]);
			// Puts towers[0] in this tower's place, refunds sellprice and returns the camera to
			// its normal view.
			Instantiate(this.towers[0], transform.position, transform.rotation);
			ca_GameCore.gold += this.sellprice;
			ca_GameCore.buildmenu = false;
			ca_GameCore.cameramove = true;
			ca_GameCore._camera.transform.position = new Vector3(transform.position.x, ca_GameCore.scaleInt, transform.position.z - 2f);
			ca_GameCore._camera.transform.rotation = Quaternion.Euler(63f, 0f, 0f);
			this.isselected = false;
			Destroy(gameObject);
		}
		if (GUI.Button(new Rect(Screen.width * 0.32f, Screen.height * 0.73f, Screen.width * 0.12f, Screen.height * 0.2f), "CLOSE"))
		{
			// Returns the camera to height scaleInt, 2 units back on z and tilted 63°, which
			// undoes the straight-down view set on selection.
			ca_GameCore.buildmenu = false;
			ca_GameCore.cameramove = true;
			this.isselected = false;
			this.rc.renderer.enabled = false;
			ca_GameCore._camera.transform.position = new Vector3(transform.position.x, ca_GameCore.scaleInt, transform.position.z - 2f);
			ca_GameCore._camera.transform.rotation = Quaternion.Euler(63f, 0f, 0f);
		}
		GUILayout.EndVertical();
	}
}
