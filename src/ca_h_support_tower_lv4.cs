/*
 * Runs a support tower that, about once a second, weakens creeps and strengthens other towers
 * inside its range, and lets the player inspect or sell it through a window opened by a tap. Awake
 * loads saved bonuses and Start adds them to fixed bases, so Start's values rely on Awake having
 * run first. Start then launches a coroutine that restarts itself and calls CreepTargets and
 * TowerTargets on each pass. Update opens the window by setting isselected and the shared
 * ca_GameCore flags, OnGUI draws it while isselected is true, and its buttons clear those flags
 * again.
 */
using UnityEngine;
using System.Collections;


public class ca_h_support_tower_lv4 : MonoBehaviour {
	//GUI
	private int guiFontSize;
	public GameObject slow_effect;
	private float Damage_inc_b;
	private float AtkSpd_inc_b;
	private float Slowing_b;
	private float Armor_Reduce_b;
	public float Damage_inc;
	public float AtkSpd_inc;
	public float Slowing;
	public float Armor_Reduce;
	private ca_skill_st_slow cssts;
	private ca_skill_st_armor_reduce csstar;
	private ca_tower_accesor cta;
	// Sounds
	public AudioClip[] ca_h_support_tower_sounds;
	public GUISkin VGS64;
	public string tname;
	public string targets_av;
	public string tdesc;
	public int sellprice;
	public float range;
	public int damage_inc_string;
	public int AtkSpd_inc_string;
	public int slowing_string;
	public float armor_reduce_string;
	public bool isselected;
	private Rect windowRect;
	private RaycastHit hit;
	public GameObject[] towers;
	public GameObject target;
	public GameObject Range_Circle;
	public ParticleEmitter[] fx;
	public range_circle rc;

	void Awake(){
		// PlayerPrefs.GetFloat returns 0 for a missing key, so without saved upgrades every bonus
		// is 0 and the tower runs on its base values.
		Damage_inc_b = PlayerPrefs.GetFloat("Damage_inc_b");
		AtkSpd_inc_b = PlayerPrefs.GetFloat("AtkSpd_inc_b");
		Slowing_b = PlayerPrefs.GetFloat("Slowing_b");
		Armor_Reduce_b = PlayerPrefs.GetFloat("Armor_Reduce_b");
		// The window covers the left half of the screen and is sized once, from the screen size at
		// load.
		windowRect = new Rect(0, 0, Screen.width/2, Screen.height);
		rc = GetComponentInChildren<range_circle>();
		rc.renderer.enabled=false;
		// Only X and Z take the range, so the circle stays flat.
		Range_Circle.transform.localScale= new Vector3(range,0,range);
	}

	void Start () {
		// Screens taller than 800 match no branch and keep the default of 0.
		if (Screen.height <= 480){guiFontSize = 20;}
		if (Screen.height <= 600 && Screen.height >= 481) { guiFontSize = 24;}
		if (Screen.height <= 800 && Screen.height >= 601) { guiFontSize = 30;}
		// Each final value is base plus saved bonus; a saved Damage_inc_b of 0.05 gives 0.30,
		// which Calculate turns into 30 for the window.
		Damage_inc = 0.25f+Damage_inc_b;
		AtkSpd_inc = 0.25f+AtkSpd_inc_b;
		Slowing = 0.25f+Slowing_b;
		Armor_Reduce = 4+Armor_Reduce_b;
		// The first pulse comes 0.6 seconds after Start, and each later pulse comes one second
		// after the previous one.
		StartCoroutine ("Launch",0.6f);
		Calculate();
	}

	void Update(){

		if (Input.touchCount > 0) {
			// Only the end of a first-finger tap counts, and only when no menu is open, nothing is
			// selected and the game is not paused.
			if (Input.GetTouch (0).phase == TouchPhase.Ended && ca_GameCore.buildmenu == false && ca_GameCore.select_index == 0 && Time.timeScale != 0) {
				Ray ray = Camera.main.ScreenPointToRay (Input.GetTouch (0).position);
		
				if (Physics.Raycast (ray, out hit)) {	
					// towers[1] is the collider that stands for this tower, while towers[0] is the
					// object spawned in its place when it is sold.
					if(hit.collider.gameObject == towers[1]){
						// The camera moves straight overhead at height 13, and buildmenu blocks
						// the other tap handlers until the window is closed.
						ca_GameCore._camera.transform.position = new Vector3(transform.position.x,13,transform.position.z);
						ca_GameCore._camera.transform.rotation = Quaternion.Euler (90, 0, 0);
						ca_GameCore.buildmenu = true;
						ca_GameCore.cameramove = false;
						isselected = true;
						rc.renderer.enabled=true;
					
					}
				}
			}
		}
		
	}

	void Calculate(){
		// Fractions become whole percents for the label, so 0.25 becomes 25.
		damage_inc_string = Mathf.RoundToInt (Damage_inc * 100);
		AtkSpd_inc_string = Mathf.RoundToInt (AtkSpd_inc * 100);
		slowing_string = Mathf.RoundToInt (Slowing * 100);
		armor_reduce_string = Armor_Reduce;

	}

	IEnumerator Launch (float waitTime) {
		yield return new WaitForSeconds (waitTime);
		CreepTargets (transform.position);
		TowerTargets (transform.position);
		// Restarting by name keeps the loop going with a one-second gap for as long as this object
		// exists.
		StartCoroutine ("Launch",1f);
	}
	
	GameObject CreepTargets (Vector3 position)
	{
		// Layer 8 holds creeps.
		Collider[] hitColliders = Physics.OverlapSphere(position,range,1 << 8);
		if (hitColliders.Length == 0) {
			return null; }

		GameObject target = null;

		foreach (Collider other in hitColliders) {
			// The stronger effect wins: an existing slow is replaced only when it is weaker than
			// this tower's, so 0.2 is raised to 0.25 while 0.3 from another source is left alone.
			// The creep's pending dispell coroutine is stopped and CastUpdate is called before the
			// new value is cast.
			if (other.gameObject.GetComponent<ca_skill_st_slow> () != null) {
				cssts = other.gameObject.GetComponent<ca_skill_st_slow>();
				if(cssts.slow < Slowing){
				cssts.StopCoroutine("dispell");
				cssts.CastUpdate();
				cssts.slow = Slowing;
				cssts.Cast();
				}
			}
			if(other.gameObject.GetComponent<ca_skill_st_slow> () == null){
				// A creep met for the first time gets the visual effect parented to it, so the
				// effect moves with the creep, and then a fresh slow component.
				GameObject fx = Instantiate(slow_effect,other.gameObject.transform.position,Quaternion.Euler ( Vector3.up)) as GameObject;
				fx.transform.parent = other.gameObject.transform;
				other.gameObject.AddComponent<ca_skill_st_slow>();
				cssts = other.gameObject.GetComponent<ca_skill_st_slow>();
				cssts.slow = Slowing;
				cssts.Cast();
			
			}
			// Armor reduction follows the same stronger-wins rule, but adds no visual effect.
			if (other.gameObject.GetComponent<ca_skill_st_armor_reduce> () != null) {
				csstar = other.gameObject.GetComponent<ca_skill_st_armor_reduce>();
				if(csstar.ar < Armor_Reduce){
					csstar.StopCoroutine("dispell");
					csstar.CastUpdate();
					csstar.ar = Armor_Reduce;
					csstar.Cast();
				}
			}
			if(other.gameObject.GetComponent<ca_skill_st_armor_reduce> () == null)
			{
				other.gameObject.AddComponent<ca_skill_st_armor_reduce>();
				csstar = other.gameObject.GetComponent<ca_skill_st_armor_reduce>();
				csstar.ar = Armor_Reduce;
				csstar.Cast();
				
			}
		
		}
		return target;
	}

	GameObject TowerTargets (Vector3 position)
	{
		// Layer 10 holds towers, and each one found is expected to carry ca_tower_accesor.
		Collider[] hitColliders = Physics.OverlapSphere(position,range,1 << 10);
		if (hitColliders.Length == 0) {
			return null; }
		
		GameObject target = null;
		
		foreach (Collider other in hitColliders) {
			cta = other.gameObject.GetComponent<ca_tower_accesor>();
			// Tower buffs keep the same stronger-wins rule: CDUpdate or DUpdate runs before the
			// higher value is written and cast, and equal values are left untouched.
			if(cta.CD_r < AtkSpd_inc){
				cta = other.gameObject.GetComponent<ca_tower_accesor>();
				cta.CDUpdate();
				cta.CD_r = AtkSpd_inc;
				cta.Cast();
			}
			if(cta.Damage_i < Damage_inc){
				cta = other.gameObject.GetComponent<ca_tower_accesor>();
				cta.DUpdate();
				cta.Damage_i = Damage_inc;
				cta.Cast();
		    }


		}
		return target;
	}

	
	void OnGUI(){
		GUI.skin = VGS64;
		// Font sizes are written to the shared skin on every GUI pass so that they match this
		// screen.
		GUI.skin.label.fontSize =  guiFontSize;
		GUI.skin.button.fontSize =  guiFontSize;
	if (isselected) {GUI.Window(0,windowRect,DoTowerWindow,string.Empty);}
	}

	void DoTowerWindow(int windowID) {
		
		GUILayout.BeginVertical ();
		// Each line shows the base value and then, in parentheses, the current value, which is
		// base plus saved bonus.
		GUILayout.Label (tname + "\n\nIncrease Damage: 25%(" + damage_inc_string
		              + "%)\nIncrease AtkSpd: 25%(" + AtkSpd_inc_string 
		             + "%)\nSlowing: 25%(" + slowing_string 
		              + "%)\nArmor Reduce: 4(" + armor_reduce_string 
		              + ")\nRange: "+ range +"\n" 
		              + tdesc);
		// Button rectangles are fractions of the screen, and because the window sits at the origin
		// they land at the same place on screen.
		if (GUI.Button(new Rect(Screen.width*0.18f,Screen.height*0.73f,Screen.width*0.12f,Screen.height*0.2f),"SELL\n"+ sellprice))
		{
			// towers[0] is spawned at this tower's position and rotation before this object is
			// destroyed.
			Instantiate (towers[0], transform.position, transform.rotation);
			//add gold
			ca_GameCore.gold+=sellprice;
			ca_GameCore.buildmenu = false;
			ca_GameCore.cameramove = true;
			// The camera returns to its angled play view, scaleInt high and 2 units behind the
			// tower.
			ca_GameCore._camera.transform.position = new Vector3(transform.position.x,ca_GameCore.scaleInt,transform.position.z-2);
			ca_GameCore._camera.transform.rotation = Quaternion.Euler (63, 0, 0);
			isselected = false;
			// Every tower in range loses this tower's boosts.
			foreach(Collider col in Physics.OverlapSphere(transform.position, range, 1 << 10)) {
				cta = col.gameObject.GetComponent<ca_tower_accesor>();
				if(cta != null){
					cta.DUpdate();
					cta.CDUpdate();
				}
			}
			// Destroying the object also ends the Launch loop, so no further pulses are applied.
			Destroy(this.gameObject);
		}
		if (GUI.Button(new Rect(Screen.width*0.32f,Screen.height*0.73f,Screen.width*0.12f,Screen.height*0.2f),"CLOSE"))
		{
			//Close Menu
			ca_GameCore.buildmenu = false;
			ca_GameCore.cameramove = true;
			isselected = false;
			// This hides the range circle only; the tower keeps pulsing.
			rc.renderer.enabled=false;
			ca_GameCore._camera.transform.position = new Vector3(transform.position.x,ca_GameCore.scaleInt,transform.position.z-2);
			ca_GameCore._camera.transform.rotation = Quaternion.Euler (63, 0, 0);
		}
		GUILayout.EndVertical();
	}
}
