/*
 * Runs the second-level fire tower with the same targeting, firing and touch selection as the
 * first level. It differs in having a float range and a single panel that also offers the upgrade.
 * Awake copies AttackCD and damage into the sibling ca_tower_accesor before Start calls its Cast,
 * and the projectile and panel read the values cta reports. The panel previews the towers[2]
 * prefab's stats; upgrading clones that prefab in place, selling spawns towers[0], and both
 * destroy this object.
 */
using UnityEngine;

public class ca_h_fire_tower_lv2 : MonoBehaviour
{
	
	int guiFontSize; 
	
	public GUISkin VGS64;
	
	public ca_h_fire_p ca_h_fire_p_go;
	public Vector3 AttackPoint = new Vector3();
	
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
	
	public bool isselected = false;

	Rect windowRect;
	
	RaycastHit hit;
	
	public AudioClip[] ca_h_fire_tower_sounds;
	
	public GameObject target;
	public GameObject[] towers;
	
	public GameObject Range_Circle;
	public ParticleEmitter[] fx;
	
	/// <summary>
	/// Public so the first-level tower can show this circle right after instantiating it.
	/// </summary>
	public range_circle rc;

    ca_h_fire_tower_lv3 ca_h_ft_lv3;
	
	ca_tower_accesor cta;

    void Awake()
    {
        windowRect = new Rect(0, 0, Screen.width / 2, Screen.height);
		
	    rc = GetComponentInChildren<range_circle>();
		rc.renderer.enabled = false;
		
		cta = GetComponent<ca_tower_accesor>();
        cta.tower_AttackCD = AttackCD;
        cta.towerDamage = damage;

        // The float range scales the circle on x and z directly.
        Range_Circle.transform.localScale = new Vector3(range, 0, range);
		
		// towers[2] is both the preview source and the prefab cloned on upgrade.
		ca_h_ft_lv3 = towers[2].gameObject.GetComponent<ca_h_fire_tower_lv3>();
    }
	
	void Start()
	{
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

		AttackPoint = new Vector3(transform.position.x, 2, transform.position.z);
	}
	
	void FixedUpdate()
	{

        if (target == null || target.tag == "Dead")
        {
            target = GetClosestTarget(transform.position);
        }

        if (target != null)
        {
            // Same exact-zero firing rule as the first level: the countdown overshoots below zero
            // and the clamp below sets it back to 0 for the next step.
            if (AttackTimer == 0)
            {
                Attack();
                AttackTimer = cta.AttackCD;
            }
            float distance = Vector3.Distance(target.transform.position, transform.position);

            // Targets are acquired within range but only dropped beyond range plus 0.3, so an
            // enemy right at the edge is not released and reacquired on alternating steps.
            if (distance > range + 0.3f) //추가 사정거리
            {
                target = null;
            }

            if (AttackTimer < 0)
            {
                AttackTimer = 0;
            }
        }
        if (AttackTimer > 0)
        {
            AttackTimer -= Time.deltaTime;
        }

		if (Input.touchCount > 0) {
			if (Input.GetTouch(0).phase == TouchPhase.Ended) {
				if( !ca_GameCore.buildmenu && ca_GameCore.select_index == 0)
				{
					Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
                	
                    if(Physics.Raycast(ray,out hit)) 
                    {
                    	// towers[1] is the collider that selects this tower.
                    	if(hit.collider.gameObject == towers[1])
                    	{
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
    	// The search uses layer 8 and the plain range, without the 0.3 margin.
    	Collider[] overlaps = Physics.OverlapSphere(position, range, 1<<8);

    	if (overlaps.Length == 0) {
    	return null;
    	}

    	float distance = Mathf.Infinity;
    	GameObject closestObject = null;

    	foreach(Collider col in overlaps) {
    		Transform t = col.transform;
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
  		GUI.Window (0, windowRect, DoTowerWindow, string.Empty);
  		}
	}
	
	void DoTowerWindow(int windowID)
	{

		GUILayout.BeginVertical();
		// Arrows lead from the current values, with cta's figures in brackets, to the towers[2]
		// prefab's values.
		GUILayout.Label(tname + "\n\n" +
		"Attack Type: " + attack_type_str + "\n" + 
		"Damage: " + damage + "("+cta.Damage+")-->" + ca_h_ft_lv3.damage + "\n" +
		"Reload Time: " + AttackCD + "("+cta.AttackCD+")-->" + ca_h_ft_lv3.AttackCD + "\n" +
		"Range: " + range + "-->" + ca_h_ft_lv3.range + "\n" +
		"AoE: " + AoE + "\n" + 
		tdesc);
		
		// Charged this tower's own price; a click is ignored when gold is short, though the button
		// still draws.
		if (GUI.Button(new Rect(Screen.width*0.04f,Screen.height*0.73f,Screen.width*0.12f,Screen.height*0.2f), "UPGRADE\n"+price+"G") && ca_GameCore.gold >= price)
		{
		AchievementWindow.KilledCreeps[16]++;
		PlayerPrefs.SetInt("TowersUpgraded", AchievementWindow.KilledCreeps[16]);
		
		ca_GameCore.gold -= price;
		
		// The clone's Awake hides its circle during Instantiate, so the circle is re-enabled here
		// along with isselected, which opens the next tower's panel while buildmenu stays true.
		ca_h_fire_tower_lv3 ca_h_ft_lv3_instance = (ca_h_fire_tower_lv3)Instantiate(ca_h_ft_lv3, transform.position, transform.rotation);
		ca_h_ft_lv3_instance.isselected = true;
		ca_h_ft_lv3_instance.audio.PlayOneShot(ca_h_fire_tower_sounds[1]);
		ca_h_ft_lv3_instance.rc.renderer.enabled = true;
		
		// The effect spawns at AttackPoint, 2 units up, rather than at ground level.
		Instantiate(fx[0], AttackPoint, transform.rotation);
		
		Destroy (this.gameObject);
		}
		
		if (GUI.Button(new Rect(Screen.width*0.18f,Screen.height*0.73f,Screen.width*0.12f,Screen.height*0.2f), "SELL\n" + sellprice))
		{
		ca_GameCore.towersSold++;
		
		// The sale counter in slot 15 is saved as TowersSold.
		AchievementWindow.KilledCreeps[15]++;
		PlayerPrefs.SetInt("TowersSold", AchievementWindow.KilledCreeps[15]);
		
		Instantiate(towers[0], transform.position, transform.rotation);
		ca_GameCore.gold += sellprice;
		
		ca_GameCore.buildmenu = false;
		ca_GameCore.cameramove = true;

        // The camera returns to the roaming view at scaleInt height, 2 units back, pitched 63
        // degrees.
        ca_GameCore._camera.transform.position = new Vector3(transform.position.x, ca_GameCore.scaleInt, transform.position.z - 2);
        ca_GameCore._camera.transform.rotation = Quaternion.Euler(63, 0, 0);
		
		Destroy (this.gameObject);
		}
		
		if (GUI.Button(new Rect(Screen.width*0.32f,Screen.height*0.73f,Screen.width*0.12f,Screen.height*0.2f), "CLOSE"))
		{
		ca_GameCore.buildmenu = false;
		ca_GameCore.cameramove = true;
		
		isselected = false;
		// Hiding the circle and clearing isselected closes the panel on the next GUI pass.
		rc.renderer.enabled = false;

        ca_GameCore._camera.transform.position = new Vector3(transform.position.x, ca_GameCore.scaleInt, transform.position.z - 2);
        ca_GameCore._camera.transform.rotation = Quaternion.Euler(63, 0, 0);
		}
		
		GUILayout.EndVertical();
	}

}
