/*
 * Runs a tower that attacks by launching a ca_h_air_p_b2 projectile and does not damage the target
 * itself. FixedUpdate keeps the nearest target from the searched layer. Each time AttackTimer
 * reaches exactly zero, it spawns the projectile at AttackPoint with the target, cta.Damage,
 * boom_range and this object as owner, then reloads from cta.AttackCD. Touch selection, the tower
 * window and the UPGRADE, SELL and CLOSE actions follow the level-3 b1 tower, with the level-4 b2
 * component on towers[2] as the upgrade. Awake gives AttackCD and damage to the accessor before
 * cta.Cast() runs in Start.
 */
using UnityEngine;

public class ca_h_air_tower_lv3_b2 : MonoBehaviour {

	/// <summary>
	/// The projectile object that each Attack clones; its component receives the settings for that
	/// shot.
	/// </summary>
	public ca_h_air_p_b2 ca_h_air_p_go;
	
	// speacial variables (initial varaibles set in inspector)
	
	// Font Size
	int guiFontSize;
	public GUISkin VGS64;
	
	// Anim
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
	public bool isselected;
	private Rect windowRect;
	private RaycastHit hit;
	public AudioClip[] ca_h_air_tower_sounds;
	public GameObject target;
	public GameObject[] towers;
	public GameObject Range_Circle;
	public ParticleEmitter[] fx;
	/// <summary>
	/// Passed unchanged to every projectile as its boom_range.
	/// </summary>
	public int boom_range;
	public range_circle rc;
	private ca_h_air_tower_lv4_b2 ca_h_airt_lv4_b2;
	private ca_tower_accesor cta;
	
	void Awake()
	{
		windowRect = new Rect(0, 0, Screen.width/2, Screen.height);
		rc = GetComponentInChildren<range_circle>();
		rc.renderer.enabled = false;
		// загрузка всего и вся
		cta = GetComponent<ca_tower_accesor>();
		cta.tower_AttackCD = AttackCD;
		cta.towerDamage = damage;
		Range_Circle.transform.localScale = new Vector3(range, 0, range);
		ca_h_airt_lv4_b2 = towers[2].gameObject.GetComponent<ca_h_air_tower_lv4_b2>();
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
		// Projectiles start 2.7 units above the tower's own x and z. AttackPoint is set once here,
		// replacing any inspector value, so it does not follow the tower if the tower moves later.
		AttackPoint = new Vector3(transform.position.x, 2.7f, transform.position.z);
	}
	void FixedUpdate () 
	{
		if(target == null || target.tag == "Dead" )
		{
			target = GetClosestTarget(transform.position);
		}
		if(target != null)
		{
			if(AttackTimer == 0)
			{
				Attack();
				// The reload comes from the accessor's AttackCD, not from the inspector field
				// AttackCD.
				AttackTimer = cta.AttackCD;
			}		
			float distance = Vector3.Distance(target.transform.position, transform.position);
			if (distance > range + 0.3f)
			{
				target = null;
			}
			if(AttackTimer < 0)
				AttackTimer = 0;
				
		}
		// The countdown runs even with no target, so a reload keeps going after the target leaves.
		// A negative leftover is only clamped inside the target branch, so a new target is then
		// hit one tick after it is found.
		if(AttackTimer > 0)
			AttackTimer = AttackTimer - Time.deltaTime;
		if (Input.touchCount > 0) {
			if (Input.GetTouch(0).phase == TouchPhase.Ended && !ca_GameCore.buildmenu && ca_GameCore.select_index == 0)
			{
				Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
				if(Physics.Raycast(ray, out hit))
				{
					if(hit.collider.gameObject == towers[1])
					{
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
	    // Same nearest-collider search as the b1 tower; returns null when nothing overlaps.
	    var hitColliders = Physics.OverlapSphere(position, range, 256);
	    if (hitColliders.Length == 0) 
		{
	        return null;
	    }
	    var closestDistanceSqr = Mathf.Infinity;
	    GameObject result = null;
	    foreach(Collider collider in hitColliders) {
	        var t = collider.transform;
	        var distanceSqr = (t.position - position).sqrMagnitude;
	        if (distanceSqr < closestDistanceSqr) 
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
		audio.PlayOneShot(ca_h_air_tower_sounds[0]);
		// This local hides the towers field inside Attack and holds the new projectile's
		// component.
		ca_h_air_p_b2 towers;
			towers = (ca_h_air_p_b2)Instantiate(ca_h_air_p_go, AttackPoint,transform.rotation);
			towers.boom_range = boom_range;
			towers.target = target;
			towers.damage = cta.Damage;
			towers.owner = gameObject;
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
		+ "\nDamage: " + damage  + "(" + cta.Damage + ")-->" + ca_h_airt_lv4_b2.damage
		+ "\nReload Time: " + AttackCD + "(" + cta.AttackCD + ")-->" + ca_h_airt_lv4_b2.AttackCD
		+ "\nRange: " + range + "-->" + ca_h_airt_lv4_b2.range
		+ "\nAoE: " + AoE + "-->" + ca_h_airt_lv4_b2.AoE
		+ "\n"+ tdesc);
		
		// Gold is checked after the click, so the button stays active and a player without enough
		// gold simply skips the purchase.
		if(GUI.Button(new Rect(Screen.width * 0.04f, Screen.height * 0.73f, Screen.width * 0.12f, Screen.height * 0.2f), "UPGRADE\n" + price + "G")  && ca_GameCore.gold >= price)
		{
			AchievementWindow.KilledCreeps[16] = AchievementWindow.KilledCreeps[16] + 1;
			PlayerPrefs.SetInt("TowersUpgraded", AchievementWindow.KilledCreeps[16]);
			ca_GameCore.gold -= price;
			
			ca_h_air_tower_lv4_b2 upgraded;
			upgraded = (ca_h_air_tower_lv4_b2)Instantiate(ca_h_airt_lv4_b2, transform.position,transform.rotation);
			upgraded.isselected = true;
			upgraded.audio.PlayOneShot(ca_h_air_tower_sounds[1]);
			upgraded.rc.renderer.enabled = true;
			// The upgrade effect appears at AttackPoint, 2.7 units up, not at the tower base.
			Instantiate(fx[0], AttackPoint,transform.rotation);
			Destroy(gameObject);
		}
		if(GUI.Button(new Rect(Screen.width * 0.18f, Screen.height * 0.73f, Screen.width * 0.12f, Screen.height * 0.2f), "SELL\n" + sellprice + "G"))
		{
			ca_GameCore.towersSold++;
			AchievementWindow.KilledCreeps[15] = AchievementWindow.KilledCreeps[15] + 1;
			PlayerPrefs.SetInt("TowersSold", AchievementWindow.KilledCreeps[15]);
			Instantiate(towers[0], transform.position, transform.rotation);
			ca_GameCore.gold +=  sellprice;
			ca_GameCore.buildmenu = false;
			ca_GameCore.cameramove = true;
			ca_GameCore._camera.transform.position = new Vector3(transform.position.x, ca_GameCore.scaleInt, transform.position.z - 2);
			ca_GameCore._camera.transform.rotation = Quaternion.Euler(63, 0, 0);
			// buildmenu and the camera are restored before this; isselected and the range circle
			// go with the destroyed object.
			Destroy(gameObject);
		}
		if(GUI.Button(new Rect(Screen.width * 0.32f, Screen.height * 0.73f, Screen.width * 0.12f, Screen.height * 0.2f), "CLOSE"))
		{
			ca_GameCore.buildmenu = false;
			ca_GameCore.cameramove = true;
			isselected = false;
			rc.renderer.enabled = false;
			// Same tilted return view as SELL: height scaleInt, 2 units back along z.
			ca_GameCore._camera.transform.position = new Vector3(transform.position.x, ca_GameCore.scaleInt, transform.position.z - 2);
			ca_GameCore._camera.transform.rotation = Quaternion.Euler(63, 0, 0);
		}
		GUILayout.EndVertical();
	}
}
