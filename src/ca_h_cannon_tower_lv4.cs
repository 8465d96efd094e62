/*
 * A cannon tower that, on each physics step, targets the nearest object on layer 8 within range,
 * fires a projectile prefab at it on a cooldown, and opens an OnGUI panel when touched. Awake
 * caches the range_circle, level_up and ca_tower_accesor components and pushes the base AttackCD
 * and damage into the accessor. After Start calls cta.Cast(), the real reload time and shot damage
 * are read back as cta.AttackCD and cta.Damage. When experience reaches exp_max and no skill is
 * learned yet, a skill can be picked. Selling spawns towers[0] in place and destroys this tower,
 * and the static ca_GameCore flags track camera and build-menu state.
 */
using System;
using UnityEngine;

using System.Linq;

public class ca_h_cannon_tower_lv4 : MonoBehaviour {

	/// <summary>
	/// Start sets this only for screen heights up to 800, so on taller screens it stays 0.
	/// </summary>
	int guiFontSize;
	public int armor_reduce;
	public GUISkin VGS64;

	public int exp;
	public int exp_max;

	public  Texture2D[] skillicons;
	public ca_h_cannon_p ca_h_cannon_p_go;

	public  Vector3 AttackPoint;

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

	public AudioClip ca_h_cannon_tower_shoot;
	public GameObject target;
	public GameObject[] towers;

	public int skill;
	public int skilltolearn;
	public string skilldesc;

	public GameObject Range_Circle;
	public range_circle rc;
	public level_up lu;

	ca_tower_accesor cta;

	// Use this for initialisation
	void Awake()
	{
		// The windows cover the left half of the screen at full height, and the width uses integer
		// division.
		windowRect = new Rect(0f, 0f, Screen.width/2, Screen.height);
		rc = GetComponentInChildren<range_circle>();
		rc.renderer.enabled = false;


		cta = GetComponent<ca_tower_accesor>();
		// Awake runs before every Start, so the accessor holds these base values before cta.Cast()
		// runs in Start.
		cta.tower_AttackCD = AttackCD;
		cta.towerDamage = damage;

		lu = GetComponentInChildren<level_up>();
		lu.renderer.enabled = false;

		// The range circle is scaled to the range on x and z, with zero height so it stays flat.
		Range_Circle.transform.localScale=new Vector3(range,0,range);

	}

	void Start () 
	{
		if(Screen.height<=480)
		{
			guiFontSize = 20;
		}
		// The bands cover heights up to 480, 481 to 600 and 601 to 800; a 600-pixel screen gets
		// 24.
		if(Screen.height<=600 && Screen.height>=481)
		{
			guiFontSize = 24;
		}

		if(Screen.height<=800 && Screen.height>=601)
		{
			guiFontSize = 30;
		}
		cta.Cast();
		// Shots spawn at a fixed height of 3.75 above the tower's x and z position.
		AttackPoint = new Vector3(transform.position.x, 3.75f, transform.position.z);
	}
	
	/// <summary>
	/// The cooldown only fires on an exact 0. The timer counts down past zero, is clamped to 0 on
	/// the next step that has a target, and the shot comes one step later. With no target, a
	/// negative timer stays as it is.
	/// </summary>
	void FixedUpdate () 
	{
		// A target that was destroyed or tagged "Dead" is replaced, and the result may be null.
		if(target == null || target.tag == "Dead")
		{
			target = GetClosestTarget(transform.position);

		}
		
		if(target !=null)
		{
			if(AttackTimer == 0)
			{
				Attack();
				AttackTimer = cta.AttackCD;
			}
			float dist = Vector3.Distance(target.transform.position, transform.position);
			// Dropping a target that has left range makes the next step pick a new one.
			if( dist > range)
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
		
		if(exp > exp_max)
		{
			exp = exp_max;
		}

		if(Input.touchCount > 0)
		
		{
			// A tap selects the tower only when the touch ends, the build menu is closed and
			// select_index is 0.
			if(Input.GetTouch(0).phase == TouchPhase.Ended && !ca_GameCore.buildmenu && ca_GameCore.select_index == 0f)
			{
				Ray touchray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
				
				if(Physics.Raycast(touchray, out hit))
				{
					
					// Only a hit on towers[1] selects this tower; towers[0] is the prefab spawned
					// when the tower is sold.
					if(hit.collider.gameObject == towers[1])
					{
						// The camera is moved straight above the tower, at height 13 and looking
						// down.
						ca_GameCore._camera.transform.position = new Vector3(transform.position.x, 13f, transform.position.z);
						ca_GameCore._camera.transform.rotation = Quaternion.Euler(90,0,0);
						ca_GameCore.buildmenu = true;
						ca_GameCore.cameramove=false;
						isselected = true;
						rc.renderer.enabled = true;

					}
				}
			}
		}
		
		// The level-up marker shows only while exp is at exp_max and no skill has been learned.
		if(exp == exp_max && skill!=0)
		{
			lu.renderer.enabled = false;
		}
		if(exp == exp_max && skill==0)
		{
			lu.renderer.enabled = true;
		}
	}
	
	
	private GameObject GetClosestTarget(Vector3 position)
	{
		// The layer mask 1<<8 limits the search to layer 8. Squared distances are compared so no
		// square root is needed, and null is returned when nothing is in range.
		Collider[] creeps = Physics.OverlapSphere(position, range, 1<<8);
		if (creeps.Length == 0) // if there's no enemies around - return 
			return null;
		
		float closestDistanceSq = Mathf.Infinity;
		GameObject closestTarget = null; 
		foreach (Collider col in creeps) // find closest target (to tower)
		{
			Transform trans = col.transform;
			float distanceSq = (trans.position - position).sqrMagnitude;
			if (distanceSq < closestDistanceSq) 
			{
				closestDistanceSq = distanceSq;
				closestTarget =	col.gameObject;
			}
		}
		return closestTarget;
	}
	
	private void Attack()
	{
		audio.PlayOneShot(ca_h_cannon_tower_shoot);
		ca_h_cannon_p towerShot; 		
		// The shot gets the damage computed by the accessor, not the base damage, plus this tower
		// as its owner.
		towerShot = Instantiate(ca_h_cannon_p_go, AttackPoint, transform.rotation) as ca_h_cannon_p; 
		towerShot.armor_reduce = armor_reduce;
		towerShot.attacktype = attack_type;		
		towerShot.target = target;	
		towerShot.skill = skill;
		towerShot.damage = cta.Damage;
		towerShot.owner = gameObject;
	}

	void OnGUI()
	{
		GUI.skin = VGS64;
		GUI.skin.label.fontSize = guiFontSize; 
		GUI.skin.button.fontSize= guiFontSize;

		if(isselected)
		{
			// Both windows use ID 0, and every handler that sets one of the two flags clears the
			// other.
			GUI.Window(0, windowRect, DoTowerWindow, string.Empty);
		}

		if(skillwindow)
		{
			GUI.Window(0, windowRect, DoSkillWindow, string.Empty);
		}
	}

	void DoTowerWindow(int windowID)
	{
		GUILayout.BeginVertical();
		// Damage and reload show the base value, with the accessor's value in parentheses.
		GUILayout.Label( tname+
		                "\n\nAttack Type: "+attack_type_str+
		                "\nDamage: "+damage+"("+cta.Damage+")"+
		                "\nReload Time: "+AttackCD+"("+cta.AttackCD+")"+
		                "\nRange: "+range+
		                "\nAoE: "+AoE+
		                "\nExperience: "+exp+"/"+exp_max+
		                "\n"+tdesc+
		                "\n\n"+skilldesc
		                );


		if(exp == exp_max)
		{
			if(GUI.Button(new Rect(Screen.width *0.04f, Screen.height*0.73f, Screen.width * 0.12f, Screen.height * 0.2f), "Learn\nSkill"))
			{
				if(skill == 0)
				{
					isselected = false;
					skillwindow = true;
				}
			}
			// The icon is drawn after the button so it sits on top of it. Slot 0 is replaced by
			// the learned skill's icon.
			GUI.DrawTexture(new Rect(Screen.width *0.04f, Screen.height*0.73f, Screen.width * 0.12f, Screen.height * 0.2f), skillicons[0]);
		}
		
		
		if(GUI.Button(new Rect(Screen.width *0.18f, Screen.height*0.73f, Screen.width * 0.12f, Screen.height * 0.2f), "SELL\n"+sellprice+"G"))
		{
			ca_GameCore.towersSold++;
			AchievementWindow.KilledCreeps[15]++;
			// Slot 15 of AchievementWindow.KilledCreeps doubles as the sold-tower counter and is
			// saved under "TowersSold".
			PlayerPrefs.SetInt("TowersSold", AchievementWindow.KilledCreeps[15]);
			ca_GameCore.gold += sellprice;
			// This puts the camera back in its angled view, at ca_GameCore.scaleInt height and 2
			// units behind the tower on z.
			ca_GameCore._camera.transform.position = new Vector3(transform.position.x, ca_GameCore.scaleInt, transform.position.z-2f);
			ca_GameCore._camera.transform.rotation = Quaternion.Euler(63,0,0);
			Instantiate(towers[0], transform.position, transform.rotation);
			ca_GameCore.buildmenu = false;
			ca_GameCore.cameramove=true;
			isselected = false;
			skillwindow = false;
			Destroy(gameObject);
		}
		
		if(GUI.Button(new Rect(Screen.width *0.32f, Screen.height*0.73f, Screen.width * 0.12f, Screen.height * 0.2f), "CLOSE"))
		{
			ca_GameCore._camera.transform.position = new Vector3(transform.position.x, ca_GameCore.scaleInt, transform.position.z-2f);
			ca_GameCore._camera.transform.rotation = Quaternion.Euler(63,0,0);
			ca_GameCore.buildmenu = false;
			ca_GameCore.cameramove=true;
			isselected = false;
			skillwindow = false;
			rc.renderer.enabled = false;

		}
		GUILayout.EndVertical();
	}

	void DoSkillWindow(int windowID)
	{
		// Each blank button only stages a choice and its description; nothing is learned until the
		// Learn button is pressed.
		if(GUI.Button(new Rect(Screen.width *0.05f, Screen.height*0.07f, Screen.width * 0.12f, Screen.height * 0.2f), ""))
		{
			skilltolearn=1;
			skilldesc ="Fragmentation Cannonballs \n" +
			"This skill allows to slow enemies by 10% for 2 seconds in the radius of 2 meters from contact point";
		}
		GUI.DrawTexture(new Rect(Screen.width *0.05f, Screen.height*0.07f, Screen.width * 0.12f, Screen.height * 0.2f), skillicons[1]);

		if(GUI.Button(new Rect(Screen.width *0.19f, Screen.height*0.07f, Screen.width * 0.12f, Screen.height * 0.2f), ""))
		{
			skilltolearn=2;
			skilldesc ="Spectral Cannonballs \n" +
			"This skill allows to ignore an enemy armor";
		}
		GUI.DrawTexture(new Rect(Screen.width *0.19f, Screen.height*0.07f, Screen.width * 0.12f, Screen.height * 0.2f), skillicons[2]);
		
		if(GUI.Button(new Rect(Screen.width *0.33f, Screen.height*0.07f, Screen.width * 0.12f, Screen.height * 0.2f), ""))
		{
			skilltolearn=3;
			skilldesc ="Spiked Cannonballs \n" +
			"This skill allows to inflict 2x damage with 25% chance";
		}
		GUI.DrawTexture(new Rect(Screen.width *0.33f, Screen.height*0.07f, Screen.width * 0.12f, Screen.height * 0.2f), skillicons[3]);

		GUI.Label(new Rect(Screen.width *0.04f, Screen.height*0.3f, Screen.width*0.4f, Screen.height*0.3f),skilldesc);
		
		if(skilltolearn>0)
		{
			if(GUI.Button(new Rect(Screen.width *0.04f, Screen.height*0.73f, Screen.width * 0.12f, Screen.height * 0.2f), "Learn\nSkill"))
			{
				skill=skilltolearn;
				skillwindow = false;
				isselected = true;
				// Copying the chosen icon into slot 0 makes the tower window show the learned
				// skill on its button.
				skillicons[0]=skillicons[skilltolearn];
			}
		}
		
		if(GUI.Button(new Rect(Screen.width *0.32f, Screen.height*0.73f, Screen.width * 0.12f, Screen.height * 0.2f), "CANCEL"))
		{
			isselected = true;
			skillwindow = false;
			// Cancel drops the staged choice, but skilldesc keeps the last description shown.
			skilltolearn = 0;
		}
	}
	}
