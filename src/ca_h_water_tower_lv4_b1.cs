/*
 * Runs one water tower. Each physics step it picks the nearest creep on layer 8 within range and
 * counts down a reload timer. When the timer allows, it calls Attack, which turns cta's Damage
 * into cdamage using the creep's armor type, armor_p and the learned skill, then applies it and
 * collects experience on a kill. A touch ending on towers[1] opens a tower window through OnGUI
 * with stats, sell and close buttons. Once exp reaches exp_max with no skill learned, that window
 * leads to a skill window offering three skills. Selecting and selling also change the shared
 * ca_GameCore camera, build-menu and gold state.
 */
using UnityEngine;

public class ca_h_water_tower_lv4_b1 : MonoBehaviour 
{
	/// <summary>
	/// Set in Start from the screen height and applied to the label and button styles on every
	/// OnGUI call.
	/// </summary>
	private int guiFontSize;
	private ca_skill_wt_spiner caswts; 
	private int roll;
	public GUISkin VGS64;
	/// <summary>
	/// exp is capped at exp_max each FixedUpdate. Reaching exactly exp_max shows the level-up
	/// marker and the Learn Skill button.
	/// </summary>
	[Range(0f, 64f)] public int exp;
	[Range(0f, 64f)] public int exp_max;
	
	public Texture2D[] skillicons;
	
	public Vector3 AttackPoint;
	public string tname;
	public string targets_av;
	public string attack_type_str;
	public string tdesc;
	public string AoE;
	/// <summary>
	/// Seconds until the next shot. Attack runs only on a step where this is exactly 0 (see
	/// FixedUpdate).
	/// </summary>
	public float AttackTimer;
	public float AttackCD;
	public int sellprice;    
	
	public float range;
	public int attack_type;
	public int damage;
	/// <summary>
	/// Damage computed by the last Attack. If armor_type matches none of 0 to 4, the previous value
	/// is applied again.
	/// </summary>
	public int cdamage;
	public bool isselected = false;
	private bool skillwindow = false;
	private Rect windowRect;
	
	RaycastHit hit ;
	
	public AudioClip[] ca_h_water_tower_sounds;

	public GameObject target;
	/// <summary>
	/// towers[0] is spawned in this tower's place when it is sold. towers[1] is the object a touch
	/// must hit to select this tower.
	/// </summary>
	public GameObject[] towers;
	/// <summary>
	/// 0 means no skill is learned. Values 1 to 3 choose the branches in Attack and are set only
	/// from the skill window.
	/// </summary>
	public int skill;
	/// <summary>
	/// The choice pending in the skill window. Cancel resets it to 0; Learn keeps it.
	/// </summary>
	public int skilltolearn;
	public string skilldesc;
	public GameObject Range_Circle;

	public ParticleEmitter[] fx;
	public range_circle rc;
	public level_up lu;
	
	h_tower_place htp;
	h_tower_place_2 htp2;

	ca_creep_params CP;
	ca_tower_accesor cta;
	
	void Awake () 
	{
		// Left half of the screen at full height, shared by both windows.
		windowRect = new Rect(0, 0, Screen.width/2, Screen.height);
		rc = GetComponentInChildren<range_circle>();
		rc.renderer.enabled = false;
		
		cta = GetComponent<ca_tower_accesor>();
		// The inspector values are pushed into cta. Attack and the stat label read cta.Damage
		// rather than damage.
		cta.tower_AttackCD = AttackCD;
		cta.towerDamage = damage;
		
		lu  = GetComponentInChildren<level_up>();
		lu.renderer.enabled = false;
		
		// Only x and z are scaled, so the circle's ground radius follows range.
		Range_Circle.transform.localScale = new Vector3(range, 0, range);		
		htp2 = GetComponentInChildren<h_tower_place_2>();
	}
	
	void Start ()
	{		
		// Heights above 800 match none of these branches, so guiFontSize stays 0.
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
		htp = GetComponentInChildren<h_tower_place>();
	}
		
	void FixedUpdate() 
	{
		// A target tagged "Dead" is treated like a missing one, so the tower retargets at once.
		if(target == null || target.tag == "Dead")
		{	
			// Reset on every searching step, so a newly found target is first shot after this
			// short delay.
			AttackTimer = 0.2f;
			htp.particleSystem.enableEmission = false;
			target = GetClosestTarget(transform.position);
			
			// The looping clip starts only when a target was found and nothing is playing, so
			// switching between creeps does not restart it.
			if(!audio.isPlaying && target!=null)
			{
				audio.clip = ca_h_water_tower_sounds[0];
				audio.loop = true;
				audio.Play();
			}
			
			if(target==null)
			{
				audio.Stop();
			}
		}
		
		if(target != null)
		{
			CP = target.GetComponent<ca_creep_params>();
			
			// Order matters here: the zero check comes before the clamp and the decrement. With
			// AttackCD 1, the timer runs down past 0 to a small negative value. It is clamped to 0
			// on the next step and fires on the step after that, so each shot cycle lasts a little
			// more than AttackCD.
			if(AttackTimer == 0)
			{
				Attack();
				AttackTimer = AttackCD;
			}

			htp.particleSystem.enableEmission = true;
			// Aims the child at the minimum corner of the target collider's bounds.
			htp2.transform.LookAt(target.transform.collider.bounds.min);
												
			float distance = Vector3.Distance(target.transform.position,transform.position);
											
			// A target is dropped only when it is more than 0.3 units past range. The search on
			// the next step uses range alone.
			if(distance > range + 0.3f)
			{
				target = null;
			}
			
			if(AttackTimer < 0)
			{
				AttackTimer = 0;
			}
									
			if(AttackTimer > 0)
			{
				AttackTimer -= Time.deltaTime;
			}
		}

		if(exp > exp_max)
		{
			exp = exp_max;
		}
		
		// Only the first touch is read, and only when it ends while no build menu is open and
		// select_index is 0.
		if(Input.touchCount > 0)
		{
			if(Input.GetTouch(0).phase == TouchPhase.Ended && ca_GameCore.buildmenu == false && ca_GameCore.select_index == 0)
			{
				Ray ray = Camera.main.ScreenPointToRay (Input.GetTouch(0).position);
				if(Physics.Raycast(ray,out hit))
				{
					if(hit.collider.gameObject == towers[1])
					{
						// Moves the shared camera to height 12 straight above this tower, looking
						// down, and locks camera movement until Close or Sell.
						ca_GameCore._camera.transform.position = new Vector3(transform.position.x,12,transform.position.z);
						ca_GameCore._camera.transform.rotation = Quaternion.Euler(90,0,0);
						ca_GameCore.buildmenu = true;
						ca_GameCore.cameramove = false;
						isselected = true;
						rc.renderer.enabled = true;
					}
				}
			}
		}
		
		// The level-up marker shows while experience is full and no skill has been learned.
		// Learning a skill hides it.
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
		// 1 << 8 is a mask for layer 8 only. An empty result returns null, so FixedUpdate keeps
		// searching.
		Collider[] cols = Physics.OverlapSphere(position, range, 1 << 8);
				
		if(cols.Length == 0)
		{
			return null;
		}

		float closestSqrDist = Mathf.Infinity;
		GameObject closestObject = null;
		float sqrDist;
		Transform t;
		
		foreach(Collider c in cols)
		{
			t = c.transform;
			// Squared distances keep the same order as real distances without a square root. On a
			// tie, the collider found first wins.
			sqrDist = (t.position - position).sqrMagnitude;
			if(sqrDist < closestSqrDist)
			{
				closestSqrDist = sqrDist;
				closestObject = c.gameObject;
			}
		}
		return closestObject;
	}

	void Attack()
	{
		// Damage is first reduced by armor_p, then scaled by armor type: unarmored and magic ×1,
		// light ×2, medium ×1.5, heavy ×0.5, rounded once. With Damage 40 and armor_p 0.25, 40 −
		// 10 = 30, so light gives 60, medium 45 and heavy 15.
		if(skill == 0)
		{
			if(CP.armor_type == 0) ///unarmored
			{
				cdamage = Mathf.RoundToInt(cta.Damage - (cta.Damage * CP.armor_p));
			}
			else if(CP.armor_type == 1) ////light
			{
				cdamage = (Mathf.RoundToInt((cta.Damage - (cta.Damage * CP.armor_p))*2));
			}
			else if(CP.armor_type == 2) ///medium
			{
				cdamage = (Mathf.RoundToInt((cta.Damage - (cta.Damage * CP.armor_p))*1.5f));
			}
			else if(CP.armor_type == 3) ///heavy
			{
				cdamage = (Mathf.RoundToInt((cta.Damage - (cta.Damage * CP.armor_p))*0.5f));
			}
			else if(CP.armor_type == 4) ///magic-armor
			{
				cdamage = Mathf.RoundToInt(cta.Damage - (cta.Damage * CP.armor_p));
			}
		}
		
		else if(skill > 0)					
		{			
			if(skill == 1)
			{
				// Integer Random.Range excludes the upper bound, so roll is 0 to 99 and roll <= 2
				// holds for 3 of the 100 values.
				roll = Random.Range(0, 100);
				if(roll <= 2)
				{
					if(CP.armor_type == 0) ///unarmored
					{
						// The first proc on a creep adds the spin component. Later procs on the
						// same creep call CastUpdate on the existing one instead. Damage is the
						// same as without the skill.
						if(target.GetComponent<ca_skill_wt_spiner>() == null)
						{
							target.AddComponent<ca_skill_wt_spiner>();
						}
						else if(target.GetComponent<ca_skill_wt_spiner>() != null)
						{
							caswts = target.GetComponent<ca_skill_wt_spiner>();
							caswts.CastUpdate();
						}
						cdamage = Mathf.RoundToInt(cta.Damage - (cta.Damage * CP.armor_p));
					}

					else if(CP.armor_type == 1) ////light
					{
						if(target.GetComponent<ca_skill_wt_spiner>() == null)
						{
							target.AddComponent<ca_skill_wt_spiner>();
						}
						else if(target.GetComponent<ca_skill_wt_spiner>() != null)
						{
							caswts = target.GetComponent<ca_skill_wt_spiner>();
							caswts.CastUpdate();
						}
						cdamage = Mathf.RoundToInt((cta.Damage - (cta.Damage * CP.armor_p))*2);
					}

					else if(CP.armor_type == 2) ///medium
					{
						if(target.GetComponent<ca_skill_wt_spiner>() == null)
						{
							target.AddComponent<ca_skill_wt_spiner>();
						}
						else if(target.GetComponent<ca_skill_wt_spiner>() != null)
						{
							caswts = target.GetComponent<ca_skill_wt_spiner>();
							caswts.CastUpdate();
						}
						cdamage = Mathf.RoundToInt((cta.Damage - (cta.Damage * CP.armor_p))*1.5f);
					}

					else if(CP.armor_type == 3) ///heavy
					{
						if(target.GetComponent<ca_skill_wt_spiner>() == null)
						{
							target.AddComponent<ca_skill_wt_spiner>();
						}
						else if(target.GetComponent<ca_skill_wt_spiner>() != null)
						{
							caswts = target.GetComponent<ca_skill_wt_spiner>();
							caswts.CastUpdate();
						}
						cdamage = Mathf.RoundToInt((cta.Damage - (cta.Damage * CP.armor_p))*0.5f);
					}
	
					else if(CP.armor_type == 4) ///magic-armor
					{
						if(target.GetComponent<ca_skill_wt_spiner>() == null)
						{
							target.AddComponent<ca_skill_wt_spiner>();
						}
						else if(target.GetComponent<ca_skill_wt_spiner>() != null)
						{
							caswts = target.GetComponent<ca_skill_wt_spiner>();
							caswts.CastUpdate();
						}
						cdamage = Mathf.RoundToInt(cta.Damage - (cta.Damage * CP.armor_p));
					}
				}
				
				else if(roll >= 3)
				{
					if(CP.armor_type == 0) ///unarmored
					{
						cdamage = Mathf.RoundToInt(cta.Damage - (cta.Damage * CP.armor_p));
					}
					else if(CP.armor_type == 1) ////light
					{
						cdamage = (Mathf.RoundToInt((cta.Damage - (cta.Damage * CP.armor_p))*2));
					}
					else if(CP.armor_type == 2) ///medium
					{
						cdamage = (Mathf.RoundToInt((cta.Damage - (cta.Damage * CP.armor_p))*1.5f));
					}
					else if(CP.armor_type == 3) ///heavy
					{
						cdamage = (Mathf.RoundToInt((cta.Damage - (cta.Damage * CP.armor_p))*0.5f));
					}
					else if(CP.armor_type == 4) ///magic-armor
					{
						cdamage = Mathf.RoundToInt(cta.Damage - (cta.Damage * CP.armor_p));
					}
				}
			}
			
			else if(skill == 2)
			{
				// Skill 2 drops the armor_p reduction but keeps the type multiplier. Damage 40 on
				// medium gives 60 whatever armor_p is.
				if(CP.armor_type == 0) ///unarmored
				{
					cdamage = Mathf.RoundToInt(cta.Damage);
				}
				else if(CP.armor_type == 1) ////light
				{
					cdamage = Mathf.RoundToInt(cta.Damage * 2f);
				}
				else if(CP.armor_type == 2) ///medium
				{
					cdamage = Mathf.RoundToInt(cta.Damage * 1.5f);
				}
				else if(CP.armor_type == 3) ///heavy
				{
					cdamage = Mathf.RoundToInt(cta.Damage * 0.5f);
				}
				else if(CP.armor_type == 4) ///magic-armor
				{
					cdamage = Mathf.RoundToInt(cta.Damage);
				}
			}
			
			else if(skill == 3)	//25% attack chance
			{
				roll = Random.Range(0, 100);
				// roll 0 to 25 covers 26 of the 100 values. The doubling comes after rounding:
				// Damage 41 with armor_p 0.5 on heavy gives round(10.25) = 10, then 20.
				if(roll <= 25)
				{
					if(CP.armor_type == 0) ///unarmored
					{
						cdamage = Mathf.RoundToInt(cta.Damage - (cta.Damage * CP.armor_p));
						cdamage = cdamage * 2;
					}
					if(CP.armor_type == 1) ////light
					{
						cdamage = (Mathf.RoundToInt((cta.Damage - (cta.Damage * CP.armor_p))*2));
						cdamage = cdamage * 2;
					}
					if(CP.armor_type == 2) ///medium
					{
						cdamage = (Mathf.RoundToInt((cta.Damage - (cta.Damage * CP.armor_p))*1.5f));
						cdamage = cdamage * 2;
					}
					if(CP.armor_type == 3) ///heavy
					{
						cdamage = (Mathf.RoundToInt((cta.Damage - (cta.Damage * CP.armor_p))*0.5f));
						cdamage = cdamage * 2;
					}
					if(CP.armor_type == 4) ///magic-armor
					{
						cdamage = Mathf.RoundToInt(cta.Damage - (cta.Damage * CP.armor_p));
						cdamage = cdamage * 2;
					}
				}

				else if(roll >= 26)
				{
					if(CP.armor_type == 0) ///unarmored
					{
						cdamage = Mathf.RoundToInt(cta.Damage - (cta.Damage * CP.armor_p));
					}
					if(CP.armor_type == 1) ////light
					{
						cdamage = (Mathf.RoundToInt((cta.Damage - (cta.Damage * CP.armor_p))*2));
					}
					if(CP.armor_type == 2) ///medium
					{
						cdamage = (Mathf.RoundToInt((cta.Damage - (cta.Damage * CP.armor_p))*1.5f));
					}
					if(CP.armor_type == 3) ///heavy
					{
						cdamage = (Mathf.RoundToInt((cta.Damage - (cta.Damage * CP.armor_p))*0.5f));
					}
					if(CP.armor_type == 4) ///magic-armor
					{
						cdamage = Mathf.RoundToInt(cta.Damage - (cta.Damage * CP.armor_p));
					}
				}
			}
		}
		
		// Damage goes to the creep first; curHP is read afterwards to tell whether this shot
		// killed it.
		CP.AdjustCurrentHealth(cdamage);
		
		// Experience is added only while below exp_max, and any overshoot is trimmed by the clamp
		// in FixedUpdate. For example, exp 60 with exp_max 64 and reward 10 becomes 70, then 64.
		if(CP.curHP <= 0 && exp < exp_max)
		{
			exp = exp + CP.Exp_Reward;
		}
	}
	
	void OnGUI()
	{										
		GUI.skin = VGS64;
		GUI.skin.label.fontSize = guiFontSize;
		GUI.skin.button.fontSize = guiFontSize;
		
		if(isselected == true)
		{
			// Both windows use ID 0. The buttons set isselected and skillwindow so that only one
			// is true at a time.
			GUI.Window(0, windowRect, DoTowerWindow, string.Empty);			
		}
		
		if (skillwindow == true)
		{
			GUI.Window(0, windowRect, DoSkillWindow, string.Empty);			
		}
	}
	
	void DoTowerWindow(int windowID)
	{		
		GUILayout.BeginVertical();
		// The configured damage is shown with cta.Damage beside it in parentheses.
		GUILayout.Label(tname + "\n" + "\n" + "Attack Type: " + attack_type_str + "\n" + "Damage: " + damage + "(" + cta.Damage + ")" + "\n" + "Reload Time: " + AttackCD+ "("+AttackCD+")"+ "\n" + "Range: " + range + "\n" + "AoE: " + AoE + "\n" + "Experience: " + exp + "/" + exp_max + "\n\n" + skilldesc);
				
		if(exp == exp_max)
		{
			if(GUI.Button (new Rect (Screen.width*0.04f, Screen.height*0.73f, Screen.width*0.12f, Screen.height*0.2f), "Learn" + "\n" + "Skill"))
			{
				// Learn Skill opens the skill window only while no skill is learned. After that
				// the button still draws, showing the learned icon.
				if(skill == 0)
				{
					isselected = false;
					skillwindow = true;
				}			
			}
			// Drawn over the button, so the icon (replaced by the skill window on Learn) covers
			// its text.
			GUI.DrawTexture(new Rect (Screen.width*0.04f, Screen.height*0.73f, Screen.width*0.12f, Screen.height*0.2f), skillicons[0]);			
		}
		
		if(GUI.Button (new Rect (Screen.width*0.18f, Screen.height*0.73f, Screen.width*0.12f, Screen.height*0.2f), "SELL"+"\n"+sellprice))
		{
			// The sold count is kept in KilledCreeps[15] and saved to PlayerPrefs under
			// "TowersSold".
			ca_GameCore.towersSold++;
			AchievementWindow.KilledCreeps[15]++;
						
			PlayerPrefs.SetInt("TowersSold", AchievementWindow.KilledCreeps[15]);
			
			// Spawns towers[0] where this tower stands and credits sellprice. It then restores the
			// angled camera view used by Close and destroys this tower.
			Instantiate(towers[0], transform.position, transform.rotation);
			ca_GameCore.gold = ca_GameCore.gold + sellprice;
			ca_GameCore.buildmenu = false;
			ca_GameCore.cameramove = true;
			ca_GameCore._camera.transform.position = new Vector3(transform.position.x,8,transform.position.z-2);
			ca_GameCore._camera.transform.rotation = Quaternion.Euler(63,0,0);					
			isselected = false;
			Destroy(this.gameObject);
		}
		
		if(GUI.Button (new Rect (Screen.width*0.32f, Screen.height*0.73f, Screen.width*0.12f, Screen.height*0.2f), "CLOSE"))
		{
			ca_GameCore.buildmenu = false;
			ca_GameCore.cameramove = true;
			isselected = false;
			rc.renderer.enabled = false;
			ca_GameCore._camera.transform.position = new Vector3(transform.position.x,8,transform.position.z-2);
			ca_GameCore._camera.transform.rotation = Quaternion.Euler(63,0,0);					
		}
		GUILayout.EndVertical();
	}

	void DoSkillWindow(int windowID)
	{
		// Each icon button only stages a choice and its text. Nothing changes until Learn.
		if(GUI.Button (new Rect (Screen.width*0.05f, Screen.height*0.07f, Screen.width*0.12f, Screen.height*0.2f), skillicons[1]))
		{
			skilltolearn = 1;
			skilldesc = "Glacial Water \n" + "This skill allows to spin and glide an enemy with 10% chance for 2 seconds";
		}
		GUI.DrawTexture(new Rect (Screen.width*0.05f, Screen.height*0.07f, Screen.width*0.12f, Screen.height*0.2f), skillicons[1]);
		
		if(GUI.Button (new Rect (Screen.width*0.19f, Screen.height*0.07f, Screen.width*0.12f, Screen.height*0.2f), skillicons[2]))
		{
			skilltolearn = 2;
			skilldesc = "Sway of Water \n" + "This skill allows to ignore an enemy armor";
		}
		GUI.DrawTexture(new Rect (Screen.width*0.19f, Screen.height*0.07f, Screen.width*0.12f, Screen.height*0.2f), skillicons[2]);
		
		if(GUI.Button (new Rect (Screen.width*0.33f, Screen.height*0.07f, Screen.width*0.12f, Screen.height*0.2f), skillicons[3]))
		{
			skilltolearn = 3;
			skilldesc = "Might of Water \n" + "This skill allows to inflict 2x damage with 25% chance";
		}
		GUI.DrawTexture(new Rect (Screen.width*0.33f, Screen.height*0.07f, Screen.width*0.12f, Screen.height*0.2f), skillicons[3]);
		
		GUI.Label(new Rect (Screen.width*0.04f, Screen.height*0.3f, Screen.width*0.4f, Screen.height*0.2f), skilldesc);
		
		if(skilltolearn > 0)
		{
			if(GUI.Button (new Rect (Screen.width*0.04f, Screen.height*0.73f, Screen.width*0.12f, Screen.height*0.2f), "Learn" + "\n" + "Skill"))
			{
				// Commits the staged skill and returns to the tower window. The chosen icon is
				// copied into slot 0 for the tower window's skill button.
				skill = skilltolearn;
				skillwindow = false;
				isselected = true;
				skillicons[0] = skillicons[skilltolearn];
			}
		}
		
		// Cancel clears the staged choice but leaves skilldesc, so the tower window still shows
		// the last description viewed.
		if(GUI.Button (new Rect (Screen.width*0.32f, Screen.height*0.73f, Screen.width*0.12f, Screen.height*0.2f), "CANCEL"))
		{
			isselected = true;
			skillwindow = false;
			skilltolearn = 0;			
		}
		
	}
}
