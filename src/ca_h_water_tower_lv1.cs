/*
 * Runs a placed tower. Every physics step it keeps the nearest object on layer 8 within `range` as
 * its target, fires a projectile when the cooldown timer reaches zero and counts the timer down. A
 * touch that ends on the `towers[1]` object opens the tower's window, moves the shared camera
 * overhead and sets `buildmenu`. Two flags pick the window: `isselected` shows stats with upgrade,
 * sell and close, and `do_up_window` shows three upgrade choices whose stats come from the prefabs
 * `towers[2]`–`towers[4]`. Effective damage and cooldown come from the `ca_tower_accesor`
 * component, which is seeded from the base stats in Awake and then cast in Start.
 */
using UnityEngine;

public class ca_h_water_tower_lv1 : MonoBehaviour {
	//GUI
	private Rect windowRect;
	
	//GUI
	private int guiFontSize;
	
	//Skin
	public GUISkin VGS64;
	public Texture2D[] towericons;
	public string targets_av;
	
	public Vector3 AttackPoint;
	/// <summary>
	/// Projectile prefab; Attack clones it and fills in its target, damage and owner.
	/// </summary>
	public ca_h_water_p ca_h_water_p_go;		//弹药
	public GameObject target;
	//GameObject
	public GameObject[] towers;
	public GameObject Range_Circle;
	
	//Tower stats
	public string tname;
	public string attack_type_str;
	public string tdesc;
	public string AoE;
	public int price_lv1;
	public int price;
	public int sellprice;
	public float AttackTimer = 0;
	public float AttackCD;
	public int range;
	public int attack_type;
	public int damage;
	/// <summary>
	/// Holds the chosen upgrade: 0 for none, 1 for `towers[2]`, 2 for `towers[3]` and 3 for
	/// `towers[4]`.
	/// </summary>
	public int updesc = 0;
	
	public bool isselected;
	public bool do_up_window = false;

	ca_h_water_tower_lv2 ca_h_wt_lv2;
	ca_h_water_tower_lv2_b1 ca_h_wt_lv2_b1;
	ca_h_water_tower_lv2_b2 ca_h_wt_lv2_b2;
	//inventory
	RaycastHit hit;
	
	//Attack
	public AudioClip[] ca_h_water_tower_sounds;
	
	range_circle rc;
	public ParticleEmitter[] fx;
	ca_tower_accesor cta;
	
	void Awake()
	{
		// Full screen height here, unlike the 80% window used by the build preview.
		windowRect = new Rect(0, 0, Screen.width/2, Screen.height);
		rc = GetComponentInChildren<range_circle>();
		// The range circle stays hidden until the tower is selected.
		rc.renderer.enabled = false;
		cta = gameObject.GetComponent<ca_tower_accesor>();
		// Copies the base stats into the accessor before Start calls `cta.Cast`, so the cast works
		// on this tower's values.
		cta.tower_AttackCD = AttackCD;
		cta.towerDamage = damage;
		Range_Circle.transform.localScale = new Vector3(range, 0, range);
		// Upgrade stats are read from the prefabs at fixed indices 2, 3 and 4 of `towers`.
		ca_h_wt_lv2 = towers[2].gameObject.GetComponent<ca_h_water_tower_lv2>();
		ca_h_wt_lv2_b1 = towers[3].gameObject.GetComponent<ca_h_water_tower_lv2_b1>();
		ca_h_wt_lv2_b2 = towers[4].gameObject.GetComponent<ca_h_water_tower_lv2_b2>();
	}
	void Start()
	{
		//GUI size
		if(Screen.height <= 480)
		{
			guiFontSize = 20;
		}
		if(Screen.height <= 600 && Screen.height >= 481)
		{
			guiFontSize = 24;
		}
		if(Screen.height <= 800 && Screen.height >= 601)
		{
			guiFontSize = 30;
		}
		
		cta.Cast();
		// Projectiles start 1.4 units up at the tower's X and Z.
		AttackPoint = new Vector3(transform.position.x,1.4f,transform.position.z);
	}
	void FixedUpdate()
	{
		// A destroyed target compares equal to null in Unity, so the tower searches again after a
		// kill as well as when the target is tagged "Dead".
		if(target == null || target.tag == "Dead")
		{
			target = GetClosestTarget(transform.position);
		}
		if(target != null)
		{
			//Do attack
			if(AttackTimer == 0)
			{
				Attack();
				AttackTimer = cta.AttackCD; 
			}
			float dist = Vector3.Distance(target.transform.position, transform.position);
			// The shot for this step has already fired; a target that has left range is dropped
			// and a new one is sought on the next step.
			if(dist > range)
			{
				target = null;
			}
			// Sits inside the target check, so while there is no target a negative timer stays
			// negative until one appears.
			if(AttackTimer < 0)
			{
				AttackTimer = 0;
			}
		}
		if(AttackTimer > 0)
		{
			AttackTimer -= Time.deltaTime;
		}
		//Inventory select
		if(Input.touchCount > 0){
			if(Input.GetTouch(0).phase == TouchPhase.Ended)
			{
				// Selection is ignored while any build menu is open or `select_index` is not 0.
				if(ca_GameCore.buildmenu == false && ca_GameCore.select_index == 0)
				{
					Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
					if(Physics.Raycast(ray, out hit))
					{
						// Only a hit on the exact `towers[1]` object opens this tower's window;
						// hits on other colliders are ignored.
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
	}
	GameObject GetClosestTarget(Vector3 position)
	{
		// The layer mask 1 << 8 limits the search to layer 8.
		Collider[] hitColliders = Physics.OverlapSphere(position, range, 1 << 8); // ground player layer

		// With no candidates the method returns null, and FixedUpdate treats that as having no
		// target.
		if(hitColliders.Length == 0)
		{
			return null;
		}
		float closestDist = Mathf.Infinity;
		GameObject closestObject = null;
		foreach(Collider hitCollider in hitColliders)
		{
			Transform obj = hitCollider.transform;
			// Squared distance keeps the same order as true distance without a square root; for
			// example, distances 3 and 4 compare as 9 and 16.
			float dist = (obj.position - position).sqrMagnitude;
			if(dist < closestDist)
			{
				closestDist = dist;
				closestObject = hitCollider.gameObject;
			}
		}
		return closestObject;
	}
	void Attack()
	{
		// Sound 0 is the shot sound; sound 1 is played by the upgraded tower.
		audio.PlayOneShot(ca_h_water_tower_sounds[0]);
		ca_h_water_p proj = (ca_h_water_p)Instantiate(ca_h_water_p_go,AttackPoint,transform.rotation);
		proj.attacktype = attack_type;
		proj.target = target;
		// Uses the accessor's effective damage, not the base `damage` field.
		proj.damage = cta.Damage;
		proj.owner = gameObject;
	}
	void OnGUI()
	{
		GUI.skin = VGS64;
		GUI.skin.label.fontSize = guiFontSize;
		GUI.skin.button.fontSize = guiFontSize;
		// Both windows use ID 0. The UPGRADE and CANCEL buttons each clear one flag as they set
		// the other.
		if(isselected == true)
		{
			GUI.Window(0, windowRect, DoTowerWindow, "");
		}
		if(do_up_window == true)
		{
			GUI.Window(0, windowRect, DoUpWindow, "");
		}
	}
	void DoTowerWindow(int windowID)
	{
		GUILayout.BeginVertical ();
		// Each stat shows the base value and, in brackets, the accessor's effective value.
		GUILayout.Label(tname + "\n\nAttack Type: " + attack_type_str + "\nDamage: " + damage + "(" + cta.Damage + ")\nReload Time: " + AttackCD + "(" + cta.AttackCD + ")\nRange: " + range + "\nAoE: " +  AoE + "\n" + tdesc);
		//Upgrade
		if(GUI.Button(new Rect(Screen.width * 0.04f, Screen.height * 0.73f, Screen.width*0.12f, Screen.height * 0.2f), "UPGRADE"))
		{
			isselected = false;
			do_up_window = true;
		}
		//sell
		if(GUI.Button(new Rect(Screen.width * 0.18f, Screen.height * 0.73f, Screen.width*0.12f, Screen.height * 0.2f), "SELL\n" + sellprice))
		{
			ca_GameCore.towersSold++;
			AchievementWindow.KilledCreeps[15]++;
			PlayerPrefs.SetInt("TowersSold", AchievementWindow.KilledCreeps[15]);
			
			// Puts `towers[0]` on the spot in place of this tower, refunds `sellprice` and
			// restores the camera before destroying this tower.
			Instantiate(towers[0], transform.position, transform.rotation);
			ca_GameCore.gold += sellprice;
			ca_GameCore.buildmenu = false;
			ca_GameCore.cameramove = true;
			ca_GameCore._camera.transform.position = new Vector3(transform.position.x, ca_GameCore.scaleInt, transform.position.z-2);
			ca_GameCore._camera.transform.rotation = Quaternion.Euler(63, 0, 0);
			isselected = false;
			Destroy(this.gameObject);
		}
		//cancel
		if(GUI.Button(new Rect(Screen.width * 0.32f, Screen.height * 0.73f, Screen.width*0.12f, Screen.height * 0.2f), "CLOSE"))
		{
			// Closes the menu but keeps the tower; the range circle is hidden again.
			ca_GameCore.buildmenu = false;
			ca_GameCore.cameramove = true;
			isselected = false;
			rc.renderer.enabled = false;
			ca_GameCore._camera.transform.position = new Vector3(transform.position.x, ca_GameCore.scaleInt, transform.position.z-2);
			ca_GameCore._camera.transform.rotation = Quaternion.Euler(63, 0, 0);
		}
		GUILayout.EndVertical();
	}
	void DoUpWindow(int windowID)
	{
		//infosystem
		if(GUI.Button(new Rect(Screen.width * 0.05f, Screen.height * 0.04f, Screen.width*0.12f, Screen.height * 0.2f), ""))
		{
			updesc = 2;
		}
		GUI.DrawTexture(new Rect(Screen.width * 0.05f, Screen.height * 0.04f, Screen.width*0.12f, Screen.height * 0.2f), towericons[1]);
		if(GUI.Button(new Rect(Screen.width * 0.19f, Screen.height * 0.04f, Screen.width*0.12f, Screen.height * 0.2f), ""))
		{
			updesc =1;
		}
		GUI.DrawTexture(new Rect(Screen.width * 0.19f, Screen.height * 0.04f, Screen.width*0.12f, Screen.height * 0.2f), towericons[2]);
		if(GUI.Button(new Rect(Screen.width * 0.33f, Screen.height * 0.04f, Screen.width*0.12f, Screen.height * 0.2f), ""))
		{
			updesc =3;
		}
		GUI.DrawTexture(new Rect(Screen.width * 0.33f, Screen.height * 0.04f, Screen.width*0.12f, Screen.height * 0.2f), towericons[3]);
		// Each line reads current(effective) --> upgraded value. Only choice 3 also shows an AoE
		// change.
		if(updesc == 1)
		{
			GUI.Label(new Rect(Screen.width * 0.04f, Screen.height * 0.25f, Screen.width*0.4f, Screen.height * 0.5f), ca_h_wt_lv2.tname + "\n\nAttack Type: " + attack_type_str + "\nDamage: " + damage + "(" + cta.Damage+")-->" + ca_h_wt_lv2.damage + "\nReload Time: " + AttackCD + "(" + cta.AttackCD +")-->" + 
			          ca_h_wt_lv2.AttackCD + "\nRange: " + range + "-->" + ca_h_wt_lv2.range + "\nAoE: " + AoE);
		}
		if(updesc == 2)
		{
			GUI.Label(new Rect(Screen.width * 0.04f, Screen.height * 0.25f, Screen.width*0.4f, Screen.height * 0.5f), ca_h_wt_lv2_b1.tname + "\n\nAttack Type: " + attack_type_str + "\nDamage: " + damage + "(" + cta.Damage+")-->" + ca_h_wt_lv2_b1.damage + "\nReload Time: " + AttackCD + "(" + cta.AttackCD +")-->" + 
			          ca_h_wt_lv2_b1.AttackCD + "\nRange: " + range + "-->" + ca_h_wt_lv2_b1.range + "\nAoE: " + AoE);
		}
		if(updesc == 3)
		{
			GUI.Label(new Rect(Screen.width * 0.04f, Screen.height * 0.25f, Screen.width*0.4f, Screen.height * 0.5f), ca_h_wt_lv2_b2.tname + "\n\nAttack Type: " + attack_type_str + "\nDamage: " + damage + "(" + cta.Damage+")-->" + ca_h_wt_lv2_b2.damage + "\nReload Time: " + AttackCD + "(" + cta.AttackCD +")-->" + 
			          ca_h_wt_lv2_b2.AttackCD + "\nRange: " + range + "-->" + ca_h_wt_lv2_b2.range + "\nAoE: " + AoE + "-->" + ca_h_wt_lv2_b2.AoE);
		}
		//confirm
		if(updesc > 0)
		{
			//confirm
			if(updesc == 1)
			{
				if(GUI.Button(new Rect(Screen.width * 0.04f, Screen.height * 0.76f, Screen.width*0.12f, Screen.height * 0.2f), "Upgrade\n" + price + "G"))
				{
					if(ca_GameCore.gold >= price)
					{
						AchievementWindow.KilledCreeps[16]++;
						PlayerPrefs.SetInt("TowersUpgraded", AchievementWindow.KilledCreeps[16]);

						ca_GameCore.gold -= price;
						// Instantiate runs the clone's Awake at once. The new tower then opens in
						// its info window with its range circle shown, while `buildmenu` stays
						// true.
						ca_h_water_tower_lv2 wt2 = (ca_h_water_tower_lv2)Instantiate(ca_h_wt_lv2, transform.position, transform.rotation);
						wt2.isselected = true;
						wt2.audio.PlayOneShot(ca_h_water_tower_sounds[1]);
						wt2.rc.renderer.enabled = true;
						// The upgrade effect spawns at this tower's attack point before this tower
						// is destroyed.
						Instantiate(fx[0], AttackPoint, transform.rotation);
						Destroy(this.gameObject);
					}
				}
			}
			if(updesc == 2)
			{
				if(GUI.Button(new Rect(Screen.width * 0.04f, Screen.height * 0.76f, Screen.width*0.12f, Screen.height * 0.2f), "Upgrade\n" + price + "G"))
				{
					if(ca_GameCore.gold >= price)
					{
						AchievementWindow.KilledCreeps[16]++;
						PlayerPrefs.SetInt("TowersUpgraded", AchievementWindow.KilledCreeps[16]);

						ca_GameCore.gold -= price;
						ca_h_water_tower_lv2_b1 wt2b1 = (ca_h_water_tower_lv2_b1)Instantiate(ca_h_wt_lv2_b1, transform.position, transform.rotation);
						wt2b1.isselected = true;
						wt2b1.audio.PlayOneShot(ca_h_water_tower_sounds[1]);
						wt2b1.rc.renderer.enabled = true;
						Instantiate(fx[0], AttackPoint, transform.rotation);
						Destroy(this.gameObject);
					}
				}
			}
			if(updesc == 3)
			{
				if(GUI.Button(new Rect(Screen.width * 0.04f, Screen.height * 0.76f, Screen.width*0.12f, Screen.height * 0.2f), "Upgrade\n" + price + "G"))
				{
					if(ca_GameCore.gold >= price)
					{
						AchievementWindow.KilledCreeps[16]++;
						PlayerPrefs.SetInt("TowersUpgraded", AchievementWindow.KilledCreeps[16]);

						ca_GameCore.gold -= price;
						ca_h_water_tower_lv2_b2 wt2b2 = (ca_h_water_tower_lv2_b2)Instantiate(ca_h_wt_lv2_b2, transform.position, transform.rotation);
						wt2b2.isselected = true;
						wt2b2.audio.PlayOneShot(ca_h_water_tower_sounds[1]);
						wt2b2.rc.renderer.enabled = true;
						Instantiate(fx[0], AttackPoint, transform.rotation);
						Destroy(this.gameObject);
					}
				}
			}
		}
		//cancel
		if(GUI.Button(new Rect(Screen.width * 0.32f, Screen.height * 0.76f, Screen.width*0.12f, Screen.height * 0.2f), "CANCEL"))
		{
			// Goes back to the info window with no choice selected.
			updesc = 0;
			isselected = true;
			do_up_window = false;
		}
	}
}
