/*
 * A Unity tower behaviour. Each physics step it keeps a target: the nearest collider on layer 8
 * within range. It counts AttackTimer down and calls Attack, which applies armor-scaled damage to
 * the target's ca_creep_params and adds experience when the hit kills. A touch on towers[1] opens
 * a tower window drawn in OnGUI, with Sell and Close buttons. Once exp equals exp_max, that window
 * leads to a skill window where one of three skills is chosen, and the chosen skill changes how
 * Attack computes damage. The code shares the static ca_GameCore fields (buildmenu, cameramove,
 * _camera, gold) with the rest of the game.
 */
using UnityEngine;

public class ca_h_air_tower_lv4_b1 : MonoBehaviour
{
	private int guiFontSize;
	public GUISkin VGS64;
	
	/// <summary>
	/// Percent roll from 0 to 99, used only by skills 1 and 3.
	/// </summary>
	private int roll;
	
	/// <summary>
	/// FixedUpdate clamps exp to exp_max. The level-up marker and the Learn Skill button both test
	/// for exact equality with exp_max.
	/// </summary>
	public int exp;
	public int exp_max;
	
	// tower stats
	public Texture2D[] skillicons;
	
	public Vector3 AttackPoint;
	
	// tower
	public string tname;
	public string targets_av;
	public string attack_type_str;
	public string tdesc;
	public string AoE;
	/// <summary>
	/// Seconds left until the next shot. Attack fires only on a step where this is exactly 0.
	/// </summary>
	public float AttackTimer; 
	public float AttackCD;
	public int sellprice;
	
	public float range;
	
	public int attack_type;
	public int damage;
	/// <summary>
	/// Damage of the most recent shot. For an armor type outside 0 to 4 it is not recomputed, so
	/// the previous value is dealt again.
	/// </summary>
	public int cdamage;
	
	public bool isselected;
	private bool skillwindow;
	
	private Rect windowRect;
	
	private RaycastHit hit;
	
	// tower sounds
	public AudioClip[] ca_h_air_tower_sounds;
	
	//look for targets
	public GameObject target; 
	
	/// <summary>
	/// Index 0 is the object spawned in place when the tower is sold. Index 1 is the collider a
	/// touch ray must hit to select this tower.
	/// </summary>
	public GameObject[] towers;
	/// <summary>
	/// A value of 0 means no skill has been learned yet. skilltolearn holds the pending choice from
	/// the skill window.
	/// </summary>
	public int skill;
	public int skilltolearn;
	public string skilldesc;
	public GameObject Range_Circle;
	
	public ParticleEmitter[] fx;
	
	public range_circle rc;
	public level_up lu;
	private h_tower_place htp;
	private h_tower_place_2 htp2;
	
	private ca_creep_params CP;
	
	private ca_tower_accesor cta;
	
	
	void Awake()
	{
		windowRect = new Rect(0, 0, Screen.width / 2, Screen.height); 
		
		rc=GetComponentInChildren<range_circle>();
		rc.renderer.enabled=false;
		
		
		
		cta = GetComponent<ca_tower_accesor>();
		// Copies the inspector values into the accessor before Start calls cta.Cast(). Attack and
		// the window read cta.Damage, not damage.
		cta.tower_AttackCD = AttackCD;
		cta.towerDamage = damage;
		
		lu=GetComponentInChildren<level_up>();
		lu.renderer.enabled=false;
		
		
		// The range circle is scaled on x and z by range, with y flattened to 0.
		Range_Circle.transform.localScale = new Vector3(range, 0, range);
		
		
		htp2 = GetComponentInChildren<h_tower_place_2>();
		

	}
	void Start ()
	{
		// Screen heights above 800 leave guiFontSize at 0, which Unity's GUIStyle treats as the
		// font's default size.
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
		
		
		// htp is first assigned here, so FixedUpdate's use of it depends on Start having run.
		htp = GetComponentInChildren<h_tower_place>();
		
		
		
	}
	
	
	
	// main tower logic
	void FixedUpdate ()
	{
		


		
		//look for target if it doesn't exist
	    if (target == null || target.tag == "Dead") 
		{
			
			// Delay before the first shot at a new target. With a 0.02 s fixed step, 0.2 takes
			// about ten steps to go below zero, one more step to clamp to 0, and the shot fires on
			// the step after that.
			AttackTimer = 0.2f;
			htp.particleSystem.enableEmission=false;
			
	        target = GetClosestTarget(transform.position);
			
			// The looping sound starts only when a target is found and no clip is playing. It
			// stops when the search finds nothing.
			if (!audio.isPlaying && target!=null)
			{
				audio.clip = ca_h_air_tower_sounds[0];
				audio.loop=true;
				audio.Play();
				
			}
			
			if (target==null)
			{
				audio.Stop();
			}
			
			
			
	    }
		
		//if destination exist
	    if (target != null) 
		{
			
			CP = target.GetComponent<ca_creep_params>(); 
			
			
	        // The shot check runs before the countdown. A timer that crosses below zero is clamped
	        // to 0 on the next step and fires on the step after, so shots come slightly slower
	        // than AttackCD.
	        if (AttackTimer == 0) 
			{
		        Attack();
		        AttackTimer = AttackCD;
	        }
			
			htp.particleSystem.enableEmission=true;
			
			// Aims the h_tower_place_2 child at the minimum corner of the target collider's
			// bounds, so the target must have a collider.
			htp2.transform.LookAt(target.transform.collider.bounds.min);
			
			float dist = Vector3.Distance(target.transform.position, transform.position);
			
			
			// The target is kept until it is 0.3 beyond range, which stops it from being dropped
			// and re-acquired right at the edge.
			if (dist > range + 0.3f) 
			{
	            target = null;
	        }
			
			
	        if (AttackTimer < 0f) 
			{
		        AttackTimer = 0;
	        }
			
			
	        if (AttackTimer > 0) 
			{
				AttackTimer -= Time.deltaTime;
	        }
	    }
		
		
		if (exp>exp_max)
		{
			exp=exp_max;
		}
		
		
		
		if  (Input.touchCount > 0)  
		{
		
			
		
			
			// A selection counts only when a touch ends while no build menu is open and
			// select_index is 0.
			if ( Input.GetTouch(0).phase == TouchPhase.Ended && !ca_GameCore.buildmenu && ca_GameCore.select_index == 0)
			{
				Ray ray = Camera.main.ScreenPointToRay (Input.GetTouch(0).position);
				if (Physics.Raycast (ray, out hit))
				{
					if (hit.collider.gameObject == towers[1]) 
					{
						// Moves the camera to look straight down on the tower from height 13 while
						// the menu is open.
						ca_GameCore._camera.transform.position = new Vector3(transform.position.x, 13, transform.position.z);
						ca_GameCore._camera.transform.rotation = Quaternion.Euler(90, 0, 0);
						ca_GameCore.buildmenu = true;
						ca_GameCore.cameramove= false;
						isselected=true;
						rc.renderer.enabled=true;
					} 
				}
			}
		}
		
		// The level-up marker shows only when exp is full and no skill has been learned.
		if (exp==exp_max && skill!=0)
		{
			lu.renderer.enabled=false;
		}
		
		if (exp==exp_max && skill==0)
		{
			
			lu.renderer.enabled=true;
		}
		
		

	}
	
	
	
	
	
	//closest target
    GameObject GetClosestTarget(Vector3 position) 
	{
		
        // The mask 1 << 8 limits the search to layer 8. With no hits the method returns null, and
        // FixedUpdate then stops the sound.
        Collider[] nearbyTargets = Physics.OverlapSphere(position, range, 1 << 8);
		
        if (nearbyTargets.Length == 0) 
		{
			return null;
		}
		
        float closestDistSqr = Mathf.Infinity;
        GameObject closestTarget = null;
		
		float distSqr;
		Transform t;
		
		foreach (Collider c in nearbyTargets) 
		{
	        t = c.transform;
	        // Squared distances are enough to compare which collider is closer, so no square root
	        // is needed.
	        distSqr = (t.position - position).sqrMagnitude;
			
	        if (distSqr < closestDistSqr) 
			{
		        closestDistSqr = distSqr;
		        closestTarget = c.gameObject;
	        }

        }
		
		return closestTarget;
    }
	
	// damage depends on armor type and learned skill
	void Attack ()
	{
		// Armor multipliers are 1.5 for type 1, 0.5 for type 2, 2 for type 4, and 1 for types 0
		// and 3. Any other type skips the damage calculation.
		bool knownArmor = true;
		float armorMultiplier = 1f;
		
		if (CP.armor_type == 1)
		{
			armorMultiplier = 1.5f;
		}
		else if (CP.armor_type == 2)
		{
			armorMultiplier = 0.5f;
		}
		else if (CP.armor_type == 4)
		{
			armorMultiplier = 2f;
		}
		else if (CP.armor_type != 0 && CP.armor_type != 3)
		{
			knownArmor = false;
		}
		
		if (knownArmor)
		{
			// armor_p is a fractional reduction applied before the multiplier. For example, Damage
			// 40, armor_p 0.25 and type 1 gives (40 − 10) × 1.5 = 45.
			int armoredDamage = Mathf.RoundToInt((cta.Damage - cta.Damage * CP.armor_p) * armorMultiplier);
			
			if (skill == 1)
			{
				roll = Random.Range(0, 100);
				cdamage = armoredDamage;
				// Random.Range(0, 100) returns 0 to 99, so this test passes for six of the hundred
				// values.
				if (roll <= 5)
				{
					// Turns the creep to face the tower and sets knockback flags 0 and 2 on it.
					CP.transform.LookAt(transform.position);
					CP.knockback[0] = true;
					CP.knockback[2] = true;
				}
			}
			else if (skill == 2)
			{
				// Skill 2 ignores armor_p but keeps the armor-type multiplier. For example, Damage
				// 40 against type 2 gives 20.
				cdamage = Mathf.RoundToInt(cta.Damage * armorMultiplier);
			}
			else if (skill == 3)
			{
				roll = Random.Range(0, 100);
				cdamage = armoredDamage;
				// This test passes for 26 of the 100 roll values. Doubling is applied after
				// rounding, so 45 becomes 90.
				if (roll <= 25)
				{
					cdamage = cdamage * 2;
				}
			}
			else if (skill == 0)
			{
				cdamage = armoredDamage;
			}
		}
		
		CP.AdjustCurrentHealth(cdamage);
		
		// Experience is added only when this hit leaves curHP at or below 0 while exp is below
		// max. Any overshoot is clamped in the next FixedUpdate.
		if (CP.curHP <= 0 && exp < exp_max)
		{
			exp += CP.Exp_Reward;
		}

		Debug.Log (cdamage);
		
	}
	
	void OnGUI ()
	{
		GUI.skin = VGS64;
		GUI.skin.label.fontSize = guiFontSize;
		GUI.skin.button.fontSize = guiFontSize;	
		
		if (isselected)
		{
			// Both windows use ID 0. The buttons switch isselected and skillwindow together, so
			// normally only one of them is set.
			GUI.Window(0, windowRect, DoTowerWindow,string.Empty);
			
		}
		
		if (skillwindow)
		{
			GUI.Window(0, windowRect, DoSkillWindow,string.Empty);
			
		}

	}
	
	
	
	void DoTowerWindow (int windowID)
	{
		GUILayout.BeginVertical();

		
		GUILayout.Label (tname + "\n\n" +
		                 "Attack Type: " + attack_type_str +  "\n" +
						 "Damage: " + damage + "(" + cta.Damage + ")" + "\n" +
		                 "Reload Time: " + AttackCD + "(" + AttackCD + ")" +  "\n" +
		                 "Range: " + range +  "\n" +
						 "AoE: " + AoE +  "\n" +
						 "Experience: " + exp + "/" + exp_max +  "\n"  +
		                 "\n" + skilldesc);
		
		
		if (exp==exp_max)
		{
			// A click leads on to the skill window only while skill is 0. The texture drawn over
			// the button is skillicons[0], which learning a skill replaces.
			if (GUI.Button(new Rect(Screen.width*0.04f,Screen.height*0.73f,Screen.width*0.12f,Screen.height*0.2f),"Learn\nSkill"  ) && skill==0)
			{
				
				isselected=false;
				skillwindow=true;	
			}
			
			GUI.DrawTexture(new Rect(Screen.width*0.04f,Screen.height*0.73f,Screen.width*0.12f,Screen.height*0.2f), skillicons[0]);
		}
		
		
		if (GUI.Button(new Rect(Screen.width*0.18f,Screen.height*0.73f,Screen.width*0.12f,Screen.height*0.2f),"SELL\n" + sellprice     ))
		{
			// The sold count is kept in KilledCreeps[15] and saved under "TowersSold".
			ca_GameCore.towersSold++;
			AchievementWindow.KilledCreeps[15]++;
			PlayerPrefs.SetInt("TowersSold", AchievementWindow.KilledCreeps[15]);
	
		
			// towers[0] takes this tower's position and rotation before this object is destroyed
			// and sellprice is added to gold.
			Instantiate(towers[0], transform.position, transform.rotation);
			ca_GameCore.gold += sellprice;
			ca_GameCore.buildmenu = false;
			ca_GameCore.cameramove = true;
			// Restores the angled camera at height scaleInt, 2 units back from the tower on z.
			ca_GameCore._camera.transform.position = new Vector3(transform.position.x,ca_GameCore.scaleInt,transform.position.z - 2);
			ca_GameCore._camera.transform.rotation = Quaternion.Euler(63f, 0, 0);
			isselected=false;
			Destroy(gameObject);
		}
		
		
		if (GUI.Button(new Rect(Screen.width*0.32f,Screen.height*0.73f,Screen.width*0.12f,Screen.height*0.2f),"CLOSE"))
		{
			ca_GameCore.buildmenu = false;
			ca_GameCore.cameramove = true;
			isselected=false;
			rc.renderer.enabled=false;
			ca_GameCore._camera.transform.position = new Vector3(transform.position.x,ca_GameCore.scaleInt,transform.position.z - 2);
			ca_GameCore._camera.transform.rotation = Quaternion.Euler(63f, 0, 0);
		}
		
		
		GUILayout.EndVertical();
		
	}
	
	
	void DoSkillWindow (int windowID)
	{	

		// The three skill buttons have empty labels, and their icons are drawn over them
		// afterwards. Clicking one only sets the pending choice and its description.
		if (GUI.Button(new Rect(Screen.width*0.05f,Screen.height*0.07f,Screen.width*0.12f,Screen.height*0.2f),string.Empty))
		{
			skilltolearn=1;
			skilldesc = "Repulsive Wind \nThis skill allows to push away an enemy from the tower with "+ "5% chance" ;

		}
		GUI.DrawTexture(new Rect(Screen.width*0.05f,Screen.height*0.07f,Screen.width*0.12f,Screen.height*0.2f), skillicons[1]);
		
		if (GUI.Button(new Rect(Screen.width*0.19f,Screen.height*0.07f,Screen.width*0.12f,Screen.height*0.2f),string.Empty))
		{
			skilltolearn=2;
			skilldesc = "Piercing Wind \nThis skill allows to ignores an enemy armor"   ;
		}
		GUI.DrawTexture(new Rect(Screen.width*0.19f,Screen.height*0.07f,Screen.width*0.12f,Screen.height*0.2f), skillicons[2]);
		
		if (GUI.Button(new Rect(Screen.width*0.33f,Screen.height*0.07f,Screen.width*0.12f,Screen.height*0.2f),string.Empty))
		{
			skilltolearn=3;
			skilldesc = "Unrestrained Wind \nThis skill allows to inflict 2x damage with " + "25% chance" ;
		}
		GUI.DrawTexture(new Rect(Screen.width*0.33f,Screen.height*0.07f,Screen.width*0.12f,Screen.height*0.2f), skillicons[3]);
		
		GUI.Label(new Rect(Screen.width*0.04f,Screen.height*0.3f,Screen.width*0.4f,Screen.height*0.3f),skilldesc);
		
		
		
		
		
		// The Learn button appears only after a choice is made. It commits the skill, returns to
		// the tower window and copies that skill's icon into slot 0.
		if (skilltolearn>0 && GUI.Button(new Rect(Screen.width*0.04f,Screen.height*0.73f,Screen.width*0.12f,Screen.height*0.2f),"Learn\nSkill"))
		{
			
			skill=skilltolearn;
			skillwindow=false;
			isselected=true;
			skillicons[0]=skillicons[skilltolearn];
			
			
			
			
		}
		
		
		// Cancel clears the pending choice but leaves skilldesc, so the tower window still shows
		// the last description picked.
		if (GUI.Button(new Rect(Screen.width*0.32f,Screen.height*0.73f,Screen.width*0.12f,Screen.height*0.2f),"CANCEL"))
		{
			
			isselected=true;
			skillwindow=false;
			skilltolearn=0;
			
		}
	}
	
	
	
}
