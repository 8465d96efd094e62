/*
 * Runs one placed tower that fires a ca_h_fire_p_b2 projectile at the nearest creep in range on a
 * cooldown. It also shows a selection window for upgrading, selling or closing. Awake pushes the
 * cooldown and damage into ca_tower_accesor and caches the lv4 component from towers[2]; Start
 * calls cta.Cast and fixes the launch point. FixedUpdate handles targeting, the cooldown and touch
 * selection, and Attack hands cta.Damage to each projectile. Menu state is shared through
 * ca_GameCore statics and isselected, which OnGUI reads to draw DoTowerWindow.
 */
using UnityEngine;

public class ca_h_fire_tower_lv3_b2 : MonoBehaviour
{ 

	private int guiFontSize;
		
	public GUISkin VGS64;
	public ca_h_fire_p_b2 ca_h_fire_p_go;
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
		
	public bool isselected;
		
	private Rect windowRect;
	private RaycastHit hit;
		
		
	public AudioClip[] ca_h_fire_tower_sounds;

	public GameObject target;
	public GameObject[] towers;
	public GameObject Range_Circle;
	public ParticleEmitter[] fx;
	public range_circle rc;
	/// <summary>
	/// Copied onto each projectile as its boom_range.
	/// </summary>
	public int boom_range;

	private ca_h_fire_tower_lv4_b2 ca_h_ft_lv4_b2;

	
	private ca_tower_accesor cta;
		
		
	void Awake () 
	{
		windowRect = new Rect (0, 0, Screen.width / 2, Screen.height);
		rc = GetComponentInChildren<range_circle>();
		rc.renderer.enabled=false;
		
		
		//try assign tower accessor
		cta=GetComponent<ca_tower_accesor>();
		// The accessor gets AttackCD and damage before Start's cta.Cast. Play then reads them back
		// as cta.AttackCD and cta.Damage.
		cta.tower_AttackCD=AttackCD;
		cta.towerDamage=damage;
		
		Range_Circle.transform.localScale = new Vector3(range, 0, range);
		ca_h_ft_lv4_b2 = towers[2].gameObject.GetComponent<ca_h_fire_tower_lv4_b2> ();
	
	}
		
	void Start () 
	{
		// Up to 480 pixels high gives 20, 481 to 600 gives 24, and 601 to 800 gives 30. Taller
		// screens keep 0.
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
		// Projectiles and the upgrade effect spawn 2.7 high over the tower. This point is taken
		// once in Start, so it does not follow later moves.
		AttackPoint=new Vector3(transform.position.x,2.7f,transform.position.z);
	}
		
	void FixedUpdate () 
	{
			
		// A new target gets no added delay and is attacked once the timer is 0.
		if (target == null || target.tag=="Dead") 
		{
			target=GetClosestTarget(transform.position);
		}
			
		if (target != null) 
		{
			if (AttackTimer == 0) 
			{
				Attack ();
				// The reset reads cta.AttackCD, so the accessor's cooldown sets the firing rate,
				// not the AttackCD field.
				AttackTimer = cta.AttackCD;
			}
			
			float distance = Vector3.Distance(target.transform.position, transform.position);
			if (distance>range+0.3f)
			{
				target=null;
			}
			// The clamp runs only while a target is held. An attack therefore waits one extra step
			// after the countdown goes negative.
			if (AttackTimer<0)
			{
				AttackTimer=0;
			}
		}
		
		// The countdown runs even without a target, so the cooldown keeps elapsing between creeps.
		if (AttackTimer>0)
		{
			AttackTimer-=Time.deltaTime;
		}
			
		if (Input.touchCount>0)
		{
			if (Input.GetTouch(0).phase==TouchPhase.Ended)
			{
				// A tap ending on towers[1], with no menu open and select_index 0, gives a
				// top-down camera at height 13, opens the menu and selects this tower.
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
	/// Returns the nearest collider on layer 8 (mask 256) within range, compared by squared
	/// distance, or null when none is found.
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
	/// Plays the shot sound and spawns the projectile at AttackPoint with the tower's rotation. It
	/// hands over the blast radius, the target, cta.Damage and this tower as owner; no armor
	/// scaling happens here.
	/// </summary>
	void Attack() 
	{

		audio.PlayOneShot(ca_h_fire_tower_sounds[0]);
		ca_h_fire_p_b2 go =  (ca_h_fire_p_b2) Instantiate (ca_h_fire_p_go,AttackPoint,transform.rotation);
		go.boom_range=boom_range;
		go.target=target;
		go.damage=cta.Damage;
		go.owner = this.gameObject;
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
		
		// Each line shows the current value, the accessor's value in brackets where given, and the
		// lv4 value after the arrow.
		GUILayout.Label(tname+""+
		                "\n\nAttack Type: "+attack_type_str+""+	
		                "\nDamage: "+damage+"("+cta.Damage+")-->"+ca_h_ft_lv4_b2.damage+""+
		                "\nReload Time: "+AttackCD+"("+cta.AttackCD+")-->"+ca_h_ft_lv4_b2.AttackCD+""+
		                "\nRange: "+range+"-->"+ca_h_ft_lv4_b2.range+""+
		                "\nAoE: "+AoE+"-->"+ca_h_ft_lv4_b2.AoE+""+
		                	
		                "\n"+tdesc
		                );

		if(GUI.Button(new Rect(Screen.width*0.040f,Screen.height*0.73f,Screen.width*0.12f,Screen.height*0.20f),"UPGRADE\n"+price+"G"))
		{
			// On purchase the upgrade counter is saved, gold is paid, and the selected lv4 tower
			// replaces this one with its range circle already shown.
			if (ca_GameCore.gold>=price)
			{
				
				//Xml_achiv -15; aka "towers sold"
				//Xml_achiv -16; aka "towers upgraded"
				
				AchievementWindow.KilledCreeps[16]=AchievementWindow.KilledCreeps[16]+1;//aka "towers upgraded"
				PlayerPrefs.SetInt("TowersUpgraded",AchievementWindow.KilledCreeps[16]);
				
				ca_GameCore.gold=ca_GameCore.gold-price;
			    
			   	ca_h_fire_tower_lv4_b2 go =  (ca_h_fire_tower_lv4_b2) Instantiate (ca_h_ft_lv4_b2, transform.position, transform.rotation);
			   	go.isselected=true;
				go.audio.PlayOneShot(ca_h_fire_tower_sounds[1]);
				go.rc.renderer.enabled=true;

				Instantiate (fx[0], AttackPoint, transform.rotation);
				Destroy (gameObject);
			}
		}
			
		// Selling saves the sold counter, spawns towers[0], refunds sellprice, closes the menu and
		// resets the camera before destroying this tower.
		if(GUI.Button(new Rect(Screen.width*0.18f,Screen.height*0.73f,Screen.width*0.12f,Screen.height*0.20f),"SELL\n"+sellprice+"G"))
		{
			ca_GameCore.towersSold++;
			
			//Xml_achiv -15; aka "towers sold"
			//Xml_achiv -16; aka "towers upgraded"
				
			AchievementWindow.KilledCreeps[15]=AchievementWindow.KilledCreeps[15]+1; //aka "towers sold"
			PlayerPrefs.SetInt("TowersSold",AchievementWindow.KilledCreeps[15]);
				
			Instantiate (towers[0], transform.position, transform.rotation);
			ca_GameCore.gold=ca_GameCore.gold+sellprice;
			ca_GameCore.buildmenu=false;
			ca_GameCore.cameramove=true;
				
			ca_GameCore._camera.transform.position = new Vector3(transform.position.x,ca_GameCore.scaleInt,transform.position.z-2);
			ca_GameCore._camera.transform.rotation = Quaternion.Euler(63,0,0);
				
			Destroy (gameObject);
		}

		// Deselects the tower, hides its circle and returns the camera to the 63-degree view.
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
