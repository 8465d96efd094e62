/*
 * Runs a level-one support tower. Once placed, it periodically slows creeps in range and lowers
 * their armor, and it raises the damage and attack speed of towers in range. Its values are base
 * amounts topped up by bonuses saved in PlayerPrefs. Awake loads the bonuses, and Start adds them,
 * formats the display integers and starts the Launch loop. A tap whose raycast hits towers[1]
 * opens a window where Upgrade and Sell replace and destroy this object, while Close only hides
 * the window.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class sk_h_support_tower_lv1 : MonoBehaviour {

	private int guiFontSize;
	public GameObject slow_effect;
	/// <summary>
	/// Bonuses read from PlayerPrefs in Awake. A missing key reads as 0 and leaves the base value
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
	public string tname;
	public string targets_av;
	public string tdesc;
	public int price_lv1;
	public int price;
	public int sellprice;
	public float range;
	public int damage_inc_string;
	public int AtkSpd_inc_string;
	public int  slowing_string;
	public float armor_reduce_string;
	public bool isselected;
	private Rect windowRect;
	private RaycastHit hit;
	public GameObject[] towers;
	public GameObject target;
	public GameObject Range_Circle;
	public ParticleEmitter[] fx;
	public range_circle rc;
	private sk_h_support_tower_lv2 ca_h_st_lv2;
	void Awake () {
		Damage_inc_b = PlayerPrefs.GetFloat("sk_Damage_inc_b");
		AtkSpd_inc_b = PlayerPrefs.GetFloat("sk_AtkSpd_inc_b");
		Slowing_b = PlayerPrefs.GetFloat("sk_Slowing_b");
		Armor_Reduce_b = PlayerPrefs.GetFloat("sk_Armor_Reduce_b");
		windowRect = new Rect(0,0,Screen.width/2,Screen.height);
		rc = GetComponentInChildren<range_circle>();
		rc.renderer.enabled = false;
		Range_Circle.transform.localScale = new Vector3(range,0,range);
		// Keeps the level-two component of towers[2], so the upgrade can clone it and get a typed
		// reference back.
		ca_h_st_lv2 = towers[2].gameObject.GetComponent<sk_h_support_tower_lv2>();
	}
	void Start () {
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
		// Base of 10% plus the saved bonus. A bonus of 0.05 gives 0.15, which Calculate shows as
		// 15.
		Damage_inc = 0.10f+Damage_inc_b;
		AtkSpd_inc = 0.10f+AtkSpd_inc_b;
		Slowing = 0.10f+Slowing_b;
		Armor_Reduce = 1f+Armor_Reduce_b;
		// Launch first fires after 0.6 seconds and then restarts itself every second until Upgrade
		// stops it by name.
		StartCoroutine("Launch",0.6f);
		Calculate();
	}
	
	void  Update () {
		if(Input.touchCount >0){
			// Selection needs a finished first touch, no open build menu, select_index 0 and a
			// running timescale. Taps while paused or while a menu is open are ignored.
			if(Input.GetTouch(0).phase == TouchPhase.Ended && ca_GameCore.buildmenu == false && ca_GameCore.select_index == 0 && Time.timeScale != 0){
				Ray ray = Camera.main.ScreenPointToRay (Input.GetTouch(0).position);
				if (Physics.Raycast(ray, out hit)) {
					if (hit.collider.gameObject == towers[1])
					{
						ca_GameCore._camera.transform.position = new Vector3(transform.position.x,13,transform.position.z);
						ca_GameCore._camera.transform.rotation = Quaternion.Euler(90,0,0);
						// Setting buildmenu also makes the check above reject further taps until a
						// window button clears it.
						ca_GameCore.buildmenu = true;
						ca_GameCore.cameramove = false;
						isselected = true;
						rc.renderer.enabled = true;
					}
				}
			}	
		}
	}
	void Calculate(){
		// Fractions become whole percentages. For example, 0.15 × 100 rounds to 15 even if float
		// error gives 14.999.
		damage_inc_string = Mathf.RoundToInt(Damage_inc*100);
		AtkSpd_inc_string = Mathf.RoundToInt(AtkSpd_inc*100);
		slowing_string = Mathf.RoundToInt(Slowing*100);
		armor_reduce_string = Armor_Reduce;
	}
	IEnumerator Launch (float waitTime) {
		yield return new WaitForSeconds (waitTime);
		CreepTargets(transform.position);
		TowerTargets(transform.position);
		StartCoroutine("Launch",1f);
	}
	
	GameObject CreepTargets (Vector3 position)
	{
		// Layer mask 256 has a single bit set, so only colliders on layer 8 are found.
		Collider[] cs = Physics.OverlapSphere (position, range,256);
		if (cs.Length == 0)
			return null;
		
		GameObject selectedT = null;

		foreach (Collider col in cs) {
			
			// An existing slow is replaced only when it is weaker. Its pending dispell coroutine
			// is stopped and CastUpdate runs before the new strength is cast, so a stronger slow
			// from elsewhere is left alone.
			if(col.gameObject.GetComponent<ca_skill_st_slow>()){
				cssts = col.gameObject.GetComponent<ca_skill_st_slow>();
				if(cssts.slow < Slowing){
					cssts.StopCoroutine("dispell");
					cssts.CastUpdate();
					cssts.slow = Slowing;
					cssts.Cast();
				}
			}
			
			if(!col.gameObject.GetComponent<ca_skill_st_slow>()){
				// The effect is parented to the creep so it moves with it. A new slow component is
				// then set to this tower's strength.
				GameObject _slow_effect = Instantiate(slow_effect,col.gameObject.transform.position,Quaternion.identity) as GameObject;
				_slow_effect.transform.parent = col.gameObject.transform;
				col.gameObject.AddComponent<ca_skill_st_slow>();
				cssts = col.gameObject.GetComponent<ca_skill_st_slow>();
				cssts.slow = Slowing;
				cssts.Cast();
			}
			
			// Armor reduction follows the same rule: a weaker ar is replaced, and a component is
			// added where none exists.
			if(col.gameObject.GetComponent<ca_skill_st_armor_reduce>()){
				csstar = col.gameObject.GetComponent<ca_skill_st_armor_reduce>();
				if(csstar.ar < Armor_Reduce){
					csstar.StopCoroutine("dispell");
					csstar.CastUpdate();
					csstar.ar = Armor_Reduce;
					csstar.Cast();
				}
			}
			
			if(!col.gameObject.GetComponent<ca_skill_st_armor_reduce>()){
				col.gameObject.AddComponent<ca_skill_st_armor_reduce>();
				csstar = col.gameObject.GetComponent<ca_skill_st_armor_reduce>();
				csstar.ar = Armor_Reduce;
				csstar.Cast();
			}
		}
		return selectedT;
	}
	
	GameObject TowerTargets (Vector3 position)
	{
		// Mask 1024 equals 1 << 10, the same layer the Sell button queries.
		Collider[] ct = Physics.OverlapSphere (position, range,1024);
		if (ct.Length == 0)
			return null;
		
		GameObject selectedT = null;
		
		foreach (Collider col_ in ct) {
			cta = col_.gameObject.GetComponent<ca_tower_accesor>();
			// Each boost is raised only when the tower's current value is lower. The update call
			// runs before the new value is written and cast.
			if(cta.CD_r < AtkSpd_inc){
				cta = col_.gameObject.GetComponent<ca_tower_accesor>();
				cta.CDUpdate();
				cta.CD_r = AtkSpd_inc;
				cta.Cast();
			}
			if(cta.Damage_i < Damage_inc){
				cta = col_.gameObject.GetComponent<ca_tower_accesor>();
				cta.DUpdate();
				cta.Damage_i = Damage_inc;
				cta.Cast();
			}
		}
		return selectedT;
	}
	void OnGUI () {
		GUI.skin = VGS64;
		GUI.skin.label.fontSize = guiFontSize;
		GUI.skin.button.fontSize = guiFontSize;
		if(isselected){
			GUI.Window(0,windowRect,DoTowerWindow,string.Empty);
		}
	}
	
	void DoTowerWindow (int windowID){
		GUILayout.BeginVertical();
		GUILayout.Label(tname+"\n\nIncrease Damage: 10%("+damage_inc_string+"%)--->15%\nIncrease AtkSpd: 10%("+AtkSpd_inc_string+"%)--->15%\nSlowing: 10%("+slowing_string+"%)--->15%\nArmor Reduce: 1("+armor_reduce_string+")--->2\nRange: "+range+"\n"+tdesc);
		// As with Build, the click is checked before the gold, so a press with too little gold
		// does nothing.
		if(GUI.Button(new Rect(Screen.width*0.04f,Screen.height*0.73f,Screen.width*0.12f,Screen.height*0.2f),"UPGRADE\n"+price+"G") && ca_GameCore.gold >= price){
			ca_GameCore.gold -= price;
			// Stopping Launch first keeps this tower from applying effects again before Destroy
			// takes effect at the end of the frame.
			StopCoroutine("Launch");
			// Instantiate on a component returns the clone's component, so the cast yields the new
			// tower directly. The new tower opens selected, with its range circle visible.
			sk_h_support_tower_lv2 ca_h_st = (sk_h_support_tower_lv2)Instantiate(ca_h_st_lv2,transform.position,transform.rotation);
			ca_h_st.isselected = true;
			ca_h_st.audio.PlayOneShot(ca_h_support_tower_sounds[1]);
			ca_h_st.rc.renderer.enabled = true;
			Instantiate(fx[0],transform.position,transform.rotation);
			Destroy(gameObject);
		}
		if(GUI.Button(new Rect(Screen.width*0.18f,Screen.height*0.73f,Screen.width*0.12f,Screen.height*0.2f),"SELL\n"+sellprice)){
			// Selling puts towers[0] back at this spot and adds sellprice to the gold.
			Instantiate(towers[0],transform.position,transform.rotation);
			ca_GameCore.gold += sellprice;
			ca_GameCore.buildmenu=false;
			ca_GameCore.cameramove=true;
			ca_GameCore._camera.transform.position = new Vector3(transform.position.x,ca_GameCore.scaleInt,transform.position.z-2);
			ca_GameCore._camera.transform.rotation = Quaternion.Euler(63,0,0);
			isselected = false;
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
		if(GUI.Button(new Rect(Screen.width*0.32f,Screen.height*0.73f,Screen.width*0.12f,Screen.height*0.2f),"CLOSE")){
			// Close hides only the window and the range circle. The tower keeps running its Launch
			// loop, and the camera returns to the 63 degree view.
			ca_GameCore.buildmenu = false;
			ca_GameCore.cameramove = true;
			isselected = false;
			rc.renderer.enabled = false;
			ca_GameCore._camera.transform.position = new Vector3(transform.position.x,ca_GameCore.scaleInt,transform.position.z-2);
			ca_GameCore._camera.transform.rotation = Quaternion.Euler(63,0,0);
		}
		GUILayout.EndVertical();
	}
}
