/*
 * Drives the next tower level, which works the same way as the level below but with stronger
 * bases: 0.2 for damage, attack speed and slowing, and 3 for armor reduction. Awake reads the
 * PlayerPrefs bonuses, and Start adds them to the bases and starts the Launch loop. Each pass
 * slows and armor-reduces colliders on layer 8 and boosts each ca_tower_accesor on layer 10 within
 * range. Tapping towers[1] opens a window whose buttons upgrade to the sk_h_support_tower_lv4
 * prefab in towers[2], sell back to towers[0], or close.
 */
using UnityEngine;
using System.Collections;

public class sk_h_support_tower_lv3 : MonoBehaviour {
	private int guiFontSize;
	public GameObject slow_effect;
	/// <summary>
	/// The bonuses default to 0 when their PlayerPrefs keys are missing.
	/// </summary>
	float Damage_inc_b;
	float AtkSpd_inc_b;
	float Slowing_b;
	float Armor_Reduce_b;
	public float Damage_inc;
	public float AtkSpd_inc;
	public float Slowing;
	public float Armor_Reduce;
	
	private ca_skill_st_slow cssts;
	private ca_skill_st_armor_reduce csstar;
	private ca_tower_accesor cta;
	
	public AudioClip[] 	ca_h_support_tower_sounds;
	public GUISkin		VGS64;
	
	public string	tname;
	public string	targets_av;
	public string	tdesc;
	
	public int		price;
	public int		sellprice;
	public float	range;
	/// <summary>
	/// Percent values for the label; armor reduction is displayed unscaled.
	/// </summary>
	public int 		damage_inc_string;
	public int 		AtkSpd_inc_string;
	public int 		slowing_string;
	public float 	armor_reduce_string;
	
	public bool		isselected;
	private Rect	windowRect;
	private RaycastHit	hit;
	
	public GameObject[]	towers;
	public GameObject	target;
	public GameObject	Range_Circle;
	
	public ParticleEmitter[] fx;
	
	public range_circle	rc;
	
	/// <summary>
	/// Upgrade prefab component from towers[2]; cloning it copies its GameObject.
	/// </summary>
	sk_h_support_tower_lv4 ca_h_st_lv4;
	
	void Awake() {
		Damage_inc_b = PlayerPrefs.GetFloat ("sk_Damage_inc_b");
		AtkSpd_inc_b = PlayerPrefs.GetFloat ("sk_AtkSpd_inc_b");
		Slowing_b = PlayerPrefs.GetFloat ("sk_Slowing_b");
		Armor_Reduce_b = PlayerPrefs.GetFloat ("sk_Armor_Reduce_b");
		
		// The window covers the left half of the screen at full height.
		windowRect = new Rect(0,0,Screen.width/2,Screen.height);
		
		rc = GetComponentInChildren(typeof(range_circle)) as range_circle;
		rc.renderer.enabled = false;
		Range_Circle.transform.localScale = new Vector3(range,0,range);
		
		
		ca_h_st_lv4 = towers[2].gameObject.GetComponent<sk_h_support_tower_lv4>();
	}
	
	// Use this for initialization
	void Start () {
		// Heights up to 480, 600 and 800 give font sizes 20, 24 and 30; above 800 no branch runs
		// and the size stays 0.
		if ( Screen.height <= 480 ) {
			guiFontSize = 20;
		}
		if ( Screen.height <= 600 && Screen.height >= 481 ) {
			guiFontSize = 24;
		}
		if ( Screen.height <= 800 && Screen.height >= 601) {
			guiFontSize = 30;
		}
		// Example: a bonus of 0.05 gives 0.2 + 0.05 = 0.25, shown as 25.
		Damage_inc = 0.2f+Damage_inc_b;
		AtkSpd_inc = 0.2f+AtkSpd_inc_b;
		Slowing = 0.2f+Slowing_b;
		Armor_Reduce = 3f+Armor_Reduce_b;
		// Starting by name allows the upgrade button to stop it with StopCoroutine("Launch").
		StartCoroutine("Launch",0.6f);
		
		// Must follow the assignments above, which it converts.
		Calculate();
	}
	
	void Update() {
		
		if( Input.touchCount > 0 ) {
			// The tap is ignored while a build menu is open, select_index is nonzero or the game
			// is paused.
			if( Input.GetTouch(0).phase == TouchPhase.Ended && !ca_GameCore.buildmenu && ca_GameCore.select_index == 0 && Time.timeScale != 0 ) {
				Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
				if(Physics.Raycast(ray,out hit)){
					if(hit.collider.gameObject == towers[1]) {
						// Top-down view 13 units above the tower until Sell or Close resets it.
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
		
	}
	
	void Calculate() {
		// Example: 0.25 × 100 = 25, rounded to 25.
		damage_inc_string = Mathf.RoundToInt( Damage_inc * 100 );
		AtkSpd_inc_string = Mathf.RoundToInt( AtkSpd_inc * 100 );
		slowing_string = Mathf.RoundToInt ( Slowing * 100 );
		armor_reduce_string = Armor_Reduce;
	}
	
	// Launch
	IEnumerator Launch(float waitTime) {
		// The first pass comes 0.6 s after Start; each run schedules the next one 1 s later.
		yield return (new WaitForSeconds(waitTime));
		CreepTargets(transform.position);
		TowerTargets(transform.position);
		StartCoroutine("Launch",1f);
	}
	
	GameObject CreepTargets(Vector3 position) {
		// The mask 1 << 8 selects only layer 8.
		Collider[] hitColliders = Physics.OverlapSphere(position, range, 1 << 8);
		if(hitColliders.Length == 0) {
			return null;
		}
		
		GameObject bestTarget = null;
		
		foreach(Collider c in hitColliders) {
			if(c.gameObject.GetComponent<ca_skill_st_slow>()!= null) {
				cssts = c.gameObject.GetComponent<ca_skill_st_slow>();
				// Only a weaker existing slow is replaced: its dispell is stopped, CastUpdate
				// runs, then the new value is cast.
				if ( cssts.slow < Slowing ) { 
					cssts.StopCoroutine("dispell");
					cssts.CastUpdate();
					cssts.slow = Slowing;
					cssts.Cast();
				}
			}
			// Runs after the refresh check, so only a target that had no slow gets the parented
			// effect and a new component.
			if(c.gameObject.GetComponent<ca_skill_st_slow>() == null) {
				GameObject _s =  Instantiate(slow_effect,c.gameObject.transform.position,Quaternion.Euler(Vector3.up)) as GameObject;
				_s.transform.parent = c.gameObject.transform;
				c.gameObject.AddComponent<ca_skill_st_slow>();
				cssts = c.gameObject.GetComponent<ca_skill_st_slow>();
				cssts.slow = Slowing;
				cssts.Cast();
			}
			if(c.gameObject.GetComponent<ca_skill_st_armor_reduce>()!= null) {
				csstar = c.gameObject.GetComponent<ca_skill_st_armor_reduce>();
				// Same stronger-only replacement, using ar.
				if ( csstar.ar < Armor_Reduce ) {
					csstar.StopCoroutine("dispell");
					csstar.CastUpdate();
					csstar.ar = Armor_Reduce;
					csstar.Cast();
				}
			}
			// New armor reductions spawn no visual effect.
			if(c.gameObject.GetComponent<ca_skill_st_armor_reduce>() == null) {
				c.gameObject.AddComponent<ca_skill_st_armor_reduce>();
				csstar = c.gameObject.GetComponent<ca_skill_st_armor_reduce>();
				csstar.ar = Armor_Reduce;
				csstar.Cast();
			}
		}
		
		return bestTarget;
	}
	
	GameObject TowerTargets(Vector3 position) {
		Collider[] hitColliders = Physics.OverlapSphere(position, range, 1 << 10);
		if(hitColliders.Length == 0) {
			return null;
		}
		
		GameObject bestTarget = null;
		
		foreach(Collider c in hitColliders) {
			// Assumes each layer-10 collider has ca_tower_accesor.
			cta = c.gameObject.GetComponent<ca_tower_accesor>();
			// Cooldown and damage are compared independently; each change calls its update method
			// before the new value is set and Cast runs.
			if ( cta.CD_r < AtkSpd_inc ) {
				cta = c.gameObject.GetComponent<ca_tower_accesor>();
				cta.CDUpdate();
				cta.CD_r = AtkSpd_inc;
				cta.Cast();
			}
			if ( cta.Damage_i < Damage_inc ) {
				cta = c.gameObject.GetComponent<ca_tower_accesor>();
				cta.DUpdate();
				cta.Damage_i = Damage_inc;
				cta.Cast();
			}
			
		}
		
		return bestTarget;
	}
	
	void OnGUI() {
		
		GUI.skin = VGS64;
		// Reapplied every pass because the skin is global.
		GUI.skin.label.fontSize = guiFontSize;
		GUI.skin.button.fontSize = guiFontSize;
		
		if ( isselected ) {
			GUI.Window(0,windowRect,DoTowerWindow,string.Empty);
		}
		
	}
	
	void DoTowerWindow(int windowID) {
		
		GUILayout.BeginVertical();
		
		GUILayout.Label( 
		tname+"\n\n"+
		"Increase Damage: "+"20%"+"("+damage_inc_string+"%)--->25%"+"\n"+
		"Increase AtkSpd: "+"20%"+"("+AtkSpd_inc_string+"%)--->25%"+"\n"+
		"Slowing: "+"20%"+"("+slowing_string+"%)--->25%"+"\n"+
		"Armor Reduce: "+"3"+"("+armor_reduce_string+")--->4"+"\n"+
		"Range: "+range+"\n"+
		tdesc
		);
		
		// The button is always drawn; the gold check applies only after a click.
		if ( GUI.Button(new Rect(Screen.width*0.04f, Screen.height*0.73f, Screen.width*0.12f, Screen.height*0.2f),"UPGRADE\n"+price+"G") && ca_GameCore.gold >= price ) {
			ca_GameCore.gold -= price;
			StopCoroutine("Launch");
			// The selected state and circle pass to the new tower, and its audio plays the sound
			// because this object is destroyed.
			sk_h_support_tower_lv4 sk_h_st_lv4 = (sk_h_support_tower_lv4)Instantiate(ca_h_st_lv4,transform.position,transform.rotation);
			sk_h_st_lv4.isselected = true;
			sk_h_st_lv4.audio.PlayOneShot(ca_h_support_tower_sounds[1]);
			sk_h_st_lv4.rc.renderer.enabled = true;
			Instantiate(fx[0],transform.position,transform.rotation);
			Destroy(gameObject);
		}
		
		if ( GUI.Button(new Rect(Screen.width*0.18f, Screen.height*0.73f, Screen.width*0.12f, Screen.height*0.2f),"SELL\n"+sellprice) ) {
			// Spawns towers[0], refunds sellprice and resets the camera to the tilted view.
			Instantiate(towers[0],transform.position,transform.rotation);
			ca_GameCore.gold += sellprice;
			ca_GameCore.buildmenu = false;
			ca_GameCore.cameramove = true;
			ca_GameCore._camera.transform.position = new Vector3(transform.position.x,ca_GameCore.scaleInt,transform.position.z-2.0f);
			ca_GameCore._camera.transform.rotation = Quaternion.Euler(63,0,0);
			isselected = false;
			// Every tower in range loses this tower's boosts.
			foreach(Collider col in Physics.OverlapSphere(transform.position, range, 1 << 10)) {
				cta = col.gameObject.GetComponent<ca_tower_accesor>();
				if ( cta != null ) {
					cta.DUpdate();
					cta.CDUpdate();
				}
			}
			Destroy(gameObject);
		}
		
		if ( GUI.Button(new Rect(Screen.width*0.32f, Screen.height*0.73f, Screen.width*0.12f, Screen.height*0.2f),"CLOSE") ) {
			// Reopens tower selection and restores the tilted camera view.
			ca_GameCore.buildmenu = false;
			ca_GameCore.cameramove = true;
			isselected = false;
			rc.renderer.enabled = false;
			ca_GameCore._camera.transform.position = new Vector3(transform.position.x,ca_GameCore.scaleInt,transform.position.z-2.0f);
			ca_GameCore._camera.transform.rotation = Quaternion.Euler(63,0,0);
		}
		
		GUILayout.EndVertical();
		
	}
}
