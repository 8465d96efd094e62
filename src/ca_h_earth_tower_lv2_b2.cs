/*
 * Runs an earth tower that locks onto the nearest creep on layer 8 and, on each cooldown, launches
 * a ca_h_earth_p_b2 projectile carrying the target, blast range and damage. It also shows a
 * touch-opened window for upgrading or selling the tower. Awake hands the base damage and cooldown
 * to ca_tower_accesor before Start calls its Cast, and after that the damage and cooldown are read
 * from the accessor. Selection, upgrade and sale act on the shared ca_GameCore flags, camera and
 * gold.
 */
using System;
using System.Linq;
using UnityEngine;

public class ca_h_earth_tower_lv2_b2 : MonoBehaviour {
	public GUISkin VGS64;
	public ca_h_earth_p_b2 ca_h_earth_p_go;
	int guiFontSize;
	//SET Tower Attack POINT on the Tower Scene TOP
	public Vector3 AttackPoint;
	//Tower names
	public string tname;
	//TOWERS params
	public string targets_av,attack_type_str,tdesc,AoE;
	public float AttackTimer, AttackCD;
	public int price, sellprice;
	public float range;
	public int attack_type, damage;
	//Tower UI
	public bool isselected;
	private Rect windowRect;
	private RaycastHit hit;
	//Tower sounds
	public AudioClip[] ca_h_earth_tower_sounds;
	//Defaults
	public GameObject target;
	public GameObject[] towers;
	public GameObject Range_Circle;
	public ParticleEmitter[] fx;
	/// <summary>
	/// Passed to each projectile as its blast range.
	/// </summary>
	public int boom_range;
	public range_circle rc;

	private ca_h_earth_tower_lv3_b2 ca_h_et_lv3_b2;
	private ca_tower_accesor cta;
	
	
	void Awake() {
		windowRect = new Rect (0, 0, Screen.width / 2, Screen.height);
		rc = GetComponentInChildren<range_circle>();
		rc.renderer.enabled = false;
		cta = GetComponent<ca_tower_accesor>();
		cta.tower_AttackCD = AttackCD;
		cta.towerDamage = damage;
		Range_Circle.transform.localScale = new Vector3 (range, 0, range);        
		// towers[2] holds the next-level component used for the window's preview and for the
		// upgrade.
		ca_h_et_lv3_b2 = towers[2].gameObject.GetComponent<ca_h_earth_tower_lv3_b2>();
	}

	// Use this for initialization
	void Start () {
		if ( Screen.height <= 480 )
		{
			guiFontSize = 20;
		}
		if ( Screen.height <= 600 && Screen.height >= 481 )
		{
			guiFontSize = 24;
		}
		if ( Screen.height <= 800 && Screen.height >= 601 )
		{
			guiFontSize = 30;
		}
		cta.Cast();
		// Replaces any inspector value: projectiles and the upgrade effect start 2.7 units up,
		// above the tower's base.
		AttackPoint = new Vector3(transform.position.x,2.7f,transform.position.z);
	}
	
	void FixedUpdate () {
		// There is no timer reset when retargeting, so a new target is hit as soon as the timer
		// reads 0.
		if ( target == null || target.tag == "Dead" )
		{
			target = GetClosestTarget( transform.position );
		}
		
		if ( target != null )
		{
			
			if (AttackTimer == 0)
			{
				Attack();
				// The cooldown comes from the accessor after Cast, not from the raw AttackCD
				// field.
				AttackTimer = cta.AttackCD;
			}
			
			float dist = Vector3.Distance(target.transform.position, transform.position);
			// The target is dropped only beyond range plus 0.3, while the search itself uses plain
			// range.
			if ( dist > range + 0.3f)
			{
				target = null;
			}
			
			if ( AttackTimer < 0f )
			{
				//set the attack timer to zero ready for the next hit
				AttackTimer = 0f;
			}
		}
		// Because this sits outside the target check, the cooldown keeps running while the tower
		// is idle. A remainder that goes negative is clamped to 0 only on a step with a target,
		// and the attack fires on the step after.
		if ( AttackTimer > 0f )
		{
			// decrease the attack timer by the amount of time that as passed since this code was last called. normally around 60 times a second 
			AttackTimer -= Time.deltaTime;
		}
		if ( Input.touchCount > 0 )
		{
			// Selection needs a held, still touch, no open build menu and select_index 0.
			if ( Input.GetTouch( 0 ).phase == TouchPhase.Stationary && ca_GameCore.buildmenu == false && ca_GameCore.select_index == 0)
			{
				Ray	ray	=	Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
				if(Physics.Raycast(ray, out hit) && hit.collider.gameObject == towers[1])
				{
					ca_GameCore._camera.transform.position	=	new	Vector3(transform.position.x,13,transform.position.z);
					ca_GameCore._camera.transform.rotation	=	Quaternion.Euler(90,0,0); 
					ca_GameCore.buildmenu = true;
					ca_GameCore.cameramove = false;
					isselected=true;
					rc.renderer.enabled=true;
				}
			}
		}
			
	}
	
	private GameObject GetClosestTarget( Vector3 position )
	{
		// Only layer 8 is searched; an empty result gives null.
		Collider[] hitColliders = Physics.OverlapSphere( position, range, 1<<8 );
		
		if ( hitColliders.Length == 0 ) return null;
		
		float sqrDistanceToCenter = Mathf.Infinity;
		GameObject closestTarget = null;
		
		foreach ( Collider collider in hitColliders )
		{
			Transform t = collider.transform;
			// The squared distance avoids the root; on a tie the earlier collider is kept.
			float sqrDistance = ( t.position - position ).sqrMagnitude;
			
			if ( sqrDistance < sqrDistanceToCenter )
			{
				sqrDistanceToCenter = sqrDistance;
				closestTarget = collider.gameObject;
			}
		}
		
		return closestTarget;
	}
	
	private void Attack()
	{
		// No damage is applied here; the spawned projectile receives the target, damage and owner.
		audio.PlayOneShot(ca_h_earth_tower_sounds[0]);
		ca_h_earth_p_b2 newPointe = (ca_h_earth_p_b2) Instantiate(ca_h_earth_p_go, AttackPoint, transform.rotation);
		newPointe.boom_range = boom_range;
		newPointe.target = target;
		newPointe.damage = cta.Damage;
		newPointe.owner = this.gameObject;
	}
	
	// OnGUI is called when the GUI needs to be redrawn
	// This can be frame based or event based
	void OnGUI()
	{
		GUI.skin = VGS64;
		GUI.skin.label.fontSize = guiFontSize;
		GUI.skin.button.fontSize = guiFontSize;
		if( isselected )
		{
			GUI.Window( 0, windowRect, DoTowerWindow, string.Empty );
		}
	}
	
	void DoTowerWindow( int windowID )
	{
		GUILayout.BeginVertical();
		// Shows the base value, the accessor's value in brackets, and the next level's value after
		// the arrow, including AoE.
		GUILayout.Label(tname + "\n\nAttack Type: " + attack_type_str + "\nDamage: " + damage + "(" + cta.Damage + ")" + "-->" + ca_h_et_lv3_b2.damage + "\nReload Time: " + AttackCD + "(" + cta.AttackCD + ")" + "-->" + ca_h_et_lv3_b2.AttackCD + "\nRange: " + range + "-->" + ca_h_et_lv3_b2.range + "\nAoE: " + AoE + "-->" + ca_h_et_lv3_b2.AoE + "\n" + tdesc);
		if (GUI.Button(new Rect(Screen.width * 0.04f, Screen.height * 0.73f, Screen.width * 0.12f, Screen.height * 0.2f), "UPGRADE\n" + price + "G"))
		{
			// If gold is short, nothing happens.
			if (ca_GameCore.gold >= price)
			{
				AchievementWindow.KilledCreeps[16]++;
				PlayerPrefs.SetInt("TowersUpgraded", AchievementWindow.KilledCreeps[16]);
				ca_GameCore.gold -= price;
				// The new tower starts selected with its circle shown, so its window takes over.
				ca_h_earth_tower_lv3_b2 newT = (ca_h_earth_tower_lv3_b2) Instantiate(ca_h_et_lv3_b2, transform.position, transform.rotation);
				
				newT.isselected = true;
				newT.audio.PlayOneShot(ca_h_earth_tower_sounds[1]);
				newT.rc.renderer.enabled = true;
				Instantiate(fx[0], AttackPoint, transform.rotation);
				
				Destroy(this.gameObject);
			}
		}
		// Selling destroys the tower without clearing isselected; the window goes away with the
		// object.
		if (GUI.Button(new Rect(Screen.width * 0.18f, Screen.height * 0.73f, Screen.width * 0.12f, Screen.height * 0.2f), "SELL\n" + sellprice + "G"))
		{
			ca_GameCore.towersSold ++;
			AchievementWindow.KilledCreeps[15]++;
			PlayerPrefs.SetInt("TowersSold", AchievementWindow.KilledCreeps[15]);
			Instantiate(towers[0], transform.position, transform.rotation);
			ca_GameCore.gold += sellprice;
			ca_GameCore.buildmenu = false;
			ca_GameCore.cameramove = true;
			// Returns the camera to the normal view: height scaleInt, 2 units back on z, tilted 63
			// degrees.
			ca_GameCore._camera.transform.position = new Vector3(transform.position.x,ca_GameCore.scaleInt,transform.position.z - 2);
			ca_GameCore._camera.transform.rotation = Quaternion.Euler(63,0,0);
			Destroy(this.gameObject);
		}
		if (GUI.Button(new Rect(Screen.width * 0.32f, Screen.height * 0.73f, Screen.width * 0.12f, Screen.height * 0.2f), "CLOSE"))
		{
			ca_GameCore.buildmenu = false;
			ca_GameCore.cameramove = true;
			isselected = false;
			// Closing hides the circle, but the tower keeps attacking.
			rc.renderer.enabled = false;
			ca_GameCore._camera.transform.position = new Vector3(transform.position.x,ca_GameCore.scaleInt,transform.position.z - 2);
			ca_GameCore._camera.transform.rotation = Quaternion.Euler(63,0,0);
		}
		
		GUILayout.EndVertical();
		
	}
}
