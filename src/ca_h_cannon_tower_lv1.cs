/*
 * Runs a level-one cannon tower: each physics step it keeps or finds the nearest enemy, fires a
 * ca_h_cannon_p when its reload timer has run out, and opens a stats window when tapped. Awake
 * hands the base damage and reload time to the ca_tower_accesor before Start calls its Cast, and
 * attacks then read the accessor's values instead of these fields. The window's buttons upgrade to
 * the prefab in towers[2], sell, or close, and share menu and camera state through static
 * ca_GameCore fields.
 */
using UnityEngine;

public class ca_h_cannon_tower_lv1 : MonoBehaviour
{	int guiFontSize;
	public GUISkin VGS64;
	
	public ca_h_cannon_p ca_h_cannon_p_go;

	public Vector3 AttackPoint;
	public string  tname;
	public string  targets_av;
	public string  attack_type_str;
	public string  tdesc;
	public string  AoE;
	public float   AttackTimer;
	public float   AttackCD;
	public int     price_lv1;
	public int     price;
	public int     sellprice;
	public float   range;
	public int     attack_type;
	public int     damage;
	public bool    isselected;
	
	private Rect  windowRect;
	private RaycastHit hit;

	public AudioClip[]   ca_h_cannon_tower_sounds;
	public GameObject      target;
	/// <summary>
	/// Index 0 takes this tower's place when it is sold, index 1 is the object a tap must hit to
	/// select it, and index 2 is the level-two prefab read for stats and cloned on upgrade.
	/// </summary>
	public GameObject      [] towers;
	public GameObject      Range_Circle;
	public ParticleEmitter [] fx;
	
	private range_circle rc;
	private ca_h_cannon_tower_lv2 ca_h_ct_lv2;		// ca_h_cannon_tower_lv2

	private ca_tower_accesor cta;
	
	void Awake()
	{
		windowRect=new Rect(0, 0, Screen.width/2, Screen.height);

		rc=GetComponentInChildren<range_circle>();
		rc.renderer.enabled=false;
		
		cta=GetComponent<ca_tower_accesor>();
		
		// Set in Awake so the accessor holds the base values before Start runs cta.Cast().
		cta.tower_AttackCD=AttackCD;
		cta.towerDamage=damage;

		// The circle is flattened on y, so range 4 gives a scale of (4, 0, 4).
		Range_Circle.transform.localScale=new Vector3(range, 0, range);

		ca_h_ct_lv2=towers[2].gameObject.GetComponent<ca_h_cannon_tower_lv2>();
	}
	
	// Use this for initialization
	void Start () 
	{
		// gui font size
		if(Screen.height<=480)																							
		{	
			guiFontSize=20;
		}
		if(Screen.height<=600 && Screen.height>=481)																	
		{	
			guiFontSize=24;
		}
		if(Screen.height<=800 && Screen.height>=601)																	
		{	
			guiFontSize=30;
		}
		
		cta.Cast();
	
		AttackPoint=new Vector3(transform.position.x,1.45f, transform.position.z);
	}
	
	void FixedUpdate()
	{

		// which target will be used
		if(target==null || target.tag=="Dead")	{ target=GetClosestTarget(transform.position); }
		
		// attack target
		if(target!=null)														
		{
			// Fires only at exactly zero. Once the countdown goes below zero, the next step clamps
			// it to 0 and the step after that fires, so the real gap is a little over the reload
			// time.
			if(AttackTimer==0)
			{
				Attack();
				AttackTimer=cta.AttackCD;
			}

			float distance=Vector3.Distance(target.transform.position, transform.position);
			
			// The 0.3 margin keeps an enemy on the edge from being lost and found again each step.
			// For example, with range 5 the target is dropped only past 5.3.
			if(distance > range+0.3f)	{ target=null; }
			
			if(AttackTimer<0)	 { AttackTimer=0;}
		}
		
		if(AttackTimer>0) 
		{ 
			AttackTimer-=Time.deltaTime; 
		}
		
		if(Input.touchCount>0)
		{
			// Only a finished tap can select the tower, and only while no build menu is open and
			// select_index is 0.
			if(Input.GetTouch(0).phase==TouchPhase.Ended && !ca_GameCore.buildmenu && ca_GameCore.select_index==0)				// clicked on a tower
			{
				Ray ray=Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
				if(Physics.Raycast(ray, out hit))
				{
					if(hit.collider.gameObject==towers[1])															// tower
					{
						ca_GameCore._camera.transform.position=new Vector3(transform.position.x,13,transform.position.z);
						ca_GameCore._camera.transform.rotation=Quaternion.Euler(90,0,0);
						
						ca_GameCore.buildmenu=true;
						ca_GameCore.cameramove=false;
						isselected=true;
						
						rc.renderer.enabled=true;
					}
				}
			}
		}
	}

	GameObject GetClosestTarget (Vector3 position)											// get closest target
	{
		// Mask 256 (1 << 8) limits the search to colliders on layer 8.
		Collider[] hitColliders = Physics.OverlapSphere(position, range, 256);
		
		if (hitColliders.Length == 0) { return null; }
	
		float shortestDistance = Mathf.Infinity;
		GameObject closest = null;
		
		foreach (Collider curCollider in hitColliders)
		{
			Transform c = curCollider.transform;
			
			// Squared lengths rank the same as distances: enemies 3 and 4 units away give 9 and
			// 16. On a tie, the strict test keeps the earlier one.
			float sqrLen = (c.position - position).sqrMagnitude;
			
			if (sqrLen < shortestDistance) 
			{
				shortestDistance = sqrLen;
				closest = curCollider.gameObject;
			}
		}
	
		return closest;
	}
	
	void Attack()																			// attack
	{
		audio.PlayOneShot(ca_h_cannon_tower_sounds[0]);
		
		ca_h_cannon_p MyBullet=Instantiate(ca_h_cannon_p_go,AttackPoint,transform.rotation) as ca_h_cannon_p;
	
		MyBullet.attacktype=attack_type;
		
		MyBullet.target=target;
		MyBullet.damage=cta.Damage;
		MyBullet.owner=gameObject;
	}
	
	void OnGUI()
	{
		GUI.skin=VGS64;
		
		// gui font size
		GUI.skin.label.fontSize=guiFontSize;									
		GUI.skin.button.fontSize=guiFontSize;		
	
		if(isselected)
		{
			GUI.Window(0, windowRect, DoTowerWindow, string.Empty);
		}
	}
	
	void DoTowerWindow(int windowId)										// tower window
	{
		GUILayout.BeginVertical();

		// Each stat reads as the base value, then the accessor value in parentheses, then the
		// level-two value, e.g. Damage: 10(12)-->20.
		GUILayout.Label(tname+"\n\n"+
						"Attack Type: "+attack_type_str+"\n"+
						"Damage: "+damage+"("+cta.Damage+")-->"+ca_h_ct_lv2.damage+"\n"+
						"Reload Time: "+AttackCD+"("+cta.AttackCD+")-->"+ca_h_ct_lv2.AttackCD+"\n"+
						"Range: "+range+"-->"+ca_h_ct_lv2.range+"\n"+
						"AoE: "+AoE+"\n"+
						tdesc);
		
																										// upgrade
	if(GUI.Button(new Rect(Screen.width*0.04f,Screen.height*0.73f,Screen.width*0.12f,Screen.height*0.2f),"UPGRADE\n"+price+"G"))
		{
			if(ca_GameCore.gold>=(price))
			{
				// Achievment
				AchievementWindow.KilledCreeps[16]++;
				PlayerPrefs.SetInt("TowersUpgraded",AchievementWindow.KilledCreeps[16]);
				ca_GameCore.gold-=(price);
	
				ca_h_cannon_tower_lv2 MyTower =Instantiate(ca_h_ct_lv2, transform.position,transform.rotation) as ca_h_cannon_tower_lv2;
				
				// The clone is marked selected and its circle is shown, so the window reopens on
				// the new tower. buildmenu stays true, so the camera holds its place. The sound
				// plays through the new tower because this one is destroyed below.
				MyTower.isselected=true;
				
				MyTower.audio.PlayOneShot(ca_h_cannon_tower_sounds[1]);
				
				MyTower.rc.renderer.enabled=true;
				
				Instantiate(fx[0],AttackPoint, transform.rotation);
				
				Destroy(gameObject);
			}
		}
																										// sell
		if(GUI.Button(new Rect(Screen.width*0.18f,Screen.height*0.73f,Screen.width*0.12f,Screen.height*0.2f),"SELL\n"+sellprice+"G"))
		{
			ca_GameCore.towersSold++;
			AchievementWindow.KilledCreeps[15]++;
			PlayerPrefs.SetInt("TowersSold",AchievementWindow.KilledCreeps[15]);
			Instantiate(towers[0], transform.position,transform.rotation);
			ca_GameCore.gold+=sellprice;
			ca_GameCore.buildmenu=false;
			ca_GameCore.cameramove=true;
			// Hands the camera back: it goes above the tower at height scaleInt, 2 units back,
			// tilted 63 degrees.
			ca_GameCore._camera.transform.position=new Vector3(transform.position.x,ca_GameCore.scaleInt,transform.position.z-2);
			ca_GameCore._camera.transform.rotation=Quaternion.Euler(63,0,0);
			isselected=false;
			
			Destroy(gameObject);
		}
																										// close
		if(GUI.Button(new Rect(Screen.width*0.32f,Screen.height*0.73f,Screen.width*0.12f,Screen.height*0.2f),"CLOSE"))
		{
			ca_GameCore.buildmenu=false;
			ca_GameCore.cameramove=true;
			isselected=false;
			// Closing keeps the tower but hides its range circle again.
			rc.renderer.enabled=false;
			ca_GameCore._camera.transform.position=new Vector3(transform.position.x,ca_GameCore.scaleInt,transform.position.z-2);
			ca_GameCore._camera.transform.rotation=Quaternion.Euler(63,0,0);
		}

		GUILayout.EndVertical();
	}
}
