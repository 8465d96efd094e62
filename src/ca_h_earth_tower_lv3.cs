/*
 * Runs a level three earth tower that locks onto the nearest creep on layer 8 and, on each
 * cooldown, launches a ca_h_earth_p projectile carrying the target, attack type and damage. A
 * touch-opened window offers an upgrade to the level four tower or a sale. Awake hands the base
 * damage and cooldown to ca_tower_accesor before Start calls its Cast, and after that the damage
 * and cooldown are read from the accessor. Selection, upgrade and sale act on the shared
 * ca_GameCore flags, camera and gold.
 */
using System;
using System.Linq;
using UnityEngine;

public class ca_h_earth_tower_lv3 : MonoBehaviour {
	public GUISkin VGS64;
	public ca_h_earth_p ca_h_earth_p_go;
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
	/// <summary>
	/// towers[0] is spawned in this spot when the tower is sold, towers[1] must be hit by the touch
	/// ray to select it, and towers[2] carries the level four component.
	/// </summary>
	public GameObject[] towers;
	public GameObject Range_Circle;
	public ParticleEmitter[] fx;
	public range_circle rc;
	/// <summary>
	/// Read for the preview in the window and cloned on upgrade.
	/// </summary>
	private ca_h_earth_tower_lv4 ca_h_et_lv4;
	private ca_tower_accesor cta;
	
	
	void Awake() {
		windowRect = new Rect (0, 0, Screen.width / 2, Screen.height);
		rc = GetComponentInChildren<range_circle>();
		rc.renderer.enabled = false;
		cta = GetComponent<ca_tower_accesor>();
		cta.tower_AttackCD = AttackCD;
		// These must be set before cta.Cast runs in Start.
		cta.towerDamage = damage;
		Range_Circle.transform.localScale = new Vector3 (range, 0, range);        
		ca_h_et_lv4 = towers[2].gameObject.GetComponent<ca_h_earth_tower_lv4>();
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
		// Replaces any inspector value: projectiles and the upgrade effect start 1.7 units up.
		AttackPoint = new Vector3(transform.position.x,1.7f,transform.position.z);
	}
	
	void FixedUpdate () {
		if ( target == null || target.tag == "Dead" )
		{
			target = GetClosestTarget( transform.position );
		}
		
		if ( target != null )
		{
			
			// The exact check works because the clamp below turns any negative remainder into 0.
			if (AttackTimer == 0)
			{
				Attack();
				// The cooldown is read from the accessor, not from the AttackCD field.
				AttackTimer = cta.AttackCD;
			}
			
			float dist = Vector3.Distance(target.transform.position, transform.position);
			// A creep found within range is kept until it passes range plus 0.3, which stops
			// flicker at the edge.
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
		// The countdown runs even with no target. A remainder such as 0.01 becomes -0.01, is
		// clamped to 0 on the next step with a target, and the attack fires the step after.
		if ( AttackTimer > 0f )
		{
			// decrease the attack timer by the amount of time that as passed since this code was last called. normally around 60 times a second 
			AttackTimer -= Time.deltaTime;
		}
		if ( Input.touchCount > 0 )
		{
			// Only a held, still touch with no open build menu and select_index 0 selects the
			// tower.
			if ( Input.GetTouch( 0 ).phase == TouchPhase.Stationary && ca_GameCore.buildmenu == false && ca_GameCore.select_index == 0)
			{
				Ray	ray	=	Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
				if(Physics.Raycast(ray, out hit) && hit.collider.gameObject == towers[1])
				{
					// The camera moves to height 13 above the tower, looking straight down.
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
		// Only layer 8 is searched; an empty result gives null, meaning no target.
		Collider[] hitColliders = Physics.OverlapSphere( position, range, 1<<8 );
		
		if ( hitColliders.Length == 0 ) return null;
		
		float sqrDistanceToCenter = Mathf.Infinity;
		GameObject closestTarget = null;
		
		foreach ( Collider collider in hitColliders )
		{
			Transform t = collider.transform;
			// Squared distances rank the same as real ones; on a tie the first collider is kept.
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
		audio.PlayOneShot(ca_h_earth_tower_sounds[0]);
		ca_h_earth_p newPointe = (ca_h_earth_p) Instantiate(ca_h_earth_p_go, AttackPoint, transform.rotation);
		// The tower's attack_type is passed on to the projectile along with the target, damage and
		// owner.
		newPointe.attacktype = attack_type;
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
		// Shows base, accessor and level four values; AoE is shown only as the current value.
		GUILayout.Label(tname + "\n\nAttack Type: " + attack_type_str + "\nDamage: " + damage + "(" + cta.Damage + ")" + "-->" + ca_h_et_lv4.damage + "\nReload Time: " + AttackCD + "(" + cta.AttackCD + ")" + "-->" + ca_h_et_lv4.AttackCD + "\nRange: " + range + "-->" + ca_h_et_lv4.range + "\nAoE: " + AoE + "\n" + tdesc);
		if (GUI.Button(new Rect(Screen.width * 0.04f, Screen.height * 0.73f, Screen.width * 0.12f, Screen.height * 0.2f), "UPGRADE\n" + price + "G"))
		{
			// Without enough gold the button has no effect.
			if (ca_GameCore.gold >= price)
			{
				AchievementWindow.KilledCreeps[16]++;
				PlayerPrefs.SetInt("TowersUpgraded", AchievementWindow.KilledCreeps[16]);
				ca_GameCore.gold -= price;
				// The level four tower starts selected with its circle visible, so its window
				// opens at once.
				ca_h_earth_tower_lv4 newT = (ca_h_earth_tower_lv4) Instantiate(ca_h_et_lv4, transform.position, transform.rotation);
				
				newT.isselected = true;
				newT.audio.PlayOneShot(ca_h_earth_tower_sounds[1]);
				newT.rc.renderer.enabled = true;
				Instantiate(fx[0], AttackPoint, transform.rotation);
				
				Destroy(this.gameObject);
			}
		}
		if (GUI.Button(new Rect(Screen.width * 0.18f, Screen.height * 0.73f, Screen.width * 0.12f, Screen.height * 0.2f), "SELL\n" + sellprice))
		{
			ca_GameCore.towersSold ++;
			AchievementWindow.KilledCreeps[15]++;
			PlayerPrefs.SetInt("TowersSold", AchievementWindow.KilledCreeps[15]);
			// Puts the towers[0] object back here before the refund is added and the camera
			// returns to its 63-degree view.
			Instantiate(towers[0], transform.position, transform.rotation);
			ca_GameCore.gold += sellprice;
			ca_GameCore.buildmenu = false;
			ca_GameCore.cameramove = true;
			ca_GameCore._camera.transform.position = new Vector3(transform.position.x,ca_GameCore.scaleInt,transform.position.z - 2);
			ca_GameCore._camera.transform.rotation = Quaternion.Euler(63,0,0);
			Destroy(this.gameObject);
		}
		if (GUI.Button(new Rect(Screen.width * 0.32f, Screen.height * 0.73f, Screen.width * 0.12f, Screen.height * 0.2f), "CLOSE"))
		{
			ca_GameCore.buildmenu = false;
			ca_GameCore.cameramove = true;
			// Closing only clears the selection and hides the circle; the tower keeps working.
			isselected = false;
			rc.renderer.enabled = false;
			ca_GameCore._camera.transform.position = new Vector3(transform.position.x,ca_GameCore.scaleInt,transform.position.z - 2);
			ca_GameCore._camera.transform.rotation = Quaternion.Euler(63,0,0);
		}
		
		GUILayout.EndVertical();
		
	}
}
