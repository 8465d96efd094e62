/*
 * Runs a tower that damages its current target directly on each reload and does not fire a
 * projectile. FixedUpdate keeps the nearest collider from the searched layer and calls Attack
 * whenever AttackTimer reaches exactly zero. It also aims the htp2 child at the target and turns
 * the htp particle emission and the looping sound on or off depending on whether a target exists.
 * A touch on towers[1] opens the tower window, which OnGUI keeps drawing until CLOSE, SELL or
 * UPGRADE; SELL and UPGRADE destroy this object after spawning towers[0] or a copy of the level-4
 * component. Awake gives AttackCD and damage to the accessor before Start calls cta.Cast().
 */
using UnityEngine;

public class ca_h_air_tower_lv3_b1 : MonoBehaviour {

	// speacial variables (initial varaibles set in inspector)
	
	// Font Size
	int guiFontSize;
	public GUISkin VGS64;
	
	// Mesh
	public Vector3 AttackPoint;
	
	// Tower Characteristics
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
	public AudioClip[] ca_h_air_tower_sounds;
	public GameObject target;
	public GameObject[] towers;
	public GameObject Range_Circle;
	public ParticleEmitter[] fx;
	public range_circle rc;
	private ca_h_air_tower_lv4_b1 ca_h_airt_lv4_b1;
	private h_tower_place htp;
	private h_tower_place_2 htp2;
	private ca_creep_params CP;
	private ca_tower_accesor cta;
	
	void Awake()
	{
		windowRect = new Rect(0, 0, Screen.width/2, Screen.height);
		rc = GetComponentInChildren<range_circle>();
		rc.renderer.enabled = false;
		//accessor
		cta = GetComponent<ca_tower_accesor>();
		cta.tower_AttackCD = AttackCD;
		cta.towerDamage = damage;
		// загрузка всего и вся
		Range_Circle.transform.localScale = new Vector3(range, 0, range);
		// Level-4 component on towers[2]: DoTowerWindow reads its stats for the preview, and
		// UPGRADE instantiates it.
		ca_h_airt_lv4_b1 = towers[2].gameObject.GetComponent<ca_h_air_tower_lv4_b1>();
		htp2 = GetComponentInChildren<h_tower_place_2>();
	}
	void Start () 
	{
		// шрифт
		if(Screen.height <= 480)
			guiFontSize = 20;
		if(Screen.height <= 600 && Screen.height >= 481)
			guiFontSize = 24;
		if(Screen.height <= 800 && Screen.height >= 601)
			guiFontSize = 30;
		cta.Cast();
		htp = GetComponentInChildren<h_tower_place>();
	}
	void FixedUpdate () 
	{
		if(target == null || target.tag == "Dead" )
		{
			AttackTimer = 0.2f;
			htp.particleSystem.enableEmission = false;
			target = GetClosestTarget(transform.position);
			
			if(!audio.isPlaying && target != null)
			{		
				audio.clip = ca_h_air_tower_sounds[0];
				audio.loop = true;
				audio.Play();
			}
			
			if(target == null)
			{
				audio.Stop();
			}
		}
		if(target != null)
		{
			CP = target.GetComponent<ca_creep_params>();
			// Exact equality works because the timer is set to 0 on the tick after it drops below
			// zero. With AttackCD 1 the timer counts down, goes slightly negative, is clamped to
			// 0, and the attack fires on the next tick.
			if(AttackTimer == 0)
			{
				Attack();
				AttackTimer = AttackCD;
			}	
			htp.particleSystem.enableEmission = true;
			htp2.transform.LookAt(target.transform.collider.bounds.min);			
			float distance = Vector3.Distance(target.transform.position, transform.position);
			// The extra 0.3 keeps a target that drifts just past the search radius. Farther than
			// that, the target is dropped and a new search runs on the next tick.
			if (distance > range + 0.3f)
			{
				target = null;
			}
			
			if(AttackTimer < 0)
			{
				AttackTimer = 0; 
			}
			
			// The countdown only runs while a target exists; when there is none, the timer is
			// reset to 0.2 instead.
			if(AttackTimer > 0)
			{
				AttackTimer = AttackTimer - Time.deltaTime;
			}
		}
		if (Input.touchCount > 0) 
		{
			// Only a finished single touch counts, and only while no build menu is open and
			// select_index is 0.
			if (Input.GetTouch(0).phase == TouchPhase.Ended && !ca_GameCore.buildmenu && ca_GameCore.select_index == 0)
			{
				Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
				if(Physics.Raycast(ray, out hit))
				{
					if(hit.collider.gameObject == towers[1])
					{
						// Puts the camera 13 units above the tower looking straight down and stops
						// camera movement until CLOSE or SELL restores it.
						ca_GameCore._camera.transform.position = new Vector3(transform.position.x, 13, transform.position.z);
						ca_GameCore._camera.transform.rotation = Quaternion.Euler(90, 0, 0);
						ca_GameCore.buildmenu = true;
						ca_GameCore.cameramove = false;
						isselected = true;
						rc.renderer.enabled = true;
					}
				}
			}
		}
	}
	//======================================================================
	GameObject GetClosestTarget(Vector3 position)
	{
	    var hitColliders = Physics.OverlapSphere(position, range, 256);
	    if (hitColliders.Length == 0) 
		{
	        return null;
	    }
	    var closestDistanceSqr = Mathf.Infinity;
	    GameObject result = null;
	    foreach(Collider collider in hitColliders) 
		{
	        var t = collider.transform;
	        // Squared lengths keep the same order without a square root. With colliders 3 and 2
	        // units away, 9 and 4 pick the second; on a tie the earlier collider stays.
	        var distanceSqr = (t.position - position).sqrMagnitude;
	        if(distanceSqr < closestDistanceSqr) 
			{
	            closestDistanceSqr = distanceSqr;
	            result = collider.gameObject;
	        }
	    }
	    return result;
	}
	//======================================================================
	
	//======================================================================
	void Attack()
	{
		if(CP.armor_type == 0)
		{
			// Damage is Damage minus its armor_p share, then scaled by armor_type. With Damage 100
			// and armor_p 0.2 the base is 80, giving 80 for types 0 and 3, 120 for 1, 40 for 2 and
			// 160 for 4.
			cdamage = Mathf.RoundToInt(cta.Damage - cta.Damage * CP.armor_p);
		}
		if(CP.armor_type == 1)
		{
			cdamage = Mathf.RoundToInt((cta.Damage - cta.Damage * CP.armor_p) * 1.5f);
		}
		if(CP.armor_type == 2)
		{
			cdamage = Mathf.RoundToInt((cta.Damage - cta.Damage * CP.armor_p) * 0.5f);
		}
		if(CP.armor_type == 3)
		{
			cdamage = Mathf.RoundToInt(cta.Damage - cta.Damage * CP.armor_p);
		}
		if(CP.armor_type == 4)
		{
			cdamage = Mathf.RoundToInt((cta.Damage - cta.Damage * CP.armor_p) * 2);
		}
		// Any other armor_type leaves cdamage at its value from the previous attack.
		CP.AdjustCurrentHealth(cdamage);
	}
	//======================================================================
	
	//======================================================================
	void OnGUI()
	{
		GUI.skin = VGS64;
		GUI.skin.label.fontSize = guiFontSize;
		GUI.skin.button.fontSize = guiFontSize;
		
		if(isselected)
		{
			GUI.Window(0, windowRect, DoTowerWindow, string.Empty);
		}
	}
	//======================================================================
	
	void DoTowerWindow(int windowID)
	{
		GUILayout.BeginVertical();
		GUILayout.Label(tname
		+ "\n\nAttack Type: " + attack_type_str
		+ "\nDamage: " + damage + "(" + cta.Damage + ")--->" + ca_h_airt_lv4_b1.damage
		+ "\nReload Time: " + AttackCD + "(" + AttackCD + ")--->" + ca_h_airt_lv4_b1.AttackCD
		+ "\nRange: " + range + "--->" + ca_h_airt_lv4_b1.range
		+ "\nAoE: " + AoE
		+ "\n"+ tdesc);
		// GUI.Button is evaluated first, so the button is drawn and accepts clicks even without
		// enough gold; only the purchase is skipped.
		if(GUI.Button(new Rect(Screen.width * 0.04f, Screen.height * 0.73f, Screen.width * 0.12f, Screen.height * 0.2f), "UPGRADE\n" + price + "G")  && ca_GameCore.gold >= price)
		{
			AchievementWindow.KilledCreeps[16] = AchievementWindow.KilledCreeps[16] + 1;
			PlayerPrefs.SetInt("TowersUpgraded", AchievementWindow.KilledCreeps[16]);
			ca_GameCore.gold -= price;
			
			ca_h_air_tower_lv4_b1 upgraded;
			upgraded = (ca_h_air_tower_lv4_b1)Instantiate(ca_h_airt_lv4_b1, transform.position,transform.rotation);
			// UPGRADE leaves buildmenu true, because the new tower starts selected with its range
			// circle showing.
			upgraded.isselected = true;
			upgraded.audio.PlayOneShot(ca_h_air_tower_sounds[1]);
			upgraded.rc.renderer.enabled = true;
			Instantiate(fx[0], transform.position,transform.rotation);
			Destroy(gameObject);
		}
		if(GUI.Button(new Rect(Screen.width * 0.18f, Screen.height * 0.73f, Screen.width * 0.12f, Screen.height * 0.2f), "SELL\n" + sellprice))
		{
			ca_GameCore.towersSold++;
			AchievementWindow.KilledCreeps[15] = AchievementWindow.KilledCreeps[15] + 1;
			PlayerPrefs.SetInt("TowersSold", AchievementWindow.KilledCreeps[15]);
			Instantiate(towers[0], transform.position, transform.rotation);
			ca_GameCore.gold +=  sellprice;
			ca_GameCore.buildmenu = false;
			ca_GameCore.cameramove = true;
			// Returns the camera to its tilted view, at height scaleInt and 2 units back along z
			// from the tower.
			ca_GameCore._camera.transform.position = new Vector3(transform.position.x, ca_GameCore.scaleInt, transform.position.z - 2);
			ca_GameCore._camera.transform.rotation = Quaternion.Euler(63, 0, 0);
			isselected = false;
			Destroy(gameObject);
		}
		if(GUI.Button(new Rect(Screen.width * 0.32f, Screen.height * 0.73f, Screen.width * 0.12f, Screen.height * 0.2f), "CLOSE"))
		{
			ca_GameCore.buildmenu = false;
			ca_GameCore.cameramove = true;
			isselected = false;
			rc.renderer.enabled = false;
			ca_GameCore._camera.transform.position = new Vector3(transform.position.x, ca_GameCore.scaleInt, transform.position.z - 2);
			ca_GameCore._camera.transform.rotation = Quaternion.Euler(63, 0, 0);
		}
		GUILayout.EndVertical();
	
	}
}
