/*
 * Runs a placed level-1 support tower. Once a second it slows and lowers the armor of creeps in
 * range, and it raises the attack speed and damage of towers in range. Start adds bonuses saved in
 * PlayerPrefs to base values, and Calculate turns them into display numbers. A finished touch on
 * towers[1] selects the tower, opening a window that upgrades, sells or closes it. These steps
 * share state through static fields on ca_GameCore. Upgrade stops the Launch loop, spawns the
 * level-2 tower and destroys this one.
 */
using UnityEngine;
using System.Collections;
using System.Timers;

public class ca_h_support_tower_lv1 : MonoBehaviour {
	int guiFontSize;
	public GameObject slow_effect;
	/// <summary>
	/// These are bonuses saved in PlayerPrefs. Start adds them to the base values in the public
	/// fields below.
	/// </summary>
	float Damage_inc_b, AtkSpd_inc_b, Slowing_b, Armor_Reduce_b;
	public float Damage_inc, AtkSpd_inc, Slowing, Armor_Reduce;
	ca_skill_st_slow cssts;
	ca_skill_st_armor_reduce csstar;
	public AudioClip[] ca_h_support_tower_sounds;
	public GUISkin VGS64;
	public string tname;
	public string targets_av;
	public string tdesc;
	public int price_lv1;
	public int price;
	public int sellprice;
	public float range;
	/// <summary>
	/// Calculate fills these display values, which this tower's window and the build menus show.
	/// </summary>
	public int damage_inc_string;
	public int AtkSpd_inc_string;
	public int slowing_string;
	public float armor_reduce_string;
	public bool isselected;
	Rect windowRect;

	ca_tower_accesor cta;

	RaycastHit hit;

	public GameObject[] towers;
	public GameObject target;
	public GameObject Range_Circle;
	public ParticleEmitter[] fx;
	public range_circle rc;
	ca_h_support_tower_lv2 ca_h_st_lv2;

	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake () {
		// PlayerPrefs.GetFloat returns 0 for a missing key, so without saved bonuses the tower
		// uses only the base values.
		Damage_inc_b = PlayerPrefs.GetFloat ("Damage_inc_b");
		AtkSpd_inc_b = PlayerPrefs.GetFloat ("AtkSpd_inc_b");
		Slowing_b = PlayerPrefs.GetFloat ("Slowing_b");
		Armor_Reduce_b = PlayerPrefs.GetFloat ("Armor_Reduce_b");
		
		windowRect = new Rect(0,0,Screen.width/2,Screen.height);
		rc = GetComponentInChildren<range_circle>();
		// The range circle stays hidden until the tower is selected.
		rc.renderer.enabled = false;
		Range_Circle.transform.localScale = new Vector3 (range, 0, range);

		// DoTowerWindow instantiates this cached level-2 component when the tower is upgraded.
		ca_h_st_lv2 = towers [2].gameObject.GetComponent<ca_h_support_tower_lv2> ();
	}

	void Start() {
		if (Screen.height <= 480) {
			guiFontSize = 20;
		}
		if (Screen.height <= 600 && Screen.height >= 481) {
			guiFontSize = 24;
		}
		if (Screen.height <= 800 && Screen.height >= 601) {
			guiFontSize = 30;
		}

		// For example, a saved Damage_inc_b of 0.05 gives Damage_inc 0.15.
		Damage_inc = 0.1f+Damage_inc_b;
		AtkSpd_inc = 0.1f+AtkSpd_inc_b;
		Slowing = 0.1f+Slowing_b;
		Armor_Reduce = 1.0f+Armor_Reduce_b;

		// The first pulse comes 0.6 s after Start. Starting by name lets StopCoroutine("Launch")
		// end the loop on upgrade.
		StartCoroutine ("Launch", 0.6f);
		Calculate ();
	}

	/// <summary>
	/// Fixeds the update.
	/// </summary>
	void Update(){//ChecktouchPhaseEnd
		if (Input.touchCount>0){
			// Selection needs a touch that has just ended, no open build menu, select_index 0 and
			// an unpaused game.
			if (Input.GetTouch(0).phase == TouchPhase.Ended && ca_GameCore.buildmenu == false && ca_GameCore.select_index == 0 && Time.timeScale != 0) {//Raycast	
				Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
				
				if(Physics.Raycast(ray, out hit)){
					if (hit.collider.gameObject == towers[1]){
						ca_GameCore._camera.transform.position = new Vector3(transform.position.x,13f,transform.position.z);
						ca_GameCore._camera.transform.rotation = Quaternion.Euler(90,0,0);
						// This opens the menu state: buildmenu blocks other selections, cameramove
						// is off, and isselected makes OnGUI draw the window.
						ca_GameCore.buildmenu = true;
						ca_GameCore.cameramove = false;
						isselected = true;
						rc.renderer.enabled = true;
						return;
					}
				}
			}
		}//Raycastend
	}

	void Calculate(){
		// Percentages are rounded, so Damage_inc 0.15 becomes 15. Armor reduction stays a plain
		// float.
		damage_inc_string = Mathf.RoundToInt (Damage_inc * 100);
		AtkSpd_inc_string = Mathf.RoundToInt (AtkSpd_inc * 100);
		slowing_string = Mathf.RoundToInt (Slowing * 100);
		armor_reduce_string = Armor_Reduce * 1;
	}

	IEnumerator Launch(float waitTime) {
		yield return new WaitForSeconds (waitTime);
		CreepTargets (transform.position);
		TowerTargets (transform.position);
		// The loop reschedules itself every 1.0 s until it is stopped by name.
		StartCoroutine("Launch", 1.0f);
	}

	GameObject CreepTargets(Vector3 position) {
		// Only colliders on layer 8 are gathered.
		Collider[] hitColliders = Physics.OverlapSphere (position, range, 1 << 8);//1 << 8はCreepレイヤー
		
		int i = 0;
		if (hitColliders.Length == 0)
		{
			return null;
		}
		
		GameObject ClosestCollider = null;
		
		while (i < hitColliders.Length)
		{
			// An existing slow is only replaced by a stronger one. Its pending dispell is stopped,
			// and the slow is recast with this tower's value. A slow of equal or greater strength
			// is left untouched.
			if(hitColliders[i].gameObject.GetComponent<ca_skill_st_slow>()!=null){
				cssts = hitColliders[i].gameObject.GetComponent<ca_skill_st_slow>();
				if(cssts.slow<Slowing){
					cssts.StopCoroutine("dispell");
					cssts.CastUpdate();
					cssts.slow = Slowing;
					cssts.Cast();
				}
			}
			
			// A creep with no slow gets the effect object parented to it, plus a new component
			// cast with Slowing.
			if(hitColliders[i].gameObject.GetComponent<ca_skill_st_slow>()==null){
				GameObject _slow_effect = Instantiate(slow_effect, hitColliders [i].gameObject.transform.position, Quaternion.identity) as GameObject;
				_slow_effect.transform.parent =hitColliders[i].gameObject.transform;
				hitColliders[i].gameObject.AddComponent<ca_skill_st_slow>();
				cssts = hitColliders[i].gameObject.GetComponent<ca_skill_st_slow>();
				cssts.slow = Slowing;
				cssts.Cast();
			}

			// Armor reduction follows the same rule: it only goes up, and a missing component is
			// added.
			if(hitColliders[i].gameObject.GetComponent<ca_skill_st_armor_reduce>()!=null){
				csstar = hitColliders[i].gameObject.GetComponent<ca_skill_st_armor_reduce>();
				if(csstar.ar<Armor_Reduce){
					csstar.StopCoroutine("dispell");
					csstar.CastUpdate();
					csstar.ar = Armor_Reduce;
					csstar.Cast();
				}
			}

			if(hitColliders[i].gameObject.GetComponent<ca_skill_st_armor_reduce>()==null){
				hitColliders[i].gameObject.AddComponent<ca_skill_st_armor_reduce>();
				csstar = hitColliders[i].gameObject.GetComponent<ca_skill_st_armor_reduce>();
				csstar.ar = Armor_Reduce;
				csstar.Cast();
			}
			
			i++;
		}
		return ClosestCollider;
	}

	GameObject TowerTargets(Vector3 position) {
		// Only colliders on layer 10 are gathered.
		Collider[] hitColliders = Physics.OverlapSphere (position, range, 1 << 10);//1 << 10はTowerレイヤー
		
		int i = 0;
		if (hitColliders.Length == 0)
		{
			return null;
		}
		
		GameObject ClosestCollider = null;
		
		while (i < hitColliders.Length)
		{
			cta = hitColliders [i].gameObject.GetComponent<ca_tower_accesor> ();
			// Each tower keeps only the highest cooldown and damage boost offered. A lower or
			// equal value here changes nothing.
			if(cta.CD_r<AtkSpd_inc){
				cta = hitColliders [i].gameObject.GetComponent<ca_tower_accesor> ();
				cta.CDUpdate ();
				cta.CD_r = AtkSpd_inc;
				cta.Cast ();
			}

			if(cta.Damage_i<Damage_inc){
				cta = hitColliders [i].gameObject.GetComponent<ca_tower_accesor> ();
				cta.DUpdate ();
				cta.Damage_i = Damage_inc;
				cta.Cast ();
			}
			
			i++;
		}
		return ClosestCollider;
	}

	void OnGUI() {
		GUI.skin = VGS64;
		GUI.skin.label.fontSize = guiFontSize;
		GUI.skin.button.fontSize = guiFontSize;

		if(isselected == true) {
			GUI.Window(0, windowRect, DoTowerWindow, "");
		}
	}
	void DoTowerWindow(int windowID) {
		GUILayout.BeginVertical();
		
		// The text shows the base and next-level values, with the current values in parentheses.
		// For example, "10%(15%)--->15%".
		GUILayout.Label(tname+"\n\nIncrease Damage: 10%("+damage_inc_string+"%)--->15%"+"\nIncrease AtkSpd: 10%("+AtkSpd_inc_string+"%)--->15%"+"\nSlowing: 10%("+slowing_string+"%)--->15%"+"\nArmor Reduce: 1("+armor_reduce_string+")--->2"
		                +"\nRange: "+range
		                +"\n"+tdesc);
		
		if (GUI.Button(new Rect(Screen.width*0.04f,Screen.height*0.73f,Screen.width*0.12f,Screen.height*0.2f), "UPGRADE\n"+price+"G")) {
			if(ca_GameCore.gold >= price){
				ca_GameCore.gold -= price;
				// Stopping Launch before the destroy prevents any further pulse from this tower.
				StopCoroutine("Launch");
				ca_h_support_tower_lv2 t = (ca_h_support_tower_lv2)Instantiate(ca_h_st_lv2, transform.position, transform.rotation);
				// The new tower opens already selected, with its circle visible. buildmenu and the
				// camera are left unchanged here.
				t.isselected = true;
				t.audio.PlayOneShot(ca_h_support_tower_sounds [1]);
				t.rc.renderer.enabled = true;
				Instantiate(fx [0], transform.position, transform.rotation);
				Destroy(gameObject);
			}
		}
		
		if (GUI.Button(new Rect(Screen.width*0.18f,Screen.height*0.73f,Screen.width*0.12f,Screen.height*0.2f), "SELL\n"+sellprice)) {
			// Selling spawns towers[0] at the spot, refunds sellprice and resets the view the same
			// way as CLOSE.
			Instantiate(towers[0], transform.position, transform.rotation);
			ca_GameCore.gold += sellprice;
			ca_GameCore.buildmenu = false;
			ca_GameCore.cameramove = true;
			ca_GameCore._camera.transform.position = new Vector3(transform.position.x, ca_GameCore.scaleInt, transform.position.z-2f);
			ca_GameCore._camera.transform.rotation = Quaternion.Euler(63,0,0);
			isselected = false;
			// Every tower in range loses this tower's boosts.
			foreach(Collider col in Physics.OverlapSphere(transform.position, range, 1 << 10)) {
				cta = col.gameObject.GetComponent<ca_tower_accesor>();
				if(cta!=null){
					cta.DUpdate ();
					cta.CDUpdate ();
				}
			}
			Destroy(gameObject);
		}
		
		if (GUI.Button(new Rect(Screen.width*0.32f,Screen.height*0.73f,Screen.width*0.12f,Screen.height*0.2f), "CLOSE")) {
			// Closing only hides the window and circle. The tower keeps pulsing.
			ca_GameCore.buildmenu = false;
			ca_GameCore.cameramove = true;
			isselected = false;
			rc.renderer.enabled = false;
			ca_GameCore._camera.transform.position = new Vector3(transform.position.x, ca_GameCore.scaleInt, transform.position.z-2f);
			ca_GameCore._camera.transform.rotation = Quaternion.Euler(63,0,0);
		}
		GUILayout.EndVertical();
	}
}
