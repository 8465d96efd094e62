/*
 * Runs a support tower that, once a second, slows and lowers the armor of nearby enemies and
 * raises the damage and attack speed of nearby towers. Its strengths are fixed bases plus upgrade
 * bonuses read from PlayerPrefs in Awake and summed in Start. A self-restarting Launch coroutine
 * drives the CreepTargets and TowerTargets passes. Tapping the tower sets isselected, which makes
 * OnGUI draw its window with Sell and Close buttons. It shares selection and camera state through
 * ca_GameCore's static fields.
 */
using UnityEngine;
using System.Collections;

public class sk_h_support_tower_lv4 : MonoBehaviour {
	
	public  GameObject slow_effect;
	/// <summary>
	/// Upgrade bonuses from PlayerPrefs; a missing key reads as 0, so the base values below apply
	/// unchanged.
	/// </summary>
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
	
	public AudioClip[] ca_h_support_tower_sounds;
	
	public GUISkin VGS64;
	
	//GUI
	public string tname;
	public string targets_av;
	public string tdesc;
	
	public int sellprice;
	
	public float range;
	
	public int damage_inc_string;
	public int AtkSpd_inc_string;
	public int slowing_string;
	public float armor_reduce_string;
	
	public bool isselected=false;

	private Rect windowRect;

	private RaycastHit hit;
	public GameObject[] towers;
	public GameObject target;
	public GameObject Range_Circle;
	
	public ParticleEmitter[] fx;
	public range_circle rc;
	
	private int guiFontSize=0;
	
	void Awake(){
		Damage_inc_b = PlayerPrefs.GetFloat("sk_Damage_inc_b");
		AtkSpd_inc_b = PlayerPrefs.GetFloat("sk_AtkSpd_inc_b");
		Slowing_b = PlayerPrefs.GetFloat("sk_Slowing_b");
		Armor_Reduce_b = PlayerPrefs.GetFloat("sk_Armor_Reduce_b");
		
		// The info window covers the left half of the screen at full height.
		windowRect = new Rect (0, 0, Screen.width/2 , Screen.height);
		rc = gameObject.GetComponentInChildren<range_circle>();
        rc.renderer.enabled=false;
		// Only x and z are scaled to range, so the circle stays flat and matches the OverlapSphere
		// radius.
		Range_Circle.transform.localScale = new Vector3 (range,0,range);
	}
	
	void Start () {
		// Heights above 800 match none of these cases and keep guiFontSize at 0.
		if(Screen.height <= 480){
 			guiFontSize = 20;
		}
		if(Screen.height <= 600 && Screen.height >= 481){
			guiFontSize = 24;
		}
		if(Screen.height <= 800 && Screen.height >= 601){
			guiFontSize = 30;
		}
		
		// Example: a stored Damage_inc_b of 0.1 gives 0.35, shown as 35% by Calculate.
		Damage_inc = 0.25f + Damage_inc_b;
		AtkSpd_inc = 0.25f + AtkSpd_inc_b;
		Slowing = 0.25f + Slowing_b;
		Armor_Reduce = 4f + Armor_Reduce_b;
		
		// Calculate must run after the sums above, since it converts them to display values.
		StartCoroutine("Launch",0.6f);
		Calculate();
	}
	
	void Update () {
	  if (Input.touchCount > 0){		
        // buildmenu being false keeps a tap from selecting this tower while another menu is open.
        if(Input.GetTouch(0).phase == TouchPhase.Ended && ca_GameCore.buildmenu == false && Time.timeScale != 0){	
            if(ca_GameCore.select_index == 0){
                Ray ray = Camera.main.ScreenPointToRay (Input.GetTouch(0).position);
                if (Physics.Raycast(ray, out hit)) { 
                    if(System.Object.Equals(hit.collider.gameObject,towers[1])){
                        // Moves the camera above the tower and points it straight down, locking
                        // camera movement while the window is open.
                        ca_GameCore._camera.transform.position = new Vector3(transform.position.x,13f,transform.position.z);
                        ca_GameCore._camera.transform.rotation = Quaternion.Euler(90f,0f,0f);
                        ca_GameCore.buildmenu = true;
                        ca_GameCore.cameramove = false;
                        isselected=true;
                        rc.renderer.enabled=true;
                    }
                }
            }
        }
	   }
	}
	
	void Calculate(){
		// Fractions become whole percentages; for example, 0.25 gives 25.
		damage_inc_string = Mathf.RoundToInt(Damage_inc * 100f);
		AtkSpd_inc_string = Mathf.RoundToInt(AtkSpd_inc * 100f);
		slowing_string = Mathf.RoundToInt(Slowing * 100f);
		armor_reduce_string = Armor_Reduce;
	}
	
 	/// <summary>
 	/// The first pass comes after waitTime (0.6 s), then each run restarts itself with 1 s, so
 	/// effects are refreshed about once a second.
 	/// </summary>
 	IEnumerator Launch(float waitTime){
   		yield return new WaitForSeconds(waitTime);
   		CreepTargets(transform.position);
   		TowerTargets(transform.position);
   		StartCoroutine("Launch", 1f);
  	}
	
	GameObject CreepTargets (Vector3 position) 
	{
	    // Only colliders on layer 8 (mask 1<<8) are checked.
	    var hitColliders = Physics.OverlapSphere(position, range, 1<<8);
	    if (hitColliders.Length == 0)
	        return null;
	    GameObject closest = null;
	    foreach (var collider in hitColliders) {
	    // An existing slow is replaced only when weaker than this tower's, so a creep keeps the
	    // strongest slow among overlapping towers. Its pending dispell coroutine is stopped before
	    // recasting.
	    if(collider.gameObject.GetComponent<ca_skill_st_slow>() != null){
	     cssts = collider.gameObject.GetComponent<ca_skill_st_slow>();
	     if(cssts.slow < Slowing){
          cssts.StopCoroutine("dispell");
          cssts.CastUpdate();
	      cssts.slow = Slowing;
	      cssts.Cast();
		 }
	    }
	    // This check runs after the previous one, so a component added here is not processed again
	    // in the same pass. A new slow also gets the visual effect, parented to the creep so it
	    // follows it.
	    if(collider.gameObject.GetComponent<ca_skill_st_slow>() == null){
	    GameObject _slow_effect;
		_slow_effect = Instantiate (slow_effect, collider.gameObject.transform.position, Quaternion.Euler(Vector3.up)) as GameObject;
		_slow_effect.transform.parent = collider.gameObject.transform;
	      collider.gameObject.AddComponent<ca_skill_st_slow>();
         cssts = collider.gameObject.GetComponent<ca_skill_st_slow>();
	      cssts.slow = Slowing;
	      cssts.Cast();
	    }
	    // Armor reduction follows the same rule as the slow: replaced only when weaker, otherwise
	    // added fresh.
	    if(collider.gameObject.GetComponent<ca_skill_st_armor_reduce>() != null){
	     csstar = collider.gameObject.GetComponent<ca_skill_st_armor_reduce>();
	     if(csstar.ar < Armor_Reduce){
          csstar.StopCoroutine("dispell");
          csstar.CastUpdate();
	      csstar.ar = Armor_Reduce;
	      csstar.Cast();
		 }
	    }
	    if(collider.gameObject.GetComponent<ca_skill_st_armor_reduce>() == null){
	      collider.gameObject.AddComponent<ca_skill_st_armor_reduce>();
         csstar = collider.gameObject.GetComponent<ca_skill_st_armor_reduce>();
	      csstar.ar = Armor_Reduce;
	      csstar.Cast();
	    }
	    }
	    return closest;
	}
	
	GameObject TowerTargets (Vector3 position) 
	{
	    // Towers on layer 10, which includes any tower buffed by several support towers.
	    var hitColliders = Physics.OverlapSphere(position, range, 1<<10);
	    if (hitColliders.Length == 0)
	        return null;
	    GameObject closest = null;
	    foreach (var collider in hitColliders) {
	     cta = collider.gameObject.GetComponent<ca_tower_accesor>();
         // A boost is only raised, never lowered, so a tower keeps the largest cooldown and damage
         // boost among overlapping support towers. Equal values are left untouched.
         if(cta.CD_r < AtkSpd_inc){  
          cta = collider.gameObject.GetComponent<ca_tower_accesor>();
	      cta.CDUpdate();
	      cta.CD_r = AtkSpd_inc;
	      cta.Cast();
	     }
         if(cta.Damage_i < Damage_inc){    
          cta = collider.gameObject.GetComponent<ca_tower_accesor>();
	      cta.DUpdate();
	      cta.Damage_i = Damage_inc;
	      cta.Cast();
	     }
	    }
	    return closest;
	}
	
	
    void OnGUI(){
	GUI.skin = VGS64;
	GUI.skin.label.fontSize = guiFontSize;
	GUI.skin.button.fontSize = guiFontSize;	
	 if(isselected == true){
	   GUI.Window (0, windowRect,DoTowerWindow,string.Empty);
     }
    }
	
	void DoTowerWindow (int windowID) {
	 GUILayout.BeginVertical();
     // The fixed numbers are the base values; the parenthesised ones are the current totals,
     // bonuses included.
     GUILayout.Label(
         tname+
	     "\n\nIncrease Damage: 25"+"%"+"("+damage_inc_string+"%)"+
		 "\nIncrease AtkSpd: 25"+"%"+"("+AtkSpd_inc_string+"%)"+
		 "\nSlowing: 25"+"%"+"("+slowing_string+"%)"+
		 "\nArmor Reduce: 4"+"("+armor_reduce_string+")"+
		 "\nRange: "+range+"\n"+tdesc
	 );
	 
	if (GUI.Button (new Rect (Screen.width*0.18f, Screen.height*0.73f, Screen.width*0.12f, Screen.height*0.2f), "SELL\n"+sellprice)) {
		 // towers[0] is spawned in this tower's place before it is destroyed below.
		 Instantiate(towers[0],transform.position, transform.rotation);
         ca_GameCore.gold+=Mathf.RoundToInt(sellprice);
         ca_GameCore.buildmenu=false;
         ca_GameCore.cameramove = true;
		 // Restores the normal angled camera view.
		 ca_GameCore._camera.transform.position = new Vector3(transform.position.x,ca_GameCore.scaleInt,transform.position.z - 2f);
	     ca_GameCore._camera.transform.rotation = Quaternion.Euler(63f,0f,0f);;
         isselected=false;
		 // Every tower in range loses this tower's boosts.
		 foreach(Collider col in Physics.OverlapSphere(transform.position, range, 1 << 10)) {
		 	cta = col.gameObject.GetComponent<ca_tower_accesor>();
		 	if(cta != null){
		 	 cta.DUpdate();
		 	 cta.CDUpdate();
		 	}
		 }
		 Destroy(gameObject);
    }
	// Closing does the same camera and menu reset as selling, but also hides the range circle and
	// keeps the tower.
	if (GUI.Button (new Rect (Screen.width*0.32f, Screen.height*0.73f, Screen.width*0.12f, Screen.height*0.2f), "CLOSE")) {
         ca_GameCore.buildmenu=false;
	     ca_GameCore.cameramove = true;
		 isselected=false;
	    rc.renderer.enabled=false;
		 ca_GameCore._camera.transform.position = new Vector3(transform.position.x,ca_GameCore.scaleInt,transform.position.z - 2f);
	     ca_GameCore._camera.transform.rotation = Quaternion.Euler(63f,0f,0f);;
	}


    GUILayout.EndVertical();
	}
}
