/*
 * Runs a first-level fire tower. Each physics step it keeps or reacquires the nearest enemy and
 * fires a projectile whenever its countdown reaches zero. It also watches for a touch on its own
 * collider, which opens an info panel. Inspector stats are pushed into a sibling ca_tower_accesor
 * in Awake, and the values that component reports are what the projectile and the panel's
 * bracketed numbers use. The info panel and an upgrade panel share the left half of the screen and
 * are switched by isselected and do_up_window. Selling or upgrading replaces this object with a
 * prefab from towers and destroys it.
 */
using UnityEngine;

public class ca_h_fire_tower_lv1 : MonoBehaviour
{
	
	int guiFontSize; 
	
	public GUISkin VGS64;
	public ca_h_fire_p ca_h_fire_p_go;
	/// <summary>
	/// Indexes 1 to 3 are drawn over the three upgrade choice buttons in DoUpWindow; index 0 is not
	/// read here.
	/// </summary>
	public Texture2D[] towericons;
	public Vector3 AttackPoint = new Vector3();
	
	public string tname;
	public string targets_av;
	public string attack_type_str;
	public string tdesc;
	public string AoE;

	public float AttackTimer;
	public float AttackCD;
	
	/// <summary>
	/// Previewed upgrade choice: 0 none, 1 the towers[2] tower, 2 the towers[3] tower, 3 the
	/// towers[4] tower; CANCEL resets it to 0.
	/// </summary>
	public int updesc;
	public int price_lv1;
	public int price;
	public int sellprice;
	public int range;
	public int attack_type;
	public int damage;
	
	public bool isselected = false;
	public bool do_up_window = false;

	Rect windowRect;
	
	RaycastHit hit;
	
	public AudioClip[] ca_h_fire_tower_sounds;
	
	public GameObject target;
	/// <summary>
	/// Index 0 is spawned in this tower's place on sale, index 1 is the collider a touch must hit
	/// to select this tower, and indexes 2 to 4 supply the upgrade prefabs and their preview stats.
	/// </summary>
	public GameObject[] towers;
	
	public GameObject Range_Circle;
	public ParticleEmitter[] fx;
	
	range_circle rc;
	
	ca_h_fire_tower_lv2 ca_h_ft_lv2;
	ca_h_fire_tower_lv2_b1 ca_h_ft_lv2_b1;
	ca_h_fire_tower_lv2_b2 ca_h_ft_lv2_b2;
	
	ca_tower_accesor cta;
	
	void Awake()
	{
		// Left half of the screen at full height; both panels draw into this rect.
		windowRect = new Rect(0, 0, Screen.width / 2, Screen.height);
		
	    rc = GetComponentInChildren<range_circle>();
		rc.renderer.enabled = false;

        cta = GetComponent<ca_tower_accesor>();
        // Pushed here in Awake so the values are in place when Start calls cta.Cast.
        cta.tower_AttackCD = AttackCD;
        cta.towerDamage = damage;

        // The circle is scaled by range on x and z only, flattened to 0 on y.
        Range_Circle.transform.localScale = new Vector3(range, 0, range);
		
		
		// These components are read only to preview their stats and to clone them on upgrade.
		ca_h_ft_lv2 = towers[2].gameObject.GetComponent<ca_h_fire_tower_lv2>();
		ca_h_ft_lv2_b1 = towers[3].gameObject.GetComponent<ca_h_fire_tower_lv2_b1>();
		ca_h_ft_lv2_b2 = towers[4].gameObject.GetComponent<ca_h_fire_tower_lv2_b2>();
	}
	
	void Start()
	{
		// Heights up to 480 get 20, 481 to 600 get 24 and 601 to 800 get 30; above 800 no branch
		// runs and guiFontSize keeps its default of 0.
		if (Screen.height <= 480) {
		guiFontSize = 20;
		}
		if (Screen.height <= 600 && Screen.height >= 481) {
		guiFontSize = 24;
		}
		if (Screen.height <= 800 && Screen.height >= 601) {
		guiFontSize = 30;
		}

        cta.Cast();

		// Projectiles spawn 2 units up at the tower's x and z, fixed once here.
		AttackPoint = new Vector3(transform.position.x, 2, transform.position.z);
	}
	
	void FixedUpdate()
	{
        // A target tagged Dead is replaced in the same step as a missing one.
        if (target == null || target.tag == "Dead")
        {
            target = GetClosestTarget(transform.position);
        }

        if (target != null)
        {
            // Firing needs the timer to be exactly 0. The decrement below overshoots past zero and
            // the clamp further down restores 0, so each shot comes on the step after the
            // countdown crosses zero: roughly AttackCD seconds plus up to one fixed step.
            if (AttackTimer == 0)
            {
                Attack();
                AttackTimer = cta.AttackCD;
            }
            // The range check runs after the shot, so a target that has left range can still
            // receive this step's projectile before it is released.
            float distance = Vector3.Distance(target.transform.position, transform.position);

            if (distance > range)
            {
                target = null;
            }

            // Clamped only while a target exists, so with no target the timer can stay below zero.
            // Because this clamp follows the fire check, the first shot at a newly found target
            // then waits one more step.
            if (AttackTimer < 0)
            {
                AttackTimer = 0;
            }
        }

        if (AttackTimer > 0)
        {
            // Inside FixedUpdate, Time.deltaTime yields the fixed step length.
            AttackTimer -= Time.deltaTime;
        }
        
		if (Input.touchCount > 0) {
			if (Input.GetTouch(0).phase == TouchPhase.Ended) {
				// Selecting sets buildmenu true, so this check stops a second tower's panel from
				// opening while one is already shown.
				if( !ca_GameCore.buildmenu && ca_GameCore.select_index == 0)
				{
					Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
                	
                    if(Physics.Raycast(ray,out hit)) 
                    {
                    	if(hit.collider.gameObject == towers[1])
                    	{
                    		// Camera goes straight overhead at height 13 with free movement off,
                    		// until a panel's CLOSE or SELL restores it.
                    		ca_GameCore._camera.transform.position = new Vector3 (transform.position.x,13,transform.position.z);
                            ca_GameCore._camera.transform.rotation = Quaternion.Euler(90,0,0);
		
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
    	// Layer mask 1<<8 limits the search to colliders on layer 8 within range.
    	Collider[] overlaps = Physics.OverlapSphere(position, range, 1<<8);

    	if (overlaps.Length == 0) {
    	return null;
    	}

    	float distance = Mathf.Infinity;
    	GameObject closestObject = null;

    	foreach(Collider col in overlaps) {
    		Transform t = col.transform;
			// Squared distances keep the same ordering as real ones without a square root; on a
			// tie the first collider found is kept because the test is strict.
			float d = (t.position - position).sqrMagnitude;
    	
    			if (d < distance) {
    			distance = d;
    			closestObject = col.gameObject;
    			}
    	}
    	return closestObject;
    }
    
    void Attack()
	{
	audio.PlayOneShot(ca_h_fire_tower_sounds[0]);

    // The clone carries this tower's attack type, the current target, the damage value from cta,
    // and this object as owner.
    ca_h_fire_p ca_h_fire_p_go_instance = (ca_h_fire_p)Instantiate(ca_h_fire_p_go, AttackPoint, transform.rotation);
	ca_h_fire_p_go_instance.attacktype = attack_type;
	ca_h_fire_p_go_instance.target = target;
	ca_h_fire_p_go_instance.damage = cta.Damage;
	ca_h_fire_p_go_instance.owner = this.gameObject;
	}

	void OnGUI() {
	 
	  GUI.skin = VGS64;
	
	  GUI.skin.label.fontSize = guiFontSize;
	  GUI.skin.button.fontSize = guiFontSize;
	    
	    
	    if(isselected == true)
		{
  		// Both panels use window ID 0; the buttons switch between the two flags so only one panel
  		// is shown at a time.
  		GUI.Window (0, windowRect, DoTowerWindow, string.Empty);
  		}

  		if(do_up_window == true)
  		{
  		GUI.Window (0, windowRect, DoUpWindow, string.Empty);
  		}
	}
	
	void DoTowerWindow(int windowID)
	{
		GUILayout.BeginVertical();
		// Bracketed figures are the values cta reports, shown beside the base inspector values.
		GUILayout.Label(tname + "\n\n" +
		"Attack Type: " + attack_type_str + "\n" + 
		"Damage: " + damage + "("+cta.Damage+")" + "\n" +
		"Reload Time: " + AttackCD + "("+cta.AttackCD+")" + "\n" +
		"Range: " + range + "\n" +
		"AoE: " + AoE + "\n" + 
		tdesc);
		
		// UPGRADE only swaps panels; the camera and buildmenu stay as they are.
		if (GUI.Button(new Rect(Screen.width*0.04f,Screen.height*0.73f,Screen.width*0.12f,Screen.height*0.2f), "UPGRADE"))
		{
		isselected = false;
		do_up_window = true;
		}
		
		if (GUI.Button(new Rect(Screen.width*0.18f,Screen.height*0.73f,Screen.width*0.12f,Screen.height*0.2f), "SELL\n" + sellprice))
		{
		ca_GameCore.towersSold++;
		
		// The sold count lives in slot 15 of AchievementWindow.KilledCreeps and is written to
		// PlayerPrefs under TowersSold.
		AchievementWindow.KilledCreeps[15]++;
		PlayerPrefs.SetInt("TowersSold", AchievementWindow.KilledCreeps[15]);
		
		// towers[0] is spawned at this tower's position before gold is paid and this object is
		// destroyed.
		Instantiate(towers[0], transform.position, transform.rotation);
		ca_GameCore.gold += sellprice;
		
		ca_GameCore.buildmenu = false;
		ca_GameCore.cameramove = true;
		
		// Restores the roaming camera: height ca_GameCore.scaleInt, 2 units back on z, pitched 63
		// degrees.
		ca_GameCore._camera.transform.position = new Vector3 (transform.position.x, ca_GameCore.scaleInt, transform.position.z - 2);
        ca_GameCore._camera.transform.rotation = Quaternion.Euler (63, 0, 0);
        
		isselected = false;
		
		Destroy (gameObject);
		}
		
		if (GUI.Button(new Rect(Screen.width*0.32f,Screen.height*0.73f,Screen.width*0.12f,Screen.height*0.2f), "CLOSE"))
		{
		ca_GameCore.buildmenu = false;
		ca_GameCore.cameramove = true;
		
		isselected = false;
		rc.renderer.enabled = false;
		
		ca_GameCore._camera.transform.position = new Vector3 (transform.position.x, ca_GameCore.scaleInt, transform.position.z - 2);
        ca_GameCore._camera.transform.rotation = Quaternion.Euler (63, 0, 0);
		}
		GUILayout.EndVertical();
	}
	
	void DoUpWindow(int windowID)
	{
		// The buttons have empty captions and the DrawTexture after each paints the icon over the
		// same rect. The left slot selects updesc 2 and the middle slot selects updesc 1.
		if (GUI.Button(new Rect(Screen.width*0.05f,Screen.height*0.04f,Screen.width*0.12f,Screen.height*0.2f), ""))
		{
		updesc = 2;
		}
		
		GUI.DrawTexture(new Rect(Screen.width*0.05f,Screen.height*0.04f,Screen.width*0.12f,Screen.height*0.2f), towericons[1]);
		
		
		
		if (GUI.Button(new Rect(Screen.width*0.19f,Screen.height*0.04f,Screen.width*0.12f,Screen.height*0.2f), ""))
		{
		updesc = 1;
		}
		
		GUI.DrawTexture(new Rect(Screen.width*0.19f,Screen.height*0.04f,Screen.width*0.12f,Screen.height*0.2f), towericons[2]);
		
		
		
		if (GUI.Button(new Rect(Screen.width*0.33f,Screen.height*0.04f,Screen.width*0.12f,Screen.height*0.2f), ""))
		{
		updesc = 3;
		}
		
		GUI.DrawTexture(new Rect(Screen.width*0.33f,Screen.height*0.04f,Screen.width*0.12f,Screen.height*0.2f), towericons[3]);
		
		// Each preview shows this tower's value, then an arrow, then the chosen prefab's value;
		// only choice 3 also gives the prefab's AoE.
		if(updesc == 1)
		{
		GUI.Label(new Rect(Screen.width*0.04f,Screen.height*0.25f,Screen.width*0.4f,Screen.height*0.5f), ca_h_ft_lv2.tname + "\n\n" +
		"Attack Type: " + attack_type_str + "\n" + 
		"Damage: " + damage + "("+cta.Damage+")-->" + ca_h_ft_lv2.damage + "\n" +
		"Reload Time: " + AttackCD + "("+cta.AttackCD+")-->" + ca_h_ft_lv2.AttackCD + "\n" +
		"Range: " + range + "-->" + ca_h_ft_lv2.range + "\n" +
		"AoE: " + AoE);
		}
		
		if(updesc == 2)
		{
		GUI.Label(new Rect(Screen.width*0.04f,Screen.height*0.25f,Screen.width*0.4f,Screen.height*0.5f), ca_h_ft_lv2_b1.tname + "\n\n" +
		"Attack Type: " + attack_type_str + "\n" + 
		"Damage: " + damage + "("+cta.Damage+")-->"  + ca_h_ft_lv2_b1.damage + "\n" +
		"Reload Time: " + AttackCD + "("+cta.AttackCD+")-->"  + ca_h_ft_lv2_b1.AttackCD + "\n" +
		"Range: " + range + "-->"  + ca_h_ft_lv2_b1.range + "\n" +
		"AoE: " + AoE);
		}
		
		if(updesc == 3)
		{
		GUI.Label(new Rect(Screen.width*0.04f,Screen.height*0.25f,Screen.width*0.4f,Screen.height*0.5f), ca_h_ft_lv2_b2.tname + "\n\n" +
		"Attack Type: " + attack_type_str + "\n" + 
		"Damage: " + damage + "("+cta.Damage+")-->"  + ca_h_ft_lv2_b2.damage + "\n" +
		"Reload Time: " + AttackCD + "("+cta.AttackCD+")-->"  + ca_h_ft_lv2_b2.AttackCD + "\n" +
		"Range: " + range + "-->"  + ca_h_ft_lv2_b2.range + "\n" +
		"AoE: " + AoE + "-->"  + ca_h_ft_lv2_b2.AoE);
		}
		
		if(updesc > 0)
		{
		if(updesc == 1)
		{
		// GUI.Button is evaluated first, so the button always draws, and a click with too little
		// gold does nothing. The cost is this tower's price, whichever choice is shown.
		if (GUI.Button(new Rect(Screen.width*0.04f,Screen.height*0.76f,Screen.width*0.12f,Screen.height*0.2f), "Upgrade\n"+price+"G") && ca_GameCore.gold >= price)
		{
		AchievementWindow.KilledCreeps[16]++;
		PlayerPrefs.SetInt("TowersUpgraded", AchievementWindow.KilledCreeps[16]);
		
		ca_GameCore.gold -= price;
		
		// Instantiate runs the clone's Awake, which hides its range circle, so rc is enabled again
		// afterwards. Setting isselected opens the new tower's panel at once, and buildmenu stays
		// true for it.
		ca_h_fire_tower_lv2 ca_h_ft_lv2_instance = (ca_h_fire_tower_lv2)Instantiate(ca_h_ft_lv2, transform.position, transform.rotation);
		ca_h_ft_lv2_instance.isselected = true;
		ca_h_ft_lv2_instance.audio.PlayOneShot(ca_h_fire_tower_sounds[1]);
		ca_h_ft_lv2_instance.rc.renderer.enabled = true;
		
		// fx[0] spawns at the tower's ground position.
		Instantiate(fx[0], transform.position, transform.rotation);
		
		Destroy (this.gameObject);
		}
		}
		
		if(updesc == 2)
		{
		if (GUI.Button(new Rect(Screen.width*0.04f,Screen.height*0.76f,Screen.width*0.12f,Screen.height*0.2f), "Upgrade\n"+price+"G") && ca_GameCore.gold >= price)
		{
		AchievementWindow.KilledCreeps[16]++;
		PlayerPrefs.SetInt("TowersUpgraded", AchievementWindow.KilledCreeps[16]);
		
		ca_GameCore.gold -= price;
		
		ca_h_fire_tower_lv2_b1 ca_h_ft_lv2_b1_instance = (ca_h_fire_tower_lv2_b1)Instantiate(ca_h_ft_lv2_b1, transform.position, transform.rotation);
		ca_h_ft_lv2_b1_instance.isselected = true;
		ca_h_ft_lv2_b1_instance.audio.PlayOneShot(ca_h_fire_tower_sounds[1]);
		ca_h_ft_lv2_b1_instance.rc.renderer.enabled = true;
		
		Instantiate(fx[0], transform.position, transform.rotation);
		
		Destroy (this.gameObject);
		}
		}
		
		if(updesc == 3)
		{
		if (GUI.Button(new Rect(Screen.width*0.04f,Screen.height*0.76f,Screen.width*0.12f,Screen.height*0.2f), "Upgrade\n"+price+"G") && ca_GameCore.gold >= price)
		{
		AchievementWindow.KilledCreeps[16]++;
		PlayerPrefs.SetInt("TowersUpgraded", AchievementWindow.KilledCreeps[16]);
		
		ca_GameCore.gold -= price;
		
		ca_h_fire_tower_lv2_b2 ca_h_ft_lv2_b2_instance = (ca_h_fire_tower_lv2_b2)Instantiate(ca_h_ft_lv2_b2, transform.position, transform.rotation);
		ca_h_ft_lv2_b2_instance.isselected = true;
		ca_h_ft_lv2_b2_instance.audio.PlayOneShot(ca_h_fire_tower_sounds[1]);
		ca_h_ft_lv2_b2_instance.rc.renderer.enabled = true;
		
		Instantiate(fx[0], transform.position, transform.rotation);
		
		Destroy (this.gameObject);
		}
		}
		}
		
		// CANCEL clears the preview and returns to the info panel.
		if (GUI.Button(new Rect(Screen.width*0.32f,Screen.height*0.76f,Screen.width*0.12f,Screen.height*0.2f), "CANCEL"))
		{
		updesc = 0;
		isselected = true;
		do_up_window = false;
		}
	}
}
