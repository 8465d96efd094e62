/*
 * Runs a tower that picks the nearest enemy within range on physics layer 8, fires a projectile at
 * it whenever its cooldown runs out, and opens a touch-selected menu to view stats, sell the
 * tower, or learn one of three skills once experience is full. Awake caches child components and
 * passes the base damage and cooldown to ca_tower_accesor before Start calls its Cast, and later
 * reads use that component's Damage and AttackCD. FixedUpdate handles targeting, firing and
 * selection, while OnGUI draws the tower window or the skill window depending on the isselected
 * and skillwindow flags. The static flags on ca_GameCore, buildmenu and cameramove, are set when
 * the tower is selected and reset when it is closed or sold.
 */
using UnityEngine;

public class ca_h_fire_tower_lv4 : MonoBehaviour {
	
	private int guiFontSize;
	public int attack_type;
	public int armor_reduce;
	
	public GUISkin VGS64;
	public int damage;
	public int exp;
	public int exp_max;
	public Texture2D[] skillicons;
	
	public ca_h_fire_p ca_h_fire_p_go;
	public Vector3 AttackPoint;
	public string tname;
	public string targets_av;
	public string attack_type_str;
	public string tdesc;
	public string AoE;
	public float AttackTimer;
	//optimal reload time
	public float AttackCD;
	public int sellprice;
	public int range;	
	public bool isselected=false;
	private bool skillwindow=false;	
	private Rect windowRect ;		
	private RaycastHit hit;
	public AudioClip ca_h_fire_tower_shoot;
	public GameObject target;
    public GameObject[] towers;
	public int skill=0;
	public int skilltolearn=0;
	public string skilldesc="";
	public GameObject Range_Circle;
	public range_circle rc;
	public level_up lu;
	
	ca_tower_accesor cta;
	/// <summary>
	/// Both the range circle and the level-up marker start hidden; the accessor fields must be
	/// filled here so that Start's Cast call sees them.
	/// </summary>
	void Awake()
	{
		windowRect = new Rect(0, 0, Screen.width / 2, Screen.height);
		//renderin range
		rc=GetComponentInChildren<range_circle>();
		rc.renderer.enabled=false;
		cta=GetComponent<ca_tower_accesor>();
		cta.tower_AttackCD=AttackCD;
		cta.towerDamage=damage;
		lu = this.GetComponentInChildren<level_up>();
		lu.renderer.enabled=false;
		// Scales the circle's x and z by range, and the zero y flattens it.
		Range_Circle.transform.localScale= new Vector3(range,0,range);
	}
	void Start () 
	{
		// Each band of screen height sets its own font size; heights above 800 set none, leaving
		// the field at 0.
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
		// Shots start at a fixed height of 2 above the tower's x and z position.
		AttackPoint= new Vector3(transform.position.x,2,transform.position.z);
	}
		
	void FixedUpdate () 
	{
	 // Searches again when there is no target or the current one is tagged Dead.
	 if (target == null || target.tag=="Dead")
		{
			target=GetClosestTarget(transform.position);
		}
		if (target != null)
		{
			// Fires only when the timer is exactly 0. With AttackCD 1.0 and a step of 0.02, the
			// timer may end slightly below zero, and the clamp below sets it to 0 so the next step
			// fires.
			if (AttackTimer == 0)
			{
				Attack();
				AttackTimer = cta.AttackCD;
			}
			// The range check comes after firing, so a target that has left the range is dropped
			// and searched for again on the next step.
			float absDistance = Vector3.Distance(target.transform.position, transform.position);
			if (absDistance > range)
			{
				target = null;
			}
			if (AttackTimer <0) AttackTimer=0;
		}
		if (AttackTimer > 0)
		{
			AttackTimer -= Time.deltaTime;
		}
		if (exp>exp_max) exp=exp_max+0;
		if (Input.touchCount > 0) 
		{
			// Selection reacts only when the first touch is released while no build menu is open
			// and select_index is 0, so setting buildmenu below blocks further selection.
			if (Input.GetTouch(0).phase == TouchPhase.Ended && !ca_GameCore.buildmenu && ca_GameCore.select_index == 0) 
			{
				Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
				if (Physics.Raycast(ray, out hit)) 
				{
					// A hit on towers[1] places the camera straight down over the tower at height
					// 13 and shows the range circle.
					if (hit.collider.gameObject == towers[1] )
					{	
						ca_GameCore._camera.transform.position = new Vector3(transform.position.x, 13, transform.position.z);
						ca_GameCore._camera.transform.rotation = Quaternion.Euler(90, 0, 0);
						ca_GameCore.buildmenu=true;
						ca_GameCore.cameramove=false;
						isselected=true;
						rc.renderer.enabled=true;
					}				
				}
			}
		}
		// The level-up marker shows only while experience is full and no skill has been learned.
		if (exp==exp_max && skill!=0) lu.renderer.enabled=false;
		if (exp==exp_max && skill==0) lu.renderer.enabled=true;
	}
	
	/// <summary>
	/// Uses squared distances because only the order matters; when distances tie, the first
	/// collider wins. Returns null when no collider on layer 8 overlaps the sphere.
	/// </summary>
	private GameObject GetClosestTarget(Vector3 position)
    {
		Collider[] colliders = Physics.OverlapSphere(position, range, 1 << 8);
		if (colliders.Length == 0)
		{
			return null;
		}
		
		float minDist = Mathf.Infinity;
		GameObject closest = null;
		foreach (Collider collider in colliders)
		{
			Transform t = collider.transform;
			float dist = (t.position - position).sqrMagnitude;
			if (dist < minDist)
			{
				minDist = dist;
				closest = collider.gameObject;
			}
		}
		return closest;
	}
	
	/// <summary>
	/// Copies the tower's armor reduction, attack type, target, learned skill, the accessor's
	/// damage and its own owner onto each new projectile.
	/// </summary>
	void Attack()
	{
		
			audio.PlayOneShot(ca_h_fire_tower_shoot);
			ca_h_fire_p newObjInstance = (ca_h_fire_p)Instantiate(ca_h_fire_p_go, AttackPoint , this.transform.rotation);
			newObjInstance.armor_reduce=armor_reduce;
			newObjInstance.attacktype=attack_type;
			newObjInstance.target = target;
			newObjInstance.skill=skill;
			newObjInstance.damage=cta.Damage;
			newObjInstance.owner=this.gameObject;
		
	}

	void OnGUI()
	{
		GUI.skin = VGS64;
		VGS64.label.fontSize = guiFontSize;
		VGS64.button.fontSize = guiFontSize;
		
		if (isselected)
		{
			// Both windows use id 0; the buttons keep only one of the two flags set at a time.
			GUI.Window(0, this.windowRect, DoTowerWindow,string.Empty);
		}
		if (skillwindow)
		{
			GUI.Window(0, this.windowRect, DoSkillWindow,string.Empty);
		}
	}
	
	void DoTowerWindow(int windowID) 
	{
		
		GUILayout.BeginVertical();
		// Each base value is followed by the accessor's current value in parentheses.
		GUILayout.Label(tname+
				"\n\nAttack Type: "+attack_type_str+
				"\nDamage: "+damage+"("+cta.Damage+
				")\nReload Time: "+AttackCD+"("+cta.AttackCD+
				")\nRange: "+range+
				"\nAoE: "+AoE+
				"\nExperience: "+exp+"/"+exp_max+
				"\n\n"+skilldesc+"");
			// The Learn Skill button appears only at full experience and opens the skill window
			// only if skill is still 0; skillicons[0] is drawn over it.
			if( exp == exp_max )
			{
				if (GUI.Button(new Rect (Screen.width * 0.04f , Screen.height * 0.73f,Screen.width * 0.12f,Screen.height * 0.2f) , ("Learn\nSkill")))
			{
					if (skill == 0 )
					{
					isselected=false;
					skillwindow = true;
					}
			}
			GUI.DrawTexture(new Rect (Screen.width * 0.04f , Screen.height * 0.73f,Screen.width * 0.12f,Screen.height * 0.2f), skillicons[0]);
			}
			// Selling counts the sale, stores the total under TowersSold, refunds sellprice,
			// returns the camera to its angled view, places towers[0] at this spot and destroys
			// this tower.
			if (GUI.Button(new Rect(Screen.width * 0.18f , Screen.height * 0.73f,Screen.width * 0.12f,Screen.height * 0.2f), ("SELL\n"+sellprice+"G")))
			{
				ca_GameCore.towersSold++;
				AchievementWindow.KilledCreeps[15]++;
				PlayerPrefs.SetInt("TowersSold", AchievementWindow.KilledCreeps[15]);
				ca_GameCore.gold+=sellprice;
				ca_GameCore._camera.transform.position = new Vector3(transform.position.x, ca_GameCore.scaleInt, transform.position.z-2);
				ca_GameCore._camera.transform.rotation = Quaternion.Euler(63, 0, 0);
				Instantiate(towers[0],transform.position,transform.rotation);
				ca_GameCore.buildmenu=false;
				ca_GameCore.cameramove=true;
				isselected=false;
				skillwindow = false;
				Destroy(this.gameObject);
			}
			// Closing resets the camera and menu flags in the same way as selling and hides the
			// range circle.
			if (GUI.Button(new Rect(Screen.width * 0.32f , Screen.height * 0.73f,Screen.width * 0.12f,Screen.height * 0.2f), ("CLOSE")))
			{
				ca_GameCore._camera.transform.position = new Vector3(transform.position.x, ca_GameCore.scaleInt, transform.position.z-2);
				ca_GameCore._camera.transform.rotation = Quaternion.Euler(63, 0, 0);
				ca_GameCore.buildmenu=false;
				ca_GameCore.cameramove=true;
				isselected=false;
				skillwindow = false;
				rc.renderer.enabled=false;
			}
			GUILayout.EndVertical();
	}
	
	void DoSkillWindow(int windowID) 
	{
			// Each empty button has an icon drawn on top of it and sets skilltolearn to 1, 2 or 3
			// along with its description.
			if (GUI.Button(new Rect(Screen.width * 0.05f , Screen.height * 0.07f,Screen.width * 0.12f,Screen.height * 0.2f), string.Empty))
			{
				skilltolearn=1;
				skilldesc="Hungry Fire \nThis skill allows to ignite an enemy with 10% chance and inflict 1040 fire damage for 4 seconds";
				
			}
			GUI.DrawTexture(new Rect (Screen.width * 0.05f , Screen.height * 0.07f,Screen.width * 0.12f,Screen.height * 0.2f), skillicons[1]);

			if (GUI.Button(new Rect(Screen.width * 0.19f , Screen.height * 0.07f,Screen.width * 0.12f,Screen.height * 0.2f), string.Empty))
			{
				skilltolearn=2;
				skilldesc="Dispersing Fire \nThis skill allows to ignore an enemy armor";
			}
			GUI.DrawTexture(new Rect (Screen.width * 0.19f , Screen.height * 0.07f,Screen.width * 0.12f,Screen.height * 0.2f), skillicons[2]);
			
			if (GUI.Button(new Rect(Screen.width * 0.33f , Screen.height * 0.07f,Screen.width * 0.12f,Screen.height * 0.2f), string.Empty))
			{
				skilltolearn=3;
				skilldesc="Wrath of Fire \nThis skill allows to inflict 2x damage with 25% chance";
			}
			GUI.DrawTexture(new Rect (Screen.width * 0.33f , Screen.height * 0.07f,Screen.width * 0.12f,Screen.height * 0.2f), skillicons[3]);
			
			GUI.Label(new Rect(Screen.width * 0.04f , Screen.height * 0.3f,Screen.width * 0.4f,Screen.height * 0.3f), skilldesc);
		// Learning copies the chosen value into skill, which Attack passes to each projectile, and
		// replaces skillicons[0] with that skill's icon.
		if (skilltolearn>0)
			if (GUI.Button(new Rect (Screen.width * 0.04f , Screen.height * 0.73f,Screen.width * 0.12f,Screen.height * 0.2f) , ("Learn\nSkill")))
			{;
				skill=skilltolearn+0;
				skillwindow = false;
				isselected=true;
				skillicons[0]=skillicons[skilltolearn];
			}
			// Cancel clears the choice but leaves skilldesc, so that text still appears in the
			// tower window.
			if (GUI.Button(new Rect (Screen.width * 0.32f , Screen.height * 0.73f,Screen.width * 0.12f,Screen.height * 0.2f) , ("CANCEL")))
			{
				isselected=true;
				skillwindow = false;
				skilltolearn = 0;
			}
	}
}
