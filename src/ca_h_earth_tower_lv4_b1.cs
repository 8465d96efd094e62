/*
 * Runs one tower in a Unity tower-defence game. Each physics step, FixedUpdate picks the closest
 * creep on layer 8 within range, counts down an attack timer, and calls Attack. Attack turns the
 * ca_tower_accesor damage into cdamage using the target's armor and the learned skill, then
 * applies it. Tapping the tower moves the camera above it and opens a window. That window shows
 * the tower's stats and offers sell and close buttons. The skill window, opened from it, writes
 * the chosen skill number into skill, which Attack reads on later hits.
 */
using UnityEngine;

public class ca_h_earth_tower_lv4_b1 : MonoBehaviour {
	
	public GUISkin VGS64;
	
	int guiFontSize;
	
	public int exp;
	public int exp_max;
	
	public Texture2D[] skillicons;	

	public Vector3 AttackPoint;
	
	public string tname;
	public string targets_av;
	public string attack_type_str;
	
	public string tdesc;
	
	public string AoE;
	
	public float AttackTimer;
	public float AttackCD;
	
	public int sellprice;
	
	public float range;
	public int attack_type;
	public int damage;
	
	public int cdamage;
	
	public bool isselected;
	bool skillwindow;
	
	Rect windowRect;
	
	RaycastHit hit;
	
	public AudioClip[] ca_h_earth_tower_sounds;

	public GameObject target;
	public GameObject[] towers;
	
	ca_skill_et_slow csets;
	
	public int skill;
	public int skilltolearn;
	public string skilldesc;
	
	public GameObject Range_Circle;
	
	public ParticleEmitter[] fx;
	
	public range_circle rc;
	public level_up lu;
	
	h_tower_place htp;
	h_tower_place_2 htp2;
	
	ca_creep_params CP;
	
	int roll;
	
	ca_tower_accesor cta;

	void Awake () {
		
		windowRect = new Rect(0, 0, Screen.width/2, Screen.height);
		
		rc = GetComponentInChildren(typeof(range_circle)) as range_circle;
		rc.renderer.enabled = false;
		
		// Copies the inspector values for cooldown and damage into the accessor; Attack later
		// reads cta.Damage, not damage.
		cta = GetComponent(typeof(ca_tower_accesor)) as ca_tower_accesor;
		cta.tower_AttackCD = AttackCD;
		cta.towerDamage = damage;
		
		lu = GetComponentInChildren(typeof(level_up)) as level_up;
		lu.renderer.enabled = false;
		
		// Scales the circle on x and z only, so its size tracks the range value directly.
		Range_Circle.transform.localScale = new Vector3(range,0,range);
		
		htp2 = GetComponentInChildren(typeof(h_tower_place_2)) as h_tower_place_2;
		}
	
	void Start () {
		// These ranges cover heights up to 800 only; on a taller screen guiFontSize stays 0, and
		// OnGUI writes that 0 into both styles.
		if(Screen.height <= 480)
		{
			guiFontSize = 20;
		}
		if(Screen.height <= 600 && Screen.height >= 481 )
		{
			guiFontSize = 24;
		}
		if(Screen.height <= 800 && Screen.height >= 601 )
		{
			guiFontSize = 30;
		}
		
		cta.Cast();
				
		// htp is only fetched here, so FixedUpdate, which uses it, depends on Start having run
		// first.
		htp = GetComponentInChildren(typeof(h_tower_place)) as h_tower_place;
	}
	
	void FixedUpdate () {
		
		// A destroyed creep compares equal to null, and one tagged Dead is dropped as well, so
		// either case triggers a new search.
		if(target == null || target.tag == "Dead")
		{
			// Setting 0.2 here means a newly found target is first hit only after the timer counts
			// down from 0.2 to exactly 0.
			AttackTimer = 0.2f;
			htp.particleSystem.enableEmission = false;
			
			target = GetClosestTarget (transform.position); // target assign
			
			// The looping sound starts only when a target was found and nothing is playing, so it
			// is not restarted on every reacquire.
			if(!audio.isPlaying && target != null)
			{
				audio.clip = ca_h_earth_tower_sounds[0];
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
			
				CP = target.GetComponent(typeof(ca_creep_params)) as ca_creep_params;
				
				// The timer must be exactly 0 to fire. For example, with a 0.02 step a timer at
				// 0.01 drops to -0.01. It is clamped to 0 on the next step, and the attack happens
				// on the step after that.
				if(AttackTimer == 0)
				{
					Attack(); // атака
					
					AttackTimer = AttackCD;
					}
				
				htp.particleSystem.enableEmission = true;
				htp2.transform.LookAt(target.transform.collider.bounds.center);

				float distance = Vector3.Distance (target.transform.position, transform.position); // Distance between target & T
				
				// The extra 0.3 lets a creep drift slightly past the search radius before it is
				// dropped. The next step then searches again.
				if(distance > range + 0.3f) // if out of range
					{
					target = null; // target = null
					}
				
				if(AttackTimer < 0) // if attacktimer < 0
					{
					AttackTimer = 0; // attacktimer = 0
					}
				
				if(AttackTimer > 0) // if attacktimer >0
					{
					AttackTimer -= Time.deltaTime; // attacktimer --
					}
			}
			
		// Attack can overshoot exp_max when a kill reward is added, and this clamp pulls it back.
		// The equality checks below need that clamp.
		if(exp > exp_max) {
			exp = exp_max;
		}
		
		if(Input.touchCount > 0)
		{
			// The tap is ignored while buildmenu is set, so only one tower can open its menu at a
			// time until close or sell clears the flag.
			if(Input.GetTouch(0).phase == TouchPhase.Ended && !ca_GameCore.buildmenu && ca_GameCore.select_index == 0)
			{
			
				Ray ray;
				
				ray = Camera.main.ScreenPointToRay (Input.GetTouch(0).position);
			
				if(Physics.Raycast(ray,out hit))
				{
					// Only a hit on the towers[1] object selects this tower; towers[0] is used
					// instead as the object spawned on sale.
					if(hit.collider.gameObject == towers[1]) // if we press on it
					{
				
					// The camera is placed at height 13 above the tower and pitched 90 degrees to
					// look straight down.
					ca_GameCore._camera.transform.position = new Vector3(transform.position.x,13,transform.position.z);
					ca_GameCore._camera.transform.rotation = Quaternion.Euler(90,0,0);
							
					ca_GameCore.buildmenu = true;
					ca_GameCore.cameramove = false;
					isselected = true;
					rc.renderer.enabled = true;
					}
				}
			}
		}
		
		// The level_up renderer is shown only while experience is full and no skill has been
		// learned.
		if(exp == exp_max && skill != 0)
		{
			lu.renderer.enabled = false;
		}
		
		if(exp == exp_max && skill == 0)
		{
			lu.renderer.enabled = true;
		}
	}
	
	GameObject GetClosestTarget (Vector3 position) {
		// 1 << 8 limits the search to layer 8. An empty result returns null, which leaves the
		// tower idle.
		Collider[] targets = Physics.OverlapSphere (position,range,1 << 8); // получаем всех в радиусе 8 слоя
		
		if(targets.Length == 0) return null;
		
		float closest = Mathf.Infinity; // дистанция - бесконечность
		GameObject tr = null; // найденная цель
		float distance; // дисстанс
		Transform trans; // transform находимых
		
		foreach (Collider trs in targets) // для каждого в массиве
			{
			 trans = trs.transform; // получаем их transform
			 // Squared distances keep the same order as real distances without a square root. Ties
			 // keep the first collider found.
			 distance = (trans.position - position).sqrMagnitude; // получаем дисстанс
			 if (distance < closest) // если находимые ближе к башне чем бесконечность
				{
				 closest = distance; // closest = distance
				 tr = trs.gameObject; // выбираем нашего врага
				}
			}
		 return tr; // и возвращаем его
	}
	
	void Attack () 
	{
			// Every branch starts from cta.Damage reduced by armor_p, then scales it by armor
			// type: types 0 and 2 use 1x, type 1 uses 0.5x, type 3 uses 2x and type 4 uses 1.5x.
			// For example, with Damage 40 and armor_p 0.25, types 0 and 2 give 30, type 1 gives 15
			// and type 3 gives 60. An armor type outside 0 to 4 leaves cdamage at the previous
			// hit's value.
			if(skill == 0)
			{
				if(CP.armor_type == 0)
				{
				cdamage = Mathf.RoundToInt(cta.Damage- (cta.Damage* CP.armor_p));
				}
				
				else if(CP.armor_type == 1)
				{
				cdamage = Mathf.RoundToInt((cta.Damage- (cta.Damage* CP.armor_p))*0.5f);
				}
				
				else if(CP.armor_type == 2)
				{
				cdamage = Mathf.RoundToInt(cta.Damage- (cta.Damage* CP.armor_p));
				}
				
				else if(CP.armor_type == 3)
				{
				cdamage = Mathf.RoundToInt((cta.Damage- (cta.Damage* CP.armor_p))*2.0f);
				}
				
				else if(CP.armor_type == 4)
				{
				cdamage = Mathf.RoundToInt((cta.Damage- (cta.Damage* CP.armor_p))*1.5f);
				}
			}
			
			else if(skill >0)
			{
				if(skill == 1)
				{
					if(CP.armor_type == 0)
					{
						// The first hit adds the ca_skill_et_slow component; later hits call
						// CastUpdate on the existing one. Damage is the same as with no skill.
						if(target.GetComponent(typeof(ca_skill_et_slow)) == null)
						{
							target.AddComponent<ca_skill_et_slow>();
						}
						else if(target.GetComponent(typeof(ca_skill_et_slow)) != null)
						{
						csets = target.GetComponent(typeof(ca_skill_et_slow)) as ca_skill_et_slow;
						csets.CastUpdate();
						}
						cdamage = Mathf.RoundToInt(cta.Damage- (cta.Damage* CP.armor_p));
					}
					
					else if(CP.armor_type == 1)
					{
						if(target.GetComponent(typeof(ca_skill_et_slow)) == null)
						{
							target.AddComponent<ca_skill_et_slow>();
						}
						else if(target.GetComponent(typeof(ca_skill_et_slow)) != null)
						{
						csets = target.GetComponent(typeof(ca_skill_et_slow)) as ca_skill_et_slow;
						csets.CastUpdate();
						}
						cdamage = Mathf.RoundToInt((cta.Damage- (cta.Damage* CP.armor_p))*0.5f);
					}
					
					else if(CP.armor_type == 2)
					{
						if(target.GetComponent(typeof(ca_skill_et_slow)) == null)
						{
							target.AddComponent<ca_skill_et_slow>();
						}
						else if(target.GetComponent(typeof(ca_skill_et_slow)) != null)
						{
						csets = target.GetComponent(typeof(ca_skill_et_slow)) as ca_skill_et_slow;
						csets.CastUpdate();
						}
						cdamage = Mathf.RoundToInt(cta.Damage- (cta.Damage* CP.armor_p));
					}
					
					else if(CP.armor_type == 3)
					{
						if(target.GetComponent(typeof(ca_skill_et_slow)) == null)
						{
							target.AddComponent<ca_skill_et_slow>();
						}
						else if(target.GetComponent(typeof(ca_skill_et_slow)) != null)
						{
						csets = target.GetComponent(typeof(ca_skill_et_slow)) as ca_skill_et_slow;
						csets.CastUpdate();
						}
						cdamage = Mathf.RoundToInt((cta.Damage- (cta.Damage* CP.armor_p))*2.0f);
					}
					
					else if(CP.armor_type == 4)
					{
						if(target.GetComponent(typeof(ca_skill_et_slow)) == null)
						{
							target.AddComponent<ca_skill_et_slow>();
						}
						else if(target.GetComponent(typeof(ca_skill_et_slow)) != null)
						{
						csets = target.GetComponent(typeof(ca_skill_et_slow)) as ca_skill_et_slow;
						csets.CastUpdate();
						}
						cdamage = Mathf.RoundToInt((cta.Damage- (cta.Damage * CP.armor_p))*1.5f);
					}
			}
			
			else if(skill == 2)
			{
				// Skill 2 skips armor_p and applies only the armor-type multiplier; with Damage
				// 40, type 4 gives 60.
				if(CP.armor_type == 0)
				{
					cdamage = Mathf.RoundToInt(cta.Damage);
				}
				
				else if(CP.armor_type == 1)
				{
					cdamage = Mathf.RoundToInt(cta.Damage*0.5f);
				}
				
				else if(CP.armor_type == 2)
				{
					cdamage = Mathf.RoundToInt(cta.Damage);
				}
				
				else if(CP.armor_type == 3)
				{
					cdamage = Mathf.RoundToInt(cta.Damage*2.0f);
				}
				
				else if(CP.armor_type == 4)
				{
					cdamage = Mathf.RoundToInt(cta.Damage*1.5f);
				}
			}
			
			else if(skill == 3)
			{
				// Random.Range with integer bounds returns 0 to 99. A roll of 25 or less covers 26
				// of those values, and that case doubles the already rounded damage, for example
				// 30 becoming 60.
				roll = Random.Range(0,100);
				
				if(roll <= 25)
				{
				
					if(CP.armor_type == 0)
					{
					cdamage = Mathf.RoundToInt(cta.Damage- (cta.Damage* CP.armor_p));
					cdamage = cdamage*2;
					}
					
					if(CP.armor_type == 1)
					{
					cdamage = Mathf.RoundToInt((cta.Damage- (cta.Damage* CP.armor_p))*0.5f);
					cdamage = cdamage*2;
					}
					
					if(CP.armor_type == 2)
					{
					cdamage = Mathf.RoundToInt(cta.Damage- (cta.Damage* CP.armor_p));
					cdamage = cdamage*2;
					}
					
					if(CP.armor_type == 3)
					{
					cdamage = Mathf.RoundToInt((cta.Damage- (cta.Damage* CP.armor_p))*2.0f);
					cdamage = cdamage*2;
					}
					
					if(CP.armor_type == 4)
					{
					cdamage = Mathf.RoundToInt((cta.Damage- (cta.Damage* CP.armor_p))*1.5f);
					cdamage = cdamage*2;
					}
				}
				
				else if(roll >= 26)
				{
					if(CP.armor_type == 0)
					{
					cdamage = Mathf.RoundToInt(cta.Damage- (cta.Damage* CP.armor_p));
					}
					
					if(CP.armor_type == 1)
					{
					cdamage = Mathf.RoundToInt((cta.Damage- (cta.Damage* CP.armor_p))*0.5f);
					}
					
					if(CP.armor_type == 2)
					{
					cdamage = Mathf.RoundToInt(cta.Damage- (cta.Damage* CP.armor_p));
					}
					
					if(CP.armor_type == 3)
					{
					cdamage = Mathf.RoundToInt((cta.Damage- (cta.Damage* CP.armor_p))*2.0f);
					}
					
					if(CP.armor_type == 4)
					{
					cdamage = Mathf.RoundToInt((cta.Damage- (cta.Damage* CP.armor_p))*1.5f);
					}
			}
			}
		}
		
		// The damage is applied before the health check, so the reward below is granted on the hit
		// that drops curHP to 0 or below.
		CP.AdjustCurrentHealth(cdamage);
		
		if(CP.curHP <= 0 && exp < exp_max)
		{
		 exp += CP.Exp_Reward;
		}
	}
	
	void OnGUI()
	{
	// The skin's label and button font sizes are rewritten on every OnGUI call from the value
	// Start chose.
	GUI.skin = VGS64;
	
    GUI.skin.label.fontSize = guiFontSize;
    GUI.skin.button.fontSize = guiFontSize;
		
	if(isselected)
		{
		// The tower window and the skill window swap isselected and skillwindow, so normally only
		// one of them is drawn.
		GUI.Window(0,windowRect,DoTowerWindow, string.Empty);
		}
	
	if(skillwindow)
		{
		GUI.Window(0,windowRect,DoSkillWindow, string.Empty);
		}
	}
	
	 void DoTowerWindow (int windowID) {
	
	 GUILayout.BeginVertical();
	
		GUILayout.Label(tname + "\n\n" + "Attack Type: " + attack_type_str + "\nDamage: " + damage + "(" + cta.Damage + ")" + "\nReload Time: " + AttackCD+ "(" + AttackCD + ")" + "\nRange: " + range + "\nAoE: " + AoE + "\nExperience: " + exp + "/" + exp_max + "\n\n" + skilldesc);
		
		if(exp == exp_max)
		{
		// The button appears only at full experience, and clicking it acts only while no skill is
		// learned. The texture is drawn over the same rect, and after learning, skillicons[0]
		// holds the chosen skill's icon.
		if(GUI.Button(new Rect(Screen.width*0.04f, Screen.height*0.73f,Screen.width*0.12f,Screen.height*0.2f),"Learn\nSkill") && skill == 0)
			{
			isselected = false;
			skillwindow = true;
			}
		GUI.DrawTexture(new Rect(Screen.width*0.04f, Screen.height*0.73f,Screen.width*0.12f,Screen.height*0.2f),skillicons[0]);
		}
	 
	 
		if(GUI.Button(new Rect(Screen.width*0.18f, Screen.height*0.73f,Screen.width*0.12f,Screen.height*0.2f),"SELL\n" + sellprice))
			{
			// Selling bumps the session counter and the TowersSold achievement slot and saves that
			// slot to PlayerPrefs. It then spawns towers[0] in this tower's place and refunds
			// sellprice.
			ca_GameCore.towersSold++;
				
			AchievementWindow.KilledCreeps[15]++;
			PlayerPrefs.SetInt("TowersSold",AchievementWindow.KilledCreeps[15]);
			
			Instantiate(towers[0],transform.position,transform.rotation);
		
			ca_GameCore.gold += sellprice;
			
			ca_GameCore.buildmenu = false;
			ca_GameCore.cameramove = true;
			
			
			// This restores the map camera: height scaleInt, 2 units behind the tower on z,
			// pitched 63 degrees. The same pose is used by CLOSE.
			ca_GameCore._camera.transform.position = new Vector3(transform.position.x,ca_GameCore.scaleInt,transform.position.z-2);
			ca_GameCore._camera.transform.rotation = Quaternion.Euler(63,0,0);
			
			isselected = false;
			
			// The camera and flag changes are made before Destroy, because this object, and with
			// it the open window, goes away at the end of the frame.
			Destroy(gameObject);
			}
		
		if(GUI.Button(new Rect(Screen.width*0.32f, Screen.height*0.73f,Screen.width*0.12f,Screen.height*0.2f),"CLOSE"))
			{
			ca_GameCore.buildmenu = false;
			ca_GameCore.cameramove = true;
			isselected = false;
			rc.renderer.enabled = false;
			

			ca_GameCore._camera.transform.position = new Vector3(transform.position.x,ca_GameCore.scaleInt,transform.position.z-2);
			ca_GameCore._camera.transform.rotation = Quaternion.Euler(63,0,0);
			}
		
		
	 GUILayout.EndVertical();
}

	void DoSkillWindow (int windowID) {

		// Each of the three buttons only previews a choice by setting skilltolearn and its
		// description; nothing is learned until the Learn button is pressed.
		if(GUI.Button(new Rect(Screen.width*0.05f, Screen.height*0.07f,Screen.width*0.12f,Screen.height*0.2f),string.Empty))
			{
			skilltolearn = 1;
			skilldesc = "Biting Sand \nThis skill allows to slow an enemy by 10% during attack";
			}
		GUI.DrawTexture(new Rect(Screen.width*0.05f, Screen.height*0.07f,Screen.width*0.12f,Screen.height*0.2f),skillicons[1]);
		
		if(GUI.Button(new Rect(Screen.width*0.19f, Screen.height*0.07f,Screen.width*0.12f,Screen.height*0.2f),string.Empty))
			{
			skilltolearn = 2;
			skilldesc = "Magic Sand \nThis skill allows to ignore an enemy armor";
			}
		GUI.DrawTexture(new Rect(Screen.width*0.19f, Screen.height*0.07f,Screen.width*0.12f,Screen.height*0.2f),skillicons[2]);
		
		if(GUI.Button(new Rect(Screen.width*0.33f, Screen.height*0.07f,Screen.width*0.12f,Screen.height*0.2f),string.Empty))
			{
			skilltolearn = 3;
			skilldesc = "Rough Sand \nThis skill allows to inflict 2x damage with 25% chance";
			}
		GUI.DrawTexture(new Rect(Screen.width*0.33f, Screen.height*0.07f,Screen.width*0.12f,Screen.height*0.2f),skillicons[3]);
		
		
		GUI.Label(new Rect(Screen.width*0.04f, Screen.height*0.3f, Screen.width*0.4f,Screen.height*0.3f),skilldesc);
		
		if(skilltolearn >0)
		{
		if(GUI.Button(new Rect(Screen.width*0.04f, Screen.height*0.73f,Screen.width*0.12f,Screen.height*0.2f),"Learn\nSkill"))
			{
			// Committing copies the previewed number into skill, which changes Attack's branch on
			// the next hit. It also returns to the tower window.
			skill = skilltolearn;
					
			skillwindow = false;
			isselected = true;
					
			skillicons[0] = skillicons[skilltolearn];
			}
		}
		
		if(GUI.Button(new Rect(Screen.width*0.32f, Screen.height*0.73f,Screen.width*0.12f,Screen.height*0.2f),"CANCEL"))
			{
			isselected = true;
			skillwindow = false;
			// skilldesc is not cleared here, so the last previewed text still shows in the tower
			// window's label.
			skilltolearn = 0;
			}
	}
}
