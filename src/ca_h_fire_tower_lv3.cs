/*
 * Controls one tower that fires projectiles of type ca_h_fire_p at the nearest collider on physics
 * layer 8 within range. The projectile receives the attack type, the target and the damage. Each
 * physics step the tower keeps or replaces its target and fires once the cooldown timer reaches
 * zero. Tapping the tower's selectable object opens a window that compares its stats with the lv4
 * tower and offers upgrade, sell and close. Awake gives the base damage and cooldown to
 * ca_tower_accesor, Start calls its Cast(), and firing reads Damage and AttackCD back from it.
 */
using System;
using UnityEngine;

public class ca_h_fire_tower_lv3 : MonoBehaviour
{
	private int guiFontSize;

	public GUISkin VGS64;

	public ca_h_fire_p ca_h_fire_p_go;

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

	public range_circle rc;

	/// <summary>
	/// Taken from towers[2] in Awake. Its damage, AttackCD and range appear in the window, and it
	/// is the template cloned on upgrade.
	/// </summary>
	private ca_h_fire_tower_lv4 ca_h_ft_lv4;

	private ca_tower_accesor cta;

	private void Awake()
	{
		this.windowRect = new Rect(0f, 0f, Screen.width / 2, Screen.height);
		this.rc = GetComponentInChildren<range_circle>();
		this.rc.renderer.enabled = false;
		this.cta = GetComponent<ca_tower_accesor>();
		this.cta.tower_AttackCD = this.AttackCD;
		this.cta.towerDamage = this.damage;
		// Scales the circle's x and z to the range. A range of 6 makes the circle 6 by 6 units.
		this.Range_Circle.transform.localScale = new Vector3(this.range, 0f, this.range);
		this.ca_h_ft_lv4 = this.towers[2].gameObject.GetComponent<ca_h_fire_tower_lv4>();
	}

	private void Start()
	{
		// The bands are 480 or less, 481 to 600, and 601 to 800. Taller screens keep the default
		// of 0.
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
		// Sets the spawn point 2 units up at the tower's x and z. It is used for projectiles and
		// the upgrade effect.
		this.AttackPoint = new Vector3(transform.position.x, 2f, transform.position.z);
	}

	private void FixedUpdate()
	{
		if (this.target == null || this.target.tag == "Dead")
		{
			this.target = this.GetClosestTarget(transform.position);
		}
		if (this.target != null)
		{
			// Exact equality with 0 works because the clamp below sets negative values to 0. A
			// timer that goes below zero is set to 0 on the next step, and the attack happens on
			// the step after.
			if (this.AttackTimer == 0f)
			{
				this.Attack();
				this.AttackTimer = this.cta.AttackCD;
			}
			float distance = Vector3.Distance(this.target.transform.position, transform.position);
			// The distance is measured between centres and compared with range + 0.3. With range
			// 6, a target is dropped only past 6.3.
			if (distance > this.range + 0.3f)
			{
				this.target = null;
			}
			if (this.AttackTimer < 0f)
			{
				this.AttackTimer = 0f;
			}
		}
		// Because the countdown runs outside the target block, the cooldown keeps running while
		// the tower is idle.
		if (this.AttackTimer > 0f)
		{
			this.AttackTimer -= Time.deltaTime;
		}
		if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended && !ca_GameCore.buildmenu && ca_GameCore.select_index == 0f)
		{
			Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
			// Only a tap that lands exactly on towers[1] selects the tower. The camera then moves
			// to height 13 above it and looks straight down, and free camera movement is locked.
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
		// The layer mask 256 is 1 << 8, so only colliders on layer 8 count. If nothing is found
		// the method returns null, and the tower stays idle until the next physics step.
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
		audio.PlayOneShot(this.ca_h_fire_tower_sounds[0]);
		// attack_type is passed to the projectile along with cta.Damage, so the projectile carries
		// the attack's type and amount. The tower does not change the creep itself.
		ca_h_fire_p projectile = (ca_h_fire_p)Instantiate(this.ca_h_fire_p_go, this.AttackPoint, transform.rotation);
		projectile.attacktype = this.attack_type;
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
		// Shows the base stats, cta's values in brackets and the lv4 values after the arrow.
		GUILayout.Label(this.tname + "\n\nAttack Type: " + this.attack_type_str + "\nDamage: " + this.damage + "(" + this.cta.Damage + ")-->" + this.ca_h_ft_lv4.damage + "\nReload Time: " + this.AttackCD + "(" + this.cta.AttackCD + ")-->" + this.ca_h_ft_lv4.AttackCD + "\nRange: " + this.range + "-->" + this.ca_h_ft_lv4.range + "\nAoE: " + this.AoE + "\n" + this.tdesc);
		// When gold is short, the click has no effect. A successful upgrade takes price gold,
		// counts the upgrade and saves the count, then clones the lv4 tower as selected. The
		// window therefore stays open on the new tower before this one is destroyed.
		if (GUI.Button(new Rect(Screen.width * 0.04f, Screen.height * 0.73f, Screen.width * 0.12f, Screen.height * 0.2f), "UPGRADE\n" + this.price + "G") && ca_GameCore.gold >= this.price)
		{
			AchievementWindow.KilledCreeps[16]++;
			PlayerPrefs.SetInt("TowersUpgraded", AchievementWindow.KilledCreeps[16]);
			ca_GameCore.gold -= this.price;
			ca_h_fire_tower_lv4 upgraded = (ca_h_fire_tower_lv4)Instantiate(this.ca_h_ft_lv4, transform.position, transform.rotation);
			upgraded.isselected = true;
			upgraded.audio.PlayOneShot(this.ca_h_fire_tower_sounds[1]);
			upgraded.rc.renderer.enabled = true;
			Instantiate(this.fx[0], this.AttackPoint, transform.rotation);
			Destroy(gameObject);
		}
		if (GUI.Button(new Rect(Screen.width * 0.18f, Screen.height * 0.73f, Screen.width * 0.12f, Screen.height * 0.2f), "SELL\n" + this.sellprice))
		{
			ca_GameCore.towersSold++;
			AchievementWindow.KilledCreeps[15]++;
			PlayerPrefs.SetInt("TowersSold", AchievementWindow.KilledCreeps[15]);
			// towers[0] takes this tower's place and sellprice is added to gold. The camera then
			// returns to its normal view.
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
			// Closing undoes the selection view: camera movement is restored, the range circle is
			// hidden, and the camera goes back to height scaleInt, 2 units back on z, tilted 63°.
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
