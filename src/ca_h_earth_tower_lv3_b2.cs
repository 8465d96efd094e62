/*
 * Runs a tower that attacks by firing shells. FixedUpdate keeps the nearest creep as its target,
 * and whenever AttackTimer reaches zero, Attack spawns a ca_h_earth_p_b2 at AttackPoint and gives
 * it the target, damage, boom_range and owner. Start places AttackPoint above the tower at height
 * 2.7. Start runs after Awake, so cta already holds AttackCD and damage when Cast is called.
 * Touching towers[1] opens a menu to upgrade into the towers[2] prefab's ca_h_earth_tower_lv4_b2,
 * sell, or close.
 */
using System;
using UnityEngine;

public class ca_h_earth_tower_lv3_b2 : MonoBehaviour
{
	private int guiFontSize;

	public GUISkin VGS64;

	public ca_h_earth_p_b2 ca_h_earth_p_go;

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

	public AudioClip[] ca_h_earth_tower_sounds;

	public GameObject target;

	public GameObject[] towers;

	public GameObject Range_Circle;

	public ParticleEmitter[] fx;

	public int boom_range;

	public range_circle rc;

	private ca_h_earth_tower_lv4_b2 ca_h_et_lv4_b2;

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
		ca_h_et_lv4_b2 = towers[2].gameObject.GetComponent<ca_h_earth_tower_lv4_b2>();
	}

	private void Start()
	{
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
		AttackPoint = new Vector3(transform.position.x, 2.7f, transform.position.z);
	}

	private void FixedUpdate()
	{
		// Retargeting leaves the timer alone, so a new target is shot at once if the cooldown has
		// already run out.
		if (target == null || target.tag == "Dead")
		{
			target = GetClosestTarget(transform.position);
		}
		if (target != null)
		{
			// The timer restarts from cta.AttackCD, not the AttackCD field. It fires only on an
			// exact zero, which the clamp below produces one tick after the countdown drops below
			// zero.
			if (AttackTimer == 0f)
			{
				Attack();
				AttackTimer = cta.AttackCD;
			}
			float distance = Vector3.Distance(target.transform.position, transform.position);
			// Targets are found within range but kept until range + 0.3, which stops a creep on
			// the edge from being dropped and re-picked.
			if (distance > range + 0.3f)
			{
				target = null;
			}
			if (AttackTimer < 0f)
			{
				AttackTimer = 0f;
			}
		}
		// The countdown sits outside the target check, so the cooldown keeps running while the
		// tower is idle.
		if (AttackTimer > 0f)
		{
			AttackTimer -= Time.deltaTime;
		}
		// Selection needs a finished first touch, no open build menu and select_index 0.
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
		// Collects colliders in layer mask 256 within range and returns the one whose transform is
		// closest, using squared distances; ties keep the first.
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
		audio.PlayOneShot(ca_h_earth_tower_sounds[0]);
		ca_h_earth_p_b2 shell = (ca_h_earth_p_b2)Instantiate(ca_h_earth_p_go, AttackPoint, transform.rotation);
		shell.boom_range = boom_range;
		shell.target = target;
		// Damage is read from cta.Damage at firing time, so each shell carries the value current
		// when it was launched.
		shell.damage = cta.Damage;
		shell.owner = gameObject;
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
		// Damage and reload show this level's value, the live cta value in brackets, and the next
		// level's value after the arrow; range and AoE show current and next.
		GUILayout.Label(tname + "\n\nAttack Type: " + attack_type_str + "\nDamage: " + damage + "(" + cta.Damage + ")-->" + ca_h_et_lv4_b2.damage + "\nReload Time: " + AttackCD + "(" + cta.AttackCD + ")-->" + ca_h_et_lv4_b2.AttackCD + "\nRange: " + range + "-->" + ca_h_et_lv4_b2.range + "\nAoE: " + AoE + "-->" + ca_h_et_lv4_b2.AoE + "\n" + tdesc);
		// The click is tested before the gold check. The clone starts selected with its circle
		// visible and buildmenu stays true, so the menu stays open for the upgraded tower.
		if (GUI.Button(new Rect(Screen.width * 0.04f, Screen.height * 0.73f, Screen.width * 0.12f, Screen.height * 0.2f), "UPGRADE\n" + price + "G") && ca_GameCore.gold >= price)
		{
			AchievementWindow.KilledCreeps[16]++;
			PlayerPrefs.SetInt("TowersUpgraded", AchievementWindow.KilledCreeps[16]);
			ca_GameCore.gold -= price;
			ca_h_earth_tower_lv4_b2 upgraded = (ca_h_earth_tower_lv4_b2)Instantiate(ca_h_et_lv4_b2, transform.position, transform.rotation);
			upgraded.isselected = true;
			upgraded.audio.PlayOneShot(ca_h_earth_tower_sounds[1]);
			upgraded.rc.renderer.enabled = true;
			Instantiate(fx[0], AttackPoint, transform.rotation);
			Destroy(gameObject);
		}
		if (GUI.Button(new Rect(Screen.width * 0.18f, Screen.height * 0.73f, Screen.width * 0.12f, Screen.height * 0.2f), "SELL\n" + sellprice + "G"))
		{
			ca_GameCore.towersSold++;
			AchievementWindow.KilledCreeps[15]++;
			PlayerPrefs.SetInt("TowersSold", AchievementWindow.KilledCreeps[15]);
			// towers[0] takes this tower's place before it is destroyed, and the camera returns to
			// the 63-degree view at scaleInt height.
			Instantiate(towers[0], transform.position, transform.rotation);
			ca_GameCore.gold += sellprice;
			ca_GameCore.buildmenu = false;
			ca_GameCore.cameramove = true;
			ca_GameCore._camera.transform.position = new Vector3(transform.position.x, ca_GameCore.scaleInt, transform.position.z - 2f);
			ca_GameCore._camera.transform.rotation = Quaternion.Euler(63f, 0f, 0f);
			Destroy(gameObject);
		}
		if (GUI.Button(new Rect(Screen.width * 0.32f, Screen.height * 0.73f, Screen.width * 0.12f, Screen.height * 0.2f), "Close"))
		{
			// Close restores the same camera as selling but keeps the tower and hides its range
			// circle.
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
