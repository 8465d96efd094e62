/*
 * Controls one tower that fires projectiles of type ca_h_fire_p_b2 at the nearest collider on
 * physics layer 8 within range. The projectile receives the damage, the boom_range and the target.
 * Each physics step the tower keeps or replaces its target and fires once the cooldown timer
 * reaches zero. Tapping the tower's selectable object opens a window that compares its stats with
 * the lv3 version and offers upgrade, sell and close. Awake gives the base damage and cooldown to
 * ca_tower_accesor, Start calls its Cast(), and both firing and the window read Damage and
 * AttackCD back from it.
 */
using System;
using UnityEngine;

public class ca_h_fire_tower_lv2_b2 : MonoBehaviour
{
	private int guiFontSize;

	public GUISkin VGS64;

	public ca_h_fire_p_b2 ca_h_fire_p_go;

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

	public AudioClip[] ca_h_fire_tower_sounds;

	public GameObject target;

	public GameObject[] towers;

	public GameObject Range_Circle;

	public ParticleEmitter[] fx;

	/// <summary>
	/// Passed to each projectile when it is spawned. The tower itself does not use it.
	/// </summary>
	public int boom_range;

	public range_circle rc;

	private ca_h_fire_tower_lv3_b2 ca_h_ft_lv3_b2;

	private ca_tower_accesor cta;

	private void Awake()
	{
		this.windowRect = new Rect(0f, 0f, Screen.width / 2, Screen.height);
		this.rc = GetComponentInChildren<range_circle>();
		this.rc.renderer.enabled = false;
		this.cta = GetComponent<ca_tower_accesor>();
		this.cta.tower_AttackCD = this.AttackCD;
		this.cta.towerDamage = this.damage;
		this.Range_Circle.transform.localScale = new Vector3(this.range, 0f, this.range);
		// towers[2] provides the next-level stats shown in the window and the template cloned on
		// upgrade. towers[0] is spawned on sell, and towers[1] is the object a tap must hit.
		this.ca_h_ft_lv3_b2 = this.towers[2].gameObject.GetComponent<ca_h_fire_tower_lv3_b2>();
	}

	private void Start()
	{
		// Screens taller than 800 match no band, so guiFontSize stays at its default of 0.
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
		// Sets the spawn point 2.7 units up, above the tower's ground position. Projectiles and
		// the upgrade effect both start here.
		this.AttackPoint = new Vector3(transform.position.x, 2.7f, transform.position.z);
	}

	private void FixedUpdate()
	{
		// A new target is looked up only when the old one is missing or tagged "Dead". Unlike the
		// b1 tower, the timer is not reset here.
		if (this.target == null || this.target.tag == "Dead")
		{
			this.target = this.GetClosestTarget(transform.position);
		}
		if (this.target != null)
		{
			// The cooldown is read from cta.AttackCD, the value after Cast, not from the raw
			// AttackCD field.
			if (this.AttackTimer == 0f)
			{
				this.Attack();
				this.AttackTimer = this.cta.AttackCD;
			}
			float distance = Vector3.Distance(this.target.transform.position, transform.position);
			// Dropping the target only past range + 0.3 keeps one near the edge from being swapped
			// every step. With range 4, a target is lost only past 4.3.
			if (distance > this.range + 0.3f)
			{
				this.target = null;
			}
			if (this.AttackTimer < 0f)
			{
				this.AttackTimer = 0f;
			}
		}
		// The countdown runs even without a target. If the timer has already reached zero, a newly
		// found target is fired on in the step that finds it. A value that falls below zero waits
		// until a target exists and is then clamped to 0.
		if (this.AttackTimer > 0f)
		{
			this.AttackTimer -= Time.deltaTime;
		}
		if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended && !ca_GameCore.buildmenu && ca_GameCore.select_index == 0f)
		{
			Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
			// Selection needs a finished single touch while no build menu is open and select_index
			// is 0. The raycast must hit towers[1] exactly.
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
		// The layer mask 256 is 1 << 8, so only colliders on layer 8 are found. Ties go to the
		// earlier collider.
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
		// Plays the shot sound and spawns a projectile at AttackPoint. The projectile gets the
		// target, cta.Damage, boom_range and this tower as its owner. The tower applies no damage
		// itself.
		audio.PlayOneShot(this.ca_h_fire_tower_sounds[0]);
		ca_h_fire_p_b2 projectile = (ca_h_fire_p_b2)Instantiate(this.ca_h_fire_p_go, this.AttackPoint, transform.rotation);
		projectile.boom_range = this.boom_range;
		projectile.target = this.target;
		projectile.damage = this.cta.Damage;
		projectile.owner = gameObject;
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
		// Shows each stat as the base value, then the value through cta in brackets, then the lv3
		// value. AoE is also compared.
		GUILayout.Label(this.tname + "\n\nAttack Type: " + this.attack_type_str + "\nDamage: " + this.damage + "(" + this.cta.Damage + ")-->" + this.ca_h_ft_lv3_b2.damage + "\nReload Time: " + this.AttackCD + "(" + this.cta.AttackCD + ")-->" + this.ca_h_ft_lv3_b2.AttackCD + "\nRange: " + this.range + "-->" + this.ca_h_ft_lv3_b2.range + "\nAoE: " + this.AoE + "-->" + this.ca_h_ft_lv3_b2.AoE + "\n" + this.tdesc);
		// The gold check runs after the click. Upgrading takes price gold, counts the upgrade in
		// KilledCreeps[16] and saves that count. It then clones the lv3 tower as selected, so the
		// window stays open on it, and destroys this tower.
		if (GUI.Button(new Rect(Screen.width * 0.04f, Screen.height * 0.73f, Screen.width * 0.12f, Screen.height * 0.2f), "UPGRADE\n" + this.price + "G") && ca_GameCore.gold >= this.price)
		{
			AchievementWindow.KilledCreeps[16]++;
			PlayerPrefs.SetInt("TowersUpgraded", AchievementWindow.KilledCreeps[16]);
			ca_GameCore.gold -= this.price;
			ca_h_fire_tower_lv3_b2 upgraded = (ca_h_fire_tower_lv3_b2)Instantiate(this.ca_h_ft_lv3_b2, transform.position, transform.rotation);
			upgraded.isselected = true;
			upgraded.audio.PlayOneShot(this.ca_h_fire_tower_sounds[1]);
			upgraded.rc.renderer.enabled = true;
			Instantiate(this.fx[0], this.AttackPoint, transform.rotation);
			Destroy(gameObject);
		}
		if (GUI.Button(new Rect(Screen.width * 0.18f, Screen.height * 0.73f, Screen.width * 0.12f, Screen.height * 0.2f), "SELL\n" + this.sellprice + "G"))
		{
			ca_GameCore.towersSold++;
			AchievementWindow.KilledCreeps[15]++;
			PlayerPrefs.SetInt("TowersSold", AchievementWindow.KilledCreeps[15]);
			// Puts towers[0] in place, refunds sellprice, counts the sale in KilledCreeps[15] and
			// saves it. It then restores free camera movement and destroys this tower.
			Instantiate(this.towers[0], transform.position, transform.rotation);
			ca_GameCore.gold += this.sellprice;
			ca_GameCore.buildmenu = false;
			ca_GameCore.cameramove = true;
			ca_GameCore._camera.transform.position = new Vector3(transform.position.x, ca_GameCore.scaleInt, transform.position.z - 2f);
			ca_GameCore._camera.transform.rotation = Quaternion.Euler(63f, 0f, 0f);
			Destroy(gameObject);
		}
		if (GUI.Button(new Rect(Screen.width * 0.32f, Screen.height * 0.73f, Screen.width * 0.12f, Screen.height * 0.2f), "CLOSE"))
		{
			// Restores camera movement and the 63° view at height scaleInt. It also hides the
			// range circle and closes the window.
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
