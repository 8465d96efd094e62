/*
 * Runs one placed tower that locks onto the nearest creep in range and deals armor-adjusted damage
 * directly on a cooldown. It also shows a selection window for upgrading, selling or closing.
 * Awake pushes the tower's cooldown and damage into the sibling ca_tower_accesor and caches the
 * lv4 component from towers[2]; Start calls cta.Cast, and Attack later reads damage back through
 * cta.Damage. FixedUpdate drives targeting, the particle and sound loop, the cooldown and touch
 * selection, and sets isselected so OnGUI draws DoTowerWindow. Shared statics on ca_GameCore
 * (gold, buildmenu, cameramove, _camera) tie the tower to the rest of the game.
 */
using UnityEngine;

public class ca_h_fire_tower_lv3_b1 : MonoBehaviour
{ 

	private int guiFontSize;
		
	public GUISkin VGS64;
	public Vector3 AttackPoint;
		
		
	public string tname;
	public string targets_av;
	public string attack_type_str;
	public string tdesc;
	public string AoE;
		
	public float AttackTimer;
	public float AttackCD;
		
	public int  price;
	public int sellprice;
		
	public float range;
		
	public int attack_type;
		
	public int damage;
	public int cdamage;
		
	public bool isselected;
		
	private Rect windowRect;
	private RaycastHit hit;
		
		
	public AudioClip[] ca_h_fire_tower_sounds;

	public GameObject target;
	public GameObject[] towers;
	public GameObject Range_Circle;
	public ParticleEmitter[] fx;
	public range_circle rc;
	private ca_h_fire_tower_lv4_b1 ca_h_ft_lv4_b1;

	private h_tower_place htp;
	private h_tower_place_2 htp2;

	private ca_creep_params CP;
	private ca_tower_accesor cta;
		
		
	void Awake () 
	{
		// The window fills the left half of the screen at full height.
		windowRect = new Rect (0, 0, Screen.width / 2, Screen.height);
		rc = GetComponentInChildren<range_circle>();
		rc.renderer.enabled=false;
			
		// AttackCD and damage reach the accessor here, before Start calls cta.Cast; Attack and the
		// window read cta.Damage rather than the damage field.
		cta=GetComponent<ca_tower_accesor>();
		//try assign tower accessor
		cta.tower_AttackCD=AttackCD;
		cta.towerDamage=damage;
		
		// The circle is scaled by range on X and Z and flattened on Y, so a range of 4 gives a
		// scale of (4, 0, 4).
		Range_Circle.transform.localScale = new Vector3(range, 0, range);

		// towers[2] holds the lv4 prefab, whose component feeds the stat preview and is cloned on
		// upgrade.
		ca_h_ft_lv4_b1 = towers[2].gameObject.GetComponent<ca_h_fire_tower_lv4_b1> ();
		htp2 = GetComponentInChildren<h_tower_place_2 >();
	}
		
	void Start () 
	{
		// Up to 480 pixels high gives 20, 481 to 600 gives 24, and 601 to 800 gives 30. Taller
		// screens keep the default of 0.
		if (Screen.height <= 480) 
		{ 
			guiFontSize=20; 
		}
		if (Screen.height <= 600 && Screen.height >= 481) 
		{ 
			guiFontSize=24; 
		}
		if (Screen.height <= 800 && Screen.height >= 601) 
		{ 
			guiFontSize=30; 
		}		
			
		//build-in cast for towers;
		cta.Cast ();
		htp = GetComponentInChildren<h_tower_place   >();
	}
		
	void FixedUpdate () 
	{
			
		// A lost or dead target sets the timer to 0.2, so a newly found target is hit about 0.2 s
		// later. The particles on htp stop while searching.
		if (target == null || target.tag=="Dead") 
		{
			AttackTimer=0.2f;
			htp.particleSystem.enableEmission=false;
			
			target=GetClosestTarget(transform.position);

			// The looping sound starts when a target is found and nothing is playing, and stops
			// when the search finds none.
			if (!audio.isPlaying && target!=null)
			{
				audio.clip= ca_h_fire_tower_sounds[0];
				audio.loop=true;
				audio.Play();
			}
			if (target==null)
			{
				audio.Stop();
			}
		}
			
		if (target != null) 
		{
			
			//target params
			CP= target.GetComponent<ca_creep_params>();
			// Attack fires only when the timer is exactly 0. The countdown usually passes below 0,
			// so the clamp further down resets it to 0 and the next step fires. For example,
			// AttackCD 1.0 with 0.02 steps takes about 50 steps to go negative, one more to clamp,
			// and then attacks.
			if (AttackTimer == 0) 
			{
				Attack ();
				AttackTimer =  AttackCD;
			}
			htp.particleSystem.enableEmission=true;
			// htp2 turns to face the centre of the target's collider bounds.
			htp2.transform.LookAt(target.transform.collider.bounds.center);
			
			float distance = Vector3.Distance(target.transform.position, transform.position);
			// Gives 0.3 of slack beyond range before the target is dropped and a new search
			// starts.
			if (distance>range+0.3f)
			{
				target=null;
			}
			if (AttackTimer<0)
			{
				AttackTimer=0;
			}
			if (AttackTimer>0)
			{
				AttackTimer-=Time.deltaTime;
			}
		}
			
		if (Input.touchCount>0)
		{
			if (Input.GetTouch(0).phase==TouchPhase.Ended)
			{
				// Taps are ignored while a build menu is open or select_index is non-zero. A tap
				// ending on towers[1] moves the camera to height 13 looking straight down, opens
				// the menu and stops camera movement.
				if (ca_GameCore.buildmenu==false && ca_GameCore.select_index==0)
				{
					Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch (0).position);
					if (Physics.Raycast(ray,out hit))
					{
						if (hit.collider.gameObject.Equals(towers[1]))
						{

							ca_GameCore._camera.transform.position = new Vector3(transform.position.x,13,transform.position.z);
							ca_GameCore._camera.transform.rotation = Quaternion.Euler(90,0,0);
		
							ca_GameCore.buildmenu=true;
							ca_GameCore.cameramove=false;
							isselected=true;
			
							rc.renderer.enabled=true;
						}
					}
				}
			}
		}
	}
		
	/// <summary>
	/// Searches colliders within range on layer 8 alone (mask 256 is 1 &lt;&lt; 8) and returns the
	/// nearest one by squared distance, which orders the same as true distance. Returns null when
	/// none is found; on a tie, the first collider found wins.
	/// </summary>
	GameObject GetClosestTarget(Vector3 position) 
	{
		Collider[] objectsInRange = Physics.OverlapSphere(position, range,256);
			
		if (objectsInRange.Length == 0)
		{
			return null;        
		}

		float closestDistanceSqr = Mathf.Infinity;
		GameObject nearObject = null;		//this is the closest creep

		foreach (Collider potentialTarget in objectsInRange) 
		{

			
			Transform creep_attack_tf = potentialTarget.transform;
			float distance = (creep_attack_tf.position - position).sqrMagnitude;
			
			if (distance  < closestDistanceSqr) 
			{
				closestDistanceSqr = distance;
				nearObject = potentialTarget.gameObject;
			}
		
		
		
		}
			
		return nearObject;
	}
		
	/// <summary>
	/// Removes the armor_p fraction from cta.Damage, then multiplies by 1 for types 0 and 1, 2 for
	/// type 2, 1.5 for type 3 and 0.5 for type 4, and rounds. For example, Damage 40, armor_p 0.25,
	/// type 3 gives (40 - 10) * 1.5 = 45. Other types keep the previous cdamage. CP is set by
	/// FixedUpdate before this call.
	/// </summary>
	void Attack() 
	{
		if (CP.armor_type==0)
		{
			cdamage=Mathf.RoundToInt(cta.Damage-(cta.Damage*CP.armor_p));
		}
		if (CP.armor_type==1)
		{
			cdamage=Mathf.RoundToInt(cta.Damage-(cta.Damage*CP.armor_p));
		}
		if (CP.armor_type==2)
		{
			cdamage=Mathf.RoundToInt((cta.Damage-(cta.Damage*CP.armor_p))*2);
		}
		if (CP.armor_type==3)
		{
			cdamage=Mathf.RoundToInt((cta.Damage-(cta.Damage*CP.armor_p))*1.5f);
		}
		if (CP.armor_type==4)
		{
			cdamage=Mathf.RoundToInt((cta.Damage-(cta.Damage*CP.armor_p))*0.5f);
		}
		
		CP.AdjustCurrentHealth(cdamage);
	}
		
	void OnGUI()
	{	
		GUI.skin = VGS64;
		GUI.skin.label.fontSize = guiFontSize;
		GUI.skin.button.fontSize = guiFontSize;
		
		if(isselected)
		GUI.Window(0, windowRect, DoTowerWindow, string.Empty);    	
	}
		
		
		
	void DoTowerWindow (int windowID)				
	{
		
		GUILayout.BeginVertical();

			
		// Damage shows the base value, cta.Damage in brackets, and the lv4 value after the arrow.
		GUILayout.Label(tname+""+
		                "\n\nAttack Type: "+attack_type_str+""+	
		                "\nDamage: "+damage+"("+cta.Damage+")--->"+ca_h_ft_lv4_b1.damage+""+
		                "\nReload Time: "+AttackCD+"("+AttackCD+")--->"+ca_h_ft_lv4_b1.AttackCD+""+
		                "\nRange: "+range+"--->"+ca_h_ft_lv4_b1.range+""+
		                "\nAoE: "+AoE+""+
		                "\n"+tdesc
		                );

		if(GUI.Button(new Rect(Screen.width*0.040f,Screen.height*0.73f,Screen.width*0.12f,Screen.height*0.20f),"UPGRADE\n"+price+"G"))
		{	
			// Without enough gold the press does nothing. A purchase bumps and saves the upgrade
			// counter and pays the price. The lv4 tower then spawns at the same pose, already
			// selected with its range circle shown, so the menu stays open on it once this tower
			// is destroyed.
			if (ca_GameCore.gold>=price)
			{
				//Xml_achiv -15; aka "towers sold"
				//Xml_achiv -16; aka "towers upgraded"
				
				AchievementWindow.KilledCreeps[16]=AchievementWindow.KilledCreeps[16]+1;   	//aka "towers upgraded"
				PlayerPrefs.SetInt("TowersUpgraded",AchievementWindow.KilledCreeps[16]);
				ca_GameCore.gold=ca_GameCore.gold-price;
			    
			   	ca_h_fire_tower_lv4_b1 go =  (ca_h_fire_tower_lv4_b1) Instantiate (ca_h_ft_lv4_b1, transform.position, transform.rotation);
			   	go.isselected=true;
				go.audio.PlayOneShot(ca_h_fire_tower_sounds[1]);
				go.rc.renderer.enabled=true;

				

				Instantiate (fx [0], transform.position, transform.rotation);
				Destroy (gameObject);
			}
		}
			
		if(GUI.Button(new Rect(Screen.width*0.18f,Screen.height*0.73f,Screen.width*0.12f,Screen.height*0.20f),"SELL\n"+sellprice))
		{
			// Bumps and saves the sold counter, puts towers[0] at this pose and refunds sellprice.
			// It then closes the menu and returns the camera to its 63-degree view at height
			// scaleInt, 2 back in z.
			ca_GameCore.towersSold++;
			//Xml_achiv -15; aka "towers sold"
			//Xml_achiv -16; aka "towers upgraded"
			
			AchievementWindow.KilledCreeps[15]=AchievementWindow.KilledCreeps[15]+1;	//aka "towers sold"
			PlayerPrefs.SetInt("TowersSold",AchievementWindow.KilledCreeps[15]);
			
			Instantiate (towers[0], transform.position, transform.rotation);
			ca_GameCore.gold=ca_GameCore.gold+sellprice;
			ca_GameCore.buildmenu=false;
			ca_GameCore.cameramove=true;
				
			ca_GameCore._camera.transform.position = new Vector3(transform.position.x,ca_GameCore.scaleInt,transform.position.z-2);
			ca_GameCore._camera.transform.rotation = Quaternion.Euler(63,0,0);
								
			isselected=false;
			Destroy (gameObject);
		}
			
		// Restores the same camera view as selling but keeps the tower.
		if(GUI.Button(new Rect(Screen.width*0.32f,Screen.height*0.73f,Screen.width*0.12f,Screen.height*0.20f),"CLOSE"))
		{
			ca_GameCore.buildmenu=false;
			ca_GameCore.cameramove=true;
				
			isselected=false;
			rc.renderer.enabled=false;
				
			ca_GameCore._camera.transform.position = new Vector3(transform.position.x,ca_GameCore.scaleInt,transform.position.z-2);
			ca_GameCore._camera.transform.rotation = Quaternion.Euler(63,0,0);
		}
		
		
		
		GUILayout.EndVertical();
	}
}
