/*
 * Runs a level-four tower that, each physics step, targets the nearest collider on layer mask 256
 * within range, fires a ca_h_air_p projectile when its attack timer reaches zero, and counts the
 * timer down. Reload time and damage come from a sibling ca_tower_accesor, which Awake seeds from
 * AttackCD and damage before Start calls Cast on it. A finished touch on towers[1] selects the
 * tower, moves the shared camera overhead and sets ca_GameCore flags. OnGUI then draws the info
 * window or the skill window, switching between them through isselected and skillwindow.
 */
using UnityEngine;

public class ca_h_air_tower_lv4 : MonoBehaviour {
	
	public int armor_reduce;
	
	int guiFontSize;
	
	public GUISkin VGS64;
	
	public int exp;
	public int exp_max;
	
	public Texture2D[] skillicons;
	
	public ca_h_air_p ca_h_air_p_go;
	public Vector3 AttackPoint;
	
	public string tname;
	public string targets_av;
	public string attack_type_str;
	public string tdesc;
	public string AoE;
	
	public float AttackTimer;
	public float AttackCD;
	
	
	public int sellprice;
	public int range;
	public int attack_type;
	public int damage;
	
	public bool isselected;
	bool skillwindow;
	Rect windowRect;
	
	
	
	RaycastHit hit;
	
	public AudioClip ca_h_air_tower_shoot;
	
	public GameObject target;
	
	public GameObject[] towers;
	
	public int skill;
	
	public int skilltolearn;
	public string skilldesc;
	
	public GameObject Range_Circle;
	
	public range_circle rc;
	
	public level_up lu;
	
	ca_tower_accesor cta;
	
	
	void Awake()
	{
		// Covers the left half of the screen at full height; both windows reuse this rect.
		windowRect = new Rect(0,0,Screen.width/2,Screen.height);
		
		// The range circle stays hidden until a touch selects the tower.
		rc = GetComponentInChildren<range_circle>();
		rc.renderer.enabled = false;
		
		cta = GetComponent<ca_tower_accesor>();
		// Attacks read the reload time and damage back from cta.AttackCD and cta.Damage, not from
		// these fields.
		cta.tower_AttackCD = AttackCD;
		cta.towerDamage = damage;
		
		lu = GetComponentInChildren<level_up>();
		lu.renderer.enabled = false;
		// Range sets both X and Z scale, and Y is flattened to 0; range 6 gives (6,0,6).
		Range_Circle.transform.localScale = new Vector3(range,0,range);
		
		
	}
	
	// Use this for initialization
	void Start () 
	{
	
		// Heights above 800 match no band, so guiFontSize keeps its default of 0.
		if (Screen.height<= 480) { guiFontSize = 20;}
		if (Screen.height<= 600 && Screen.height >= 481) { guiFontSize = 24;}
		if (Screen.height<= 800 && Screen.height >= 601) { guiFontSize = 30;}
		
		cta.Cast();
		
		// Computed once in Start at height 1.7 above the tower's X and Z, so it won't follow later
		// movement.
		AttackPoint = new Vector3(this.transform.position.x,1.7f,this.transform.position.z);
		
	}
	
	void FixedUpdate ()
	{
		
		//targeting and removing target
		if(target == null || target.tag == "Dead")
		{

			target = GetClosestTarget(transform.position);
			
		}
		
			
	
		
		if(target != null)
		{
			
			// Fires only at exactly 0. Timer 0.01 minus deltaTime 0.02 gives -0.01, the clamp
			// below sets 0 on the next step with a target, and the step after that attacks.
			if(AttackTimer == 0)
			{
								
				
				Attack();
				AttackTimer = cta.AttackCD;
				
			}
			
			
			
			float distance = Vector3.Distance(target.transform.position,transform.position);
			
			// A target out of range is dropped, and the next step searches again.
			if(distance > range)
			{
				
				target = null;
				
			}
			
			if(AttackTimer < 0)
			{
				
				AttackTimer = 0;
				
			}
		}
		
		
		
		if(AttackTimer > 0)
		{
		
			AttackTimer -= Time.deltaTime;
		
		}
		
		
		
		// Capping keeps exp able to equal exp_max, which the level-up and Learn Skill checks
		// require.
		if(exp > exp_max)
		{
			
			exp = exp_max;
			
		}
		
		if(Input.touchCount > 0)
		{
		
			// Reacts only to the first touch ending, while no build menu is open and select_index
			// is 0.
			if(Input.GetTouch(0).phase == TouchPhase.Ended && !ca_GameCore.buildmenu && ca_GameCore.select_index == 0)
			{
				
				
				Ray r = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
		
				if(Physics.Raycast(r,out hit))
				{
				
					if(hit.collider.gameObject == towers[1])
					{
						
						ca_GameCore._camera.transform.position = new Vector3(transform.position.x,13,transform.position.z);
		                ca_GameCore._camera.transform.rotation = Quaternion.Euler(90, 0, 0);
						
						ca_GameCore.buildmenu = true;
						ca_GameCore.cameramove = false;
						isselected = true;
						
						rc.renderer.enabled = true;
						
					}
					
				}
				
				
				
			}
		
		}
		
		// The level-up marker shows only while experience is full and no skill is learned.
		if(exp == exp_max && skill != 0)
		{
			
			lu.renderer.enabled = false;
			
		}

		if(exp == exp_max && skill == 0)
		{
			
			lu.renderer.enabled = true;
			
		}
	
	}
	
	GameObject GetClosestTarget(Vector3 position)
	{
		
		// Layer mask 256 selects layer 8; squared distances pick the nearest without square roots,
		// and null returns when nothing overlaps.
		Collider[] cols = Physics.OverlapSphere(position,range,256);
		
		if(cols.Length == 0)
		{
			
			return null;		
		}
		
		float minSqrDistance = Mathf.Infinity;
		
		GameObject closest = null;
		
		foreach (Collider col in cols)
		{
			
			Transform tr = col.transform;
			
			float sqrDistance = (tr.position - position).sqrMagnitude;
			
			if(sqrDistance < minSqrDistance)
			{
				minSqrDistance = sqrDistance;
				closest = col.gameObject;
			}
			
		}
		
		return closest;
		
	}
	
	void Attack()
	{
		
		audio.PlayOneShot(ca_h_air_tower_shoot);
		
		// Instantiating a component reference clones its GameObject and returns the copy's
		// component, so the cast holds.
		ca_h_air_p n = (ca_h_air_p)Instantiate(ca_h_air_p_go,AttackPoint,transform.rotation);
		
		n.armor_reduce = armor_reduce;
		n.attacktype = attack_type;
		
		n.target = target;
		n.skill = skill;
		n.damage = cta.Damage;
		
		n.owner = gameObject;
		
		
	}
	
	void OnGUI()
	{
		
		// Font sizes are written onto the shared skin asset on every OnGUI call.
		GUI.skin = VGS64;
		GUI.skin.label.fontSize = guiFontSize;
		GUI.skin.button.fontSize = guiFontSize;
		
		if(isselected)
		{
			
			// Both windows use ID 0; the flags are switched together, so only one shows at a time.
			GUI.Window (0, windowRect, DoTowerWindow, string.Empty);
			
		}
		
		if(skillwindow)
		{
			GUI.Window (0, windowRect, DoSkillWindow, string.Empty);
		}
		
	}
	
	void DoTowerWindow (int windowID)
	{
		
		
		GUILayout.BeginVertical();
			
		
		
		// Each stat shows the base value, then the accessor's value in parentheses.
		GUILayout.Label(tname + "\n\nAttack Type: " + attack_type_str + "\nDamage: " + damage + "("+ cta.Damage +")" + "\nReload Time: " + AttackCD + "("+ cta.AttackCD +")" +"\nRange: " + range + "\nAoE: " + AoE + "\nExperience: " + exp + "/" + exp_max + "\n\n" + skilldesc);
		
		if(exp == exp_max)
		{
			
			if(GUI.Button (new Rect(Screen.width*0.04f,Screen.height*0.73f,Screen.width*0.12f,Screen.height*0.2f), "Learn\nSkill"))
			{
				
				// Once a skill is learned the button stays but does nothing; its icon is drawn
				// over it below.
				if(skill == 0)
				{
					
					isselected = false;
					skillwindow = true;
					
				}
				
			}
			
			GUI.DrawTexture(new Rect(Screen.width*0.04f,Screen.height*0.73f,Screen.width*0.12f,Screen.height*0.2f),skillicons[0]);
			
			
		}
		
		
		
		if(GUI.Button (new Rect(Screen.width*0.18f,Screen.height*0.73f,Screen.width*0.12f,Screen.height*0.2f), "SELL\n" + sellprice + "G"))
		{
			
			ca_GameCore.towersSold++;
			// Slot 15 holds the sold-tower count, persisted under "TowersSold".
			AchievementWindow.KilledCreeps[15]++;
			PlayerPrefs.SetInt("TowersSold",AchievementWindow.KilledCreeps[15]);
			
			ca_GameCore.gold += sellprice;
			
			// Returns the camera to its tilted view, 2 units behind the tower at scaleInt height.
			ca_GameCore._camera.transform.position = new Vector3(transform.position.x,ca_GameCore.scaleInt,transform.position.z - 2);
            ca_GameCore._camera.transform.rotation = Quaternion.Euler(63, 0, 0);
			
			// towers[0] is spawned in place before this tower is destroyed.
			Instantiate(towers[0],transform.position,transform.rotation);
			
			ca_GameCore.buildmenu = false;
			ca_GameCore.cameramove = true;
			isselected = false;
			skillwindow = false;
			
			Destroy(this.gameObject);
			
		}
		
		if(GUI.Button (new Rect(Screen.width*0.32f,Screen.height*0.73f,Screen.width*0.12f,Screen.height*0.2f), "CLOSE"))
		{
			
			ca_GameCore._camera.transform.position = new Vector3(transform.position.x,ca_GameCore.scaleInt,transform.position.z - 2);
            ca_GameCore._camera.transform.rotation = Quaternion.Euler(63, 0, 0);
			
			ca_GameCore.buildmenu = false;
			ca_GameCore.cameramove = true;
			isselected = false;
			skillwindow = false;
			
			rc.renderer.enabled = false;
			
		}
		
		GUILayout.EndVertical();
		
	}
	
	void DoSkillWindow(int windowID)
	{
		
		// Each icon only stages a choice and its description; nothing is learned until Learn Skill
		// is pressed.
		if(GUI.Button (new Rect(Screen.width*0.05f,Screen.height*0.07f,Screen.width*0.12f,Screen.height*0.2f), skillicons[1]))
		{
			
			skilltolearn = 1;
			
			skilldesc = "Attractive Wind \n" +
						"This skill allows to attract an enemy to the tower with 25% chance";
			
		}
		
		GUI.DrawTexture(new Rect(Screen.width*0.05f,Screen.height*0.07f,Screen.width*0.12f,Screen.height*0.2f),skillicons[1]);
		
		if(GUI.Button (new Rect(Screen.width*0.19f,Screen.height*0.07f,Screen.width*0.12f,Screen.height*0.2f), skillicons[2]))
		{
			
			skilltolearn = 2;
			
			skilldesc = "Piercing Wind \n" +
						"This skill allows to ignores an enemy armor";
			
		}
		
		GUI.DrawTexture(new Rect(Screen.width*0.19f,Screen.height*0.07f,Screen.width*0.12f,Screen.height*0.2f),skillicons[2]);
		
		if(GUI.Button (new Rect(Screen.width*0.33f,Screen.height*0.07f,Screen.width*0.12f,Screen.height*0.2f), skillicons[3]))
		{
			
			skilltolearn = 3;
			
			skilldesc = "Unrestrained Wind \n" +
						"This skill allows to inflict 2x damage with 25% chance";
			
		}
		GUI.DrawTexture(new Rect(Screen.width*0.33f,Screen.height*0.07f,Screen.width*0.12f,Screen.height*0.2f),skillicons[3]);
		
		GUI.Label (new Rect(Screen.width*0.04f,Screen.height * 0.3f,Screen.width*0.4f,Screen.height*0.3f), skilldesc);
		
		if(skilltolearn > 0)
		{
			
			if(GUI.Button (new Rect(Screen.width*0.04f,Screen.height*0.73f,Screen.width*0.12f,Screen.height*0.2f), "Learn\nSkill"))
			{
				// A nonzero skill hides the level-up marker and blocks reopening this window, and
				// slot 0 takes the chosen icon for the info window.
				skill = skilltolearn;
				
				skillwindow = false;
				isselected = true;
				skillicons[0] = skillicons[skilltolearn];
			}
			
		}
		
		// Cancel clears the staged choice, but skilldesc keeps the last description, which the
		// info window still shows.
		if(GUI.Button (new Rect(Screen.width*0.32f,Screen.height*0.73f,Screen.width*0.12f,Screen.height*0.2f), "CANCEL"))
		{
			isselected = true;
			skillwindow = false;
			skilltolearn = 0;
		}
		
	}
	
	
}
