/*
 * Drives a tower that, after a 0.6 s delay and then once per second, puts slow and armor-reduction
 * components on colliders on layer 8 within range. On the same cycle it raises the cooldown and
 * damage values of each ca_tower_accesor on layer 10 within range. Each strength is a fixed base
 * plus a bonus that Awake reads from PlayerPrefs; Start combines them, and Calculate turns them
 * into whole percentages for the window. Tapping towers[1] while no menu is open moves the camera
 * over the tower and opens an IMGUI window. Its buttons upgrade to the prefab in towers[2], sell
 * back to towers[0], or close.
 */
using UnityEngine;
using System.Collections;

public class sk_h_support_tower_lv2 : MonoBehaviour {
	private int guiFontSize;
	public GameObject slow_effect;
	/// <summary>
	/// Bonuses read in Awake; PlayerPrefs.GetFloat returns 0 for a missing key, which leaves only
	/// the base strength.
	/// </summary>
	float Damage_inc_b;
	float AtkSpd_inc_b;
	float Slowing_b;
	float Armor_Reduce_b;
	/// <summary>
	/// Effective strengths set in Start as base plus bonus; targets keep whichever value is
	/// stronger.
	/// </summary>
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
	/// Whole-percent copies for the window label, filled by Calculate; armor reduction is shown
	/// unscaled, so it stays a float.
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
	/// Upgrade prefab taken from towers[2]; Instantiate on a component clones its whole GameObject
	/// and returns the copy's component.
	/// </summary>
	sk_h_support_tower_lv3 ca_h_st_lv3;
	
	void Awake() {
		Damage_inc_b = PlayerPrefs.GetFloat ("sk_Damage_inc_b");
		AtkSpd_inc_b = PlayerPrefs.GetFloat ("sk_AtkSpd_inc_b");
		Slowing_b = PlayerPrefs.GetFloat ("sk_Slowing_b");
		Armor_Reduce_b = PlayerPrefs.GetFloat ("sk_Armor_Reduce_b");
		
		windowRect = new Rect(0,0,Screen.width/2,Screen.height);
		
		rc = GetComponentInChildren(typeof(range_circle)) as range_circle;
		rc.renderer.enabled = false;
		// The circle is scaled by range on x and z and flattened to zero height.
		Range_Circle.transform.localScale = new Vector3(range,0,range);
		
		
		ca_h_st_lv3 = towers[2].gameObject.GetComponent<sk_h_support_tower_lv3>();
	}
	
	// Use this for initialization
	void Start () {
		// Font size steps with screen height: up to 480 gives 20, 481–600 gives 24, and 601–800
		// gives 30; taller screens match no branch and keep the field's default of 0.
		if ( Screen.height <= 480 ) {
			guiFontSize = 20;
		}
		if ( Screen.height <= 600 && Screen.height >= 481 ) {
			guiFontSize = 24;
		}
		if ( Screen.height <= 800 && Screen.height >= 601) {
			guiFontSize = 30;
		}
		// Example: a stored sk_Damage_inc_b of 0.05 gives 0.15 + 0.05 = 0.2, which Calculate shows
		// as 20.
		Damage_inc = 0.15f+Damage_inc_b;
		AtkSpd_inc = 0.15f+AtkSpd_inc_b;
		Slowing = 0.15f+Slowing_b;
		Armor_Reduce = 2f+Armor_Reduce_b;
		// Launch is started by name so that the upgrade button can stop it with
		// StopCoroutine("Launch").
		StartCoroutine("Launch",0.6f);
		
		// Calculate must run after the four assignments above because it reads them.
		Calculate();
	}
	
	void Update() {
		
		if( Input.touchCount > 0 ) {
			// A tap counts only when the first touch has ended, no build menu is open,
			// select_index is 0 and time is not paused. Because selecting sets buildmenu, a second
			// tower cannot open its window on top.
			if( Input.GetTouch(0).phase == TouchPhase.Ended && !ca_GameCore.buildmenu && ca_GameCore.select_index == 0 && Time.timeScale != 0 ) {
				Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
				if(Physics.Raycast(ray,out hit)){
					if(hit.collider.gameObject == towers[1]) {
						// Places the camera 13 units above the tower, looking straight down; Sell
						// and Close restore the tilted view.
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
		// Example: a value of 0.234 gives 23.4, which Mathf.RoundToInt turns into 23.
		damage_inc_string = Mathf.RoundToInt( Damage_inc * 100 );
		AtkSpd_inc_string = Mathf.RoundToInt( AtkSpd_inc * 100 );
		slowing_string = Mathf.RoundToInt ( Slowing * 100 );
		armor_reduce_string = Armor_Reduce;
	}
	
	// Launch
	IEnumerator Launch(float waitTime) {
		// Each run starts the next one before it ends, so one Launch is live at a time, repeating
		// every 1 s.
		yield return (new WaitForSeconds(waitTime));
		CreepTargets(transform.position);
		TowerTargets(transform.position);
		StartCoroutine("Launch",1f);
	}
	
	GameObject CreepTargets(Vector3 position) {
		// The mask 1 << 8 keeps only layer 8; an empty result ends the pass.
		Collider[] hitColliders = Physics.OverlapSphere(position, range, 1 << 8);
		if(hitColliders.Length == 0) {
			return null;
		}
		
		GameObject bestTarget = null;
		
		foreach(Collider c in hitColliders) {
			// An existing slow is replaced only by a stronger one: its dispell coroutine is
			// stopped, CastUpdate runs, then the new value is set and applied with Cast. An equal
			// or stronger slow is left as it is.
			if(c.gameObject.GetComponent<ca_skill_st_slow>()!= null) {
				cssts = c.gameObject.GetComponent<ca_skill_st_slow>();
				if ( cssts.slow < Slowing ) { 
					cssts.StopCoroutine("dispell");
					cssts.CastUpdate();
					cssts.slow = Slowing;
					cssts.Cast();
				}
			}
			// Because this check runs after the block above, a target refreshed there is not
			// treated as new. A new target gets a slow_effect child, which follows it and is
			// destroyed with it, plus a fresh slow component.
			if(c.gameObject.GetComponent<ca_skill_st_slow>() == null) {
				GameObject _s =  Instantiate(slow_effect,c.gameObject.transform.position,Quaternion.Euler(Vector3.up)) as GameObject;
				_s.transform.parent = c.gameObject.transform;
				c.gameObject.AddComponent<ca_skill_st_slow>();
				cssts = c.gameObject.GetComponent<ca_skill_st_slow>();
				cssts.slow = Slowing;
				cssts.Cast();
			}
			// Armor reduction follows the same rule, replacing ar only when it is stronger.
			if(c.gameObject.GetComponent<ca_skill_st_armor_reduce>()!= null) {
				csstar = c.gameObject.GetComponent<ca_skill_st_armor_reduce>();
				if ( csstar.ar < Armor_Reduce ) {
					csstar.StopCoroutine("dispell");
					csstar.CastUpdate();
					csstar.ar = Armor_Reduce;
					csstar.Cast();
				}
			}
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
		// Every collider on layer 10 is expected to carry ca_tower_accesor, because cta is used
		// without a null check.
		Collider[] hitColliders = Physics.OverlapSphere(position, range, 1 << 10);
		if(hitColliders.Length == 0) {
			return null;
		}
		
		GameObject bestTarget = null;
		
		foreach(Collider c in hitColliders) {
			cta = c.gameObject.GetComponent<ca_tower_accesor>();
			// Cooldown and damage are compared separately, so one can be raised while the other is
			// kept; each change runs CDUpdate or DUpdate before the value is set and Cast is
			// called.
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
		
		// GUI.skin is global, so each pass reapplies this tower's font size.
		GUI.skin = VGS64;
		GUI.skin.label.fontSize = guiFontSize;
		GUI.skin.button.fontSize = guiFontSize;
		
		if ( isselected ) {
			GUI.Window(0,windowRect,DoTowerWindow,string.Empty);
		}
		
	}
	
	void DoTowerWindow(int windowID) {
		
		GUILayout.BeginVertical();
		
		// Each line shows the fixed base, the current value with bonuses in parentheses, and the
		// next level's base.
		GUILayout.Label( 
		tname+"\n\n"+
		"Increase Damage: "+"15%"+"("+damage_inc_string+"%)--->20%"+"\n"+
		"Increase AtkSpd: "+"15%"+"("+AtkSpd_inc_string+"%)--->20%"+"\n"+
		"Slowing: "+"15%"+"("+slowing_string+"%)--->20%"+"\n"+
		"Armor Reduce: "+"2"+"("+armor_reduce_string+")--->3"+"\n"+
		"Range: "+range+"\n"+
		tdesc
		);
		
		// GUI.Button is evaluated first so the button is always drawn; a click without enough gold
		// does nothing.
		if ( GUI.Button(new Rect(Screen.width*0.04f, Screen.height*0.73f, Screen.width*0.12f, Screen.height*0.2f),"UPGRADE\n"+price+"G") && ca_GameCore.gold >= price ) {
			ca_GameCore.gold -= price;
			StopCoroutine("Launch");
			// The new tower is marked selected and its circle shown, so with buildmenu still true
			// the window carries straight over. The sound plays on the new tower because this
			// object is destroyed right after.
			sk_h_support_tower_lv3 sk_h_st_lv3 = (sk_h_support_tower_lv3)Instantiate(ca_h_st_lv3,transform.position,transform.rotation);
			sk_h_st_lv3.isselected = true;
			sk_h_st_lv3.audio.PlayOneShot(ca_h_support_tower_sounds[1]);
			sk_h_st_lv3.rc.renderer.enabled = true;
			Instantiate(fx[0],transform.position,transform.rotation);
			Destroy(gameObject);
		}
		
		if ( GUI.Button(new Rect(Screen.width*0.18f, Screen.height*0.73f, Screen.width*0.12f, Screen.height*0.2f),"SELL\n"+sellprice) ) {
			// Spawns towers[0] in this tower's place and refunds sellprice; the camera returns to
			// height scaleInt, 2 units behind the tower and tilted 63 degrees.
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
			// Clearing buildmenu lets taps select towers again.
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
