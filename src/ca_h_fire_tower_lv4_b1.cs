/*
 * Runs one tower: each physics step it picks the nearest collider on layer 8 within range, aims at
 * it, and fires on a cooldown, with damage set by the target's armor type and the tower's learned
 * skill. Awake caches child components and pushes AttackCD and damage into ca_tower_accesor, whose
 * Damage value Attack reads; Start then calls its Cast and fetches the h_tower_place child that
 * FixedUpdate uses for firing particles, so FixedUpdate depends on Start having run. Tapping the
 * tower opens an OnGUI window for stats and selling. Once exp reaches exp_max with no skill yet,
 * that window lets the player pick one of three skills, whose number becomes skill and changes
 * Attack's formula.
 */
using UnityEngine;

public class ca_h_fire_tower_lv4_b1 : MonoBehaviour {

	/// <summary>
	/// Set in Start from the screen height, and left at 0 on screens taller than 800 pixels.
	/// </summary>
	private int guiFontSize;
	private ca_skill_ft_melt_armor csftma;
	/// <summary>
	/// Holds a value from Random.Range(0,100), so 0 to 99 inclusive.
	/// </summary>
	private int roll;
	
	public GUISkin VGS64;
	
	/// <summary>
	/// FixedUpdate clamps exp to exp_max. Learning a skill unlocks only when exp equals exp_max
	/// exactly.
	/// </summary>
	public int exp, exp_max;
	
	public Texture2D[] skillicons;
	
	public Vector3 AttackPoint;
	public string tname, targets_av, attack_type_str, tdesc, AoE;
	/// <summary>
	/// AttackTimer counts down toward zero, and the tower fires when it is exactly zero. AttackCD
	/// is the reload value it restarts from.
	/// </summary>
	public float AttackTimer, AttackCD;
	
	public int sellprice;
	public float range;
	/// <summary>
	/// cdamage is set only when armor_type is 0 to 4, so any other type reuses the previous hit's
	/// value.
	/// </summary>
	public int attack_type, damage, cdamage;
	public bool isselected;
	private bool skillwindow;
	private Rect windowRect;
	private RaycastHit hit;
	
	public AudioClip[] ca_h_fire_tower_sounds;
	
	public GameObject target;
	
	/// <summary>
	/// towers[0] is spawned in this tower's place when it is sold. towers[1] is the object a tap
	/// must hit to select this tower.
	/// </summary>
	public GameObject[] towers;
	/// <summary>
	/// skill 0 means no skill is learned, and 1 to 3 come from DoSkillWindow. skilltolearn holds
	/// the pending choice until Learn is pressed.
	/// </summary>
	public int skill, skilltolearn;
	public string skilldesc;
	public GameObject Range_Circle;
	
	public ParticleEmitter[] fx;
	public range_circle rc;
	public level_up lu;
	
	private h_tower_place htp;
	private h_tower_place_2 htp2;
	
	private ca_creep_params CP;
	private ca_tower_accesor cta;
	
	void Awake () {

		// The GUI window covers the left half of the screen at full height.
		this.windowRect = new Rect (0, 0, Screen.width / 2, Screen.height);
		
		rc = GetComponentInChildren<range_circle>();
		rc.renderer.enabled = false;
		
		cta = GetComponent<ca_tower_accesor>();
		// The values are copied in Awake, so ca_tower_accesor has them before Start calls Cast.
		cta.tower_AttackCD = AttackCD;
		cta.towerDamage = damage;

		lu = GetComponentInChildren<level_up>();
		lu.renderer.enabled = false;
		
		// Zero Y scale flattens the circle, and X/Z match the attack range.
		Range_Circle.transform.localScale = new Vector3(range, 0f, range);
		htp2 = GetComponentInChildren<h_tower_place_2>();
	}

	void Start () {
		// Example: a height of 600 gives 24 and a height of 480 gives 20.
		if(Screen.height <= 480){
			guiFontSize = 20;
		}
		if(Screen.height <= 600 && Screen.height >= 481){
			guiFontSize = 24;
		}
		if(Screen.height <= 800 && Screen.height >= 601){
			guiFontSize = 30;
		}
		
		cta.Cast ();
		htp = GetComponentInChildren<h_tower_place>();
	}
	
	void FixedUpdate () {

		// A target tagged "Dead" counts as none. Resetting the timer to 0.2 delays the first shot
		// at a newly found target.
		if(target == null || target.tag == "Dead"){
			AttackTimer = 0.2f;
			htp.particleSystem.enableEmission = false;
			target = GetClosestTarget(this.transform.position);
			
			// The looping fire sound starts only when a target was found and nothing is playing,
			// and stops when no target remains.
			if(!audio.isPlaying&& target!=null){
				audio.clip = ca_h_fire_tower_sounds[0];
				audio.loop = true;
				audio.Play ();
			}
			if(target == null){
				audio.Stop ();			
			}
		}
		
		if(target != null){
			// CP is refreshed every step so Attack reads the current target's armor and health.
			CP = target.GetComponent<ca_creep_params>();
			
			// This check runs before the clamp below. A timer that drops from 0.01 to -0.01 is
			// clamped to 0 and fires on the next step. Inside FixedUpdate, Time.deltaTime returns
			// the fixed step.
			if(AttackTimer == 0){
				Attack ();
				AttackTimer = AttackCD;
			}
			htp.particleSystem.enableEmission = true;
			htp2.transform.LookAt(target.transform.collider.bounds.center);
			float distance = Vector3.Distance(target.transform.position, transform.position);
			// The target is dropped at range + 0.3, measured centre to centre. OverlapSphere picks
			// targets by collider overlap, so a target sitting near the edge is not lost at once.
			if(distance > range + 0.3f){
				target = null;
			}
			if(AttackTimer < 0){
				AttackTimer = 0;
			}
			if(AttackTimer > 0){
				AttackTimer = AttackTimer - Time.deltaTime;
			}
		}

		if(exp > exp_max){
			exp = exp_max;
		}
		
		// Releasing a touch on towers[1], while no build menu is open and select_index is 0,
		// selects the tower. It puts the camera 13 units above looking straight down, locks camera
		// movement, and shows the range circle.
		if(Input.touchCount > 0){
			if(Input.GetTouch(0).phase == TouchPhase.Ended){
			if(!ca_GameCore.buildmenu && ca_GameCore.select_index == 0){
				Ray r = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
				if(Physics.Raycast(r, out hit)){ 
					if (hit.collider.gameObject == towers[1]){	
						ca_GameCore._camera.transform.position = new Vector3(transform.position.x, 13.0f, transform.position.z);
						ca_GameCore._camera.transform.rotation = Quaternion.Euler(90f, 0.0f, 0.0f);
						ca_GameCore.buildmenu = true;
						ca_GameCore.cameramove = false;
						isselected = true;
						rc.renderer.enabled = true;
					}
				}
			}
		}
		}

		// The level-up marker shows only while exp is full and no skill has been learned.
		if(exp == exp_max && skill != 0){
			lu.renderer.enabled = false;
		}
		if(exp == exp_max && skill == 0){
			lu.renderer.enabled = true;
		}

	}
	
	/// <summary>
	/// Mask 256 is 1 &lt;&lt; 8, so only layer 8 colliders count. Comparing squared distances
	/// avoids square roots, and null is returned when nothing overlaps.
	/// </summary>
	private GameObject GetClosestTarget(Vector3 position){
		Collider[] hitColliders = Physics.OverlapSphere(position, range, 256);
		int i = 0;
		if(hitColliders.Length == 0){
			return null;
		}
		
		float nearestDistanceSqr = Mathf.Infinity;
		GameObject ClosestTarget = null;
		
		while(i < hitColliders.Length){
			Transform probe = hitColliders[i].transform;
			float distanceSqr = (probe.position - position).sqrMagnitude;
			if(distanceSqr < nearestDistanceSqr){
				nearestDistanceSqr = distanceSqr;
				ClosestTarget = hitColliders[i].gameObject;
			}
			i = i+1;
		}
		
		return ClosestTarget;
	}
	
	/// <summary>
	/// The base formula is Damage*(1-armor_p), then multiplied by 1 for armor types 0 and 1, 2 for
	/// type 2, 1.5 for type 3 and 0.5 for type 4. Example: Damage 40, armor_p 0.25, type 3 gives
	/// 30*1.5 = 45.
	/// </summary>
	private void Attack(){
		if(skill == 0){
			if(CP.armor_type == 0){	
				cdamage = Mathf.RoundToInt(cta.Damage - (cta.Damage * CP.armor_p));
			}
			else if(CP.armor_type == 1){
				cdamage = Mathf.RoundToInt(cta.Damage - (cta.Damage * CP.armor_p));	
			}
			else if(CP.armor_type == 2){
				cdamage = Mathf.RoundToInt((cta.Damage - (cta.Damage * CP.armor_p)) * 2);	
			}
			else if(CP.armor_type == 3){
				cdamage = Mathf.RoundToInt((cta.Damage - (cta.Damage * CP.armor_p)) * 1.5f);	
			}		
			else if(CP.armor_type == 4){
				cdamage = Mathf.RoundToInt((cta.Damage - (cta.Damage * CP.armor_p)) * 0.5f);				
			}

		}
		else if(skill > 0){
			if(skill == 1){
				if(CP.armor_type == 0){
					// The first hit adds ca_skill_ft_melt_armor to the target, and later hits call
					// CastUpdate on the existing component. Damage then uses the base formula.
					if(target.GetComponent<ca_skill_ft_melt_armor>() == null){
						target.AddComponent<ca_skill_ft_melt_armor>();
					}
					else if(target.GetComponent<ca_skill_ft_melt_armor>() != null){
						csftma = target.GetComponent<ca_skill_ft_melt_armor>();
						csftma.CastUpdate();
					}
					cdamage = Mathf.RoundToInt(cta.Damage - (cta.Damage * CP.armor_p));
				}
				else if(CP.armor_type == 1){
					if(target.GetComponent<ca_skill_ft_melt_armor>() == null){
						target.AddComponent<ca_skill_ft_melt_armor>();
					}
					else if(target.GetComponent<ca_skill_ft_melt_armor>() != null){
						csftma = target.GetComponent<ca_skill_ft_melt_armor>();
						csftma.CastUpdate();
					}
					cdamage = Mathf.RoundToInt(cta.Damage - (cta.Damage * CP.armor_p));	
				}
				else if(CP.armor_type == 2){
					if(target.GetComponent<ca_skill_ft_melt_armor>() == null){
						target.AddComponent<ca_skill_ft_melt_armor>();
					}
					else if(target.GetComponent<ca_skill_ft_melt_armor>() != null){
						csftma = target.GetComponent<ca_skill_ft_melt_armor>();
						csftma.CastUpdate();
					}
					cdamage = Mathf.RoundToInt((cta.Damage - (cta.Damage * CP.armor_p)) * 2);	
				}
				else if(CP.armor_type == 3){
					if(target.GetComponent<ca_skill_ft_melt_armor>() == null){
						target.AddComponent<ca_skill_ft_melt_armor>();
					}
					else if(target.GetComponent<ca_skill_ft_melt_armor>() != null){
						csftma = target.GetComponent<ca_skill_ft_melt_armor>();
						csftma.CastUpdate();
					}
					cdamage = Mathf.RoundToInt((cta.Damage - (cta.Damage * CP.armor_p)) * 1.5f);	
				}		
				else if(CP.armor_type == 4){
					if(target.GetComponent<ca_skill_ft_melt_armor>() == null){
						target.AddComponent<ca_skill_ft_melt_armor>();
					}
					else if(target.GetComponent<ca_skill_ft_melt_armor>() != null){
						csftma = target.GetComponent<ca_skill_ft_melt_armor>();
						csftma.CastUpdate();
					}
					cdamage = Mathf.RoundToInt((cta.Damage - (cta.Damage * CP.armor_p)) * 0.5f);				
				}
			}
			else if(skill == 2){
				// Skill 2 leaves out armor_p and applies only the armor-type multiplier. Example:
				// Damage 40 against type 2 gives 80.
				if(CP.armor_type == 0){
					cdamage = Mathf.RoundToInt(cta.Damage);
				}
				else if(CP.armor_type == 1){
					cdamage = Mathf.RoundToInt(cta.Damage);	
				}
				else if(CP.armor_type == 2){
					cdamage = Mathf.RoundToInt((cta.Damage * 2));	
				}
				else if(CP.armor_type == 3){
					cdamage = Mathf.RoundToInt((cta.Damage * 1.5f));	
				}		
				else if(CP.armor_type == 4){
					cdamage = Mathf.RoundToInt((cta.Damage * 0.5f));				
				}
			}
			else if(skill == 3){
				roll = Random.Range (0,100);
				// This branch takes rolls 0 through 25, which is 26 of the 100 possible values.
				if(roll <= 25){
					if(CP.armor_type == 0){	
						cdamage = Mathf.RoundToInt(cta.Damage - (cta.Damage * CP.armor_p));
						// The doubling happens after rounding, so the result is always even.
						// Example: 45 becomes 90.
						cdamage = (cdamage * 2);
					}
					if(CP.armor_type == 1){
						cdamage = Mathf.RoundToInt(cta.Damage - (cta.Damage * CP.armor_p));	
						cdamage = (cdamage * 2);
					}
					if(CP.armor_type == 2){
						cdamage = Mathf.RoundToInt((cta.Damage - (cta.Damage * CP.armor_p)) * 2);	
						cdamage = (cdamage * 2);
					}
					if(CP.armor_type == 3){
						cdamage = Mathf.RoundToInt((cta.Damage - (cta.Damage * CP.armor_p)) * 1.5f);	
						cdamage = (cdamage * 2);
					}		
					if(CP.armor_type == 4){
						cdamage = Mathf.RoundToInt((cta.Damage - (cta.Damage * CP.armor_p)) * 0.5f);	
						cdamage = (cdamage * 2);
					}	
				
				}
				else if(roll >= 26){
					if(CP.armor_type == 0){	
						cdamage = Mathf.RoundToInt(cta.Damage - (cta.Damage * CP.armor_p));
					}
					if(CP.armor_type == 1){
						cdamage = Mathf.RoundToInt(cta.Damage - (cta.Damage * CP.armor_p));	
					}
					if(CP.armor_type == 2){
						cdamage = Mathf.RoundToInt((cta.Damage - (cta.Damage * CP.armor_p)) * 2);	
					}
					if(CP.armor_type == 3){
						cdamage = Mathf.RoundToInt((cta.Damage - (cta.Damage * CP.armor_p)) * 1.5f);	
					}		
					if(CP.armor_type == 4){
						cdamage = Mathf.RoundToInt((cta.Damage - (cta.Damage * CP.armor_p)) * 0.5f);	
					}
				}

			}
		}
		
		// Experience is awarded only when this hit leaves curHP at or below zero and exp is still
		// below exp_max. Any overshoot is clamped on the next FixedUpdate.
		CP.AdjustCurrentHealth(cdamage);
		if(CP.curHP <= 0 && exp < exp_max){
			exp = exp + CP.Exp_Reward;
		}
	}
	
	void OnGUI () {
		GUI.skin = VGS64;
		GUI.skin.label.fontSize = guiFontSize;
		GUI.skin.button.fontSize = guiFontSize;
		// Both windows use ID 0. The buttons switch isselected and skillwindow together, so only
		// one is normally shown.
		if(isselected){
			GUI.Window (0, this.windowRect, this.DoTowerWindow, string.Empty);
		}
		if(skillwindow){
			GUI.Window (0, this.windowRect, this.DoSkillWindow, string.Empty);
		}
	}
	
	
	private void DoTowerWindow (int windowID) {
		GUILayout.BeginVertical ();
		// The first damage figure is the inspector value, and the figure in parentheses is
		// cta.Damage.
		GUILayout.Label(tname + "\n\nAttack Type: " + attack_type_str + "\nDamage: " + damage + "(" + cta.Damage + ")" + "\nReload Time: " + AttackCD + "(" + AttackCD + ")" + "\nRange: " + range + "\nAoE: " + AoE + "\nExperience: " + exp + "/" + exp_max + "\n\n" + skilldesc);

		if(exp == exp_max){
			// The button opens the skill window only when no skill is learned yet. The icon drawn
			// over it is skillicons[0], which Learn replaces with the chosen skill's icon.
			if(GUI.Button(new Rect(Screen.width * 0.04f,Screen.height * 0.73f,Screen.width * 0.12f, Screen.height * 0.2f), "Learn\nSkill")){
				if(skill == 0){
					isselected = false;
					skillwindow = true;
				}
			}
			GUI.DrawTexture(new Rect(Screen.width * 0.04f,Screen.height * 0.73f,Screen.width * 0.12f, Screen.height * 0.2f), skillicons[0]);
		}
		// Selling records the count in PlayerPrefs under "TowersSold" and spawns towers[0] at the
		// same pose. It then adds sellprice to gold, restores the 63° camera at height scaleInt,
		// and destroys this tower.
		if(GUI.Button(new Rect(Screen.width * 0.18f,Screen.height * 0.73f,Screen.width * 0.12f, Screen.height * 0.2f), "SELL\n" + sellprice)){
			ca_GameCore.towersSold++;
			AchievementWindow.KilledCreeps[15]++;
			PlayerPrefs.SetInt("TowersSold", AchievementWindow.KilledCreeps[15]);
			Instantiate(towers[0], transform.position, transform.rotation);
			ca_GameCore.gold = ca_GameCore.gold + sellprice;
			ca_GameCore.buildmenu = false;
			ca_GameCore.cameramove = true;
			ca_GameCore._camera.transform.position = new Vector3(transform.position.x, ca_GameCore.scaleInt, transform.position.z - 2);
			ca_GameCore._camera.transform.rotation = Quaternion.Euler (63.0f, 0.0f, 0.0f);
			isselected = false;
			Destroy(gameObject);
		}
		
		if(GUI.Button(new Rect(Screen.width * 0.32f,Screen.height * 0.73f,Screen.width * 0.12f, Screen.height * 0.2f), "CLOSE")){
			ca_GameCore.buildmenu = false;
			ca_GameCore.cameramove = true;
			isselected = false;
			rc.renderer.enabled = false;
			ca_GameCore._camera.transform.position = new Vector3(transform.position.x, ca_GameCore.scaleInt, transform.position.z - 2);
			ca_GameCore._camera.transform.rotation = Quaternion.Euler (63.0f, 0.0f, 0.0f);
		}
		GUILayout.EndVertical ();
	}
	
	private void DoSkillWindow (int windowID) {
		
		// Each of the three captionless buttons, with its icon drawn on top, stores a pending
		// skill and its description.
		if(GUI.Button (new Rect(Screen.width * 0.05f,Screen.height * 0.07f,Screen.width * 0.12f, Screen.height * 0.2f), string.Empty)){
			skilltolearn = 1;
			skilldesc = "Burning Fire \nThis skill allows to reduce an enemy armor by 3 during attack";
		}
		GUI.DrawTexture(new Rect(Screen.width * 0.05f,Screen.height * 0.07f,Screen.width * 0.12f, Screen.height * 0.2f), skillicons[1]);
		
		if(GUI.Button (new Rect(Screen.width * 0.19f,Screen.height * 0.07f,Screen.width * 0.12f, Screen.height * 0.2f), string.Empty)){
			skilltolearn = 2;
			skilldesc = "Dispersing Fire \nThis skill allows to ignore an enemy armor";
		}
		GUI.DrawTexture(new Rect(Screen.width * 0.19f,Screen.height * 0.07f,Screen.width * 0.12f, Screen.height * 0.2f), skillicons[2]);
		
		if(GUI.Button (new Rect(Screen.width * 0.33f,Screen.height * 0.07f,Screen.width * 0.12f, Screen.height * 0.2f), string.Empty)){
			skilltolearn = 3;
			skilldesc = "Wrath of Fire \nThis skill allows to inflict 2x damage with 25% chance";
		}
		GUI.DrawTexture(new Rect(Screen.width * 0.33f,Screen.height * 0.07f,Screen.width * 0.12f, Screen.height * 0.2f), skillicons[3]);

		GUI.Label(new Rect(Screen.width * 0.04f,Screen.height * 0.3f,Screen.width * 0.4f, Screen.height * 0.3f), skilldesc);
		
		
		if(skilltolearn > 0){
			if(GUI.Button(new Rect(Screen.width * 0.04f,Screen.height * 0.73f,Screen.width * 0.12f, Screen.height * 0.2f), "Learn\nSkill")){
				// Learning commits the pending skill, returns to the tower window, and copies its
				// icon into slot 0.
				skill = skilltolearn;
				skillwindow = false;
				isselected = true;
				skillicons[0] = skillicons[skilltolearn];
			}
			
		}
		
		if(GUI.Button(new Rect(Screen.width * 0.32f,Screen.height * 0.73f,Screen.width * 0.12f, Screen.height * 0.2f), "CANCEL")){
			isselected = true;
			skillwindow = false;
			// Cancel clears the pending choice and returns to the tower window without changing
			// skill.
			skilltolearn = 0;
		}
	}
}
