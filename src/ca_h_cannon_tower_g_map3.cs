/*
 * Cannon tower build menu for a map with six icon slots. Start chooses the font size from the
 * screen height, scales Range_Circle to the tower's range and sets the camera 13 units above the
 * spot looking down. OnGUI draws the stats window and the icon row. Five of the six icons, plus
 * BUILD and CLOSE, each instantiate something at this position and destroy the menu. BUILD and
 * CLOSE also clear buildmenu, set cameramove and tilt the camera back.
 */
using System;
using UnityEngine;
using AdmobAdLib;

public class ca_h_cannon_tower_g_map3 : MonoBehaviour {

	public GameObject _ca_h_tf;
	public Rect windowRect;
	public GameObject Range_Circle;
	
	public Texture2D[] icons;
	
	public GameObject[] towersG;
	public GameObject _ca_h_cannon_tower;
	/// <summary>
	/// Set once in Awake; every stat line, the price shown and the gold check read it.
	/// </summary>
	private ca_h_cannon_tower_lv1 ca_h_ct_lv1;
	
	public GUISkin VGS64;
	
	private int guiFontSize;

	// Use this for initialization
	void Awake () {
		ca_h_ct_lv1 = _ca_h_cannon_tower.GetComponent<ca_h_cannon_tower_lv1>();
	}
	
	void Start () {
		// The three checks do not overlap, so at most one applies; for example, a height of 600
		// gives 24 and 601 gives 30.
		if (Screen.height <= 480) {
			guiFontSize=20;
			}
		if (Screen.height <= 600 && Screen.height >= 481) {
			guiFontSize=24;
			}
		if (Screen.height <= 800 && Screen.height >= 601) {
			guiFontSize=30;
			}		
		// Screen.width/2 is integer division, so an odd width such as 1281 gives 640.
		windowRect = new Rect(0, 0, Screen.width/2, Screen.height*0.8f);
		Range_Circle.transform.localScale = new Vector3(ca_h_ct_lv1.range,0,ca_h_ct_lv1.range);
		transform.position = new Vector3(transform.position.x,0,transform.position.z);
		ca_GameCore._camera.transform.position = 
			new Vector3(transform.position.x,13,transform.position.z);
		ca_GameCore._camera.transform.rotation = Quaternion.Euler(90,0,0);
	}

	void OnGUI () {
		GUI.skin = VGS64;
		GUI.skin.label.fontSize = guiFontSize;
		GUI.skin.button.fontSize = guiFontSize;
		GUI.Window(0, windowRect, DoCannonTowerWindow, "");
		
		if (GUI.Button(new Rect(Screen.width * 0, Screen.height * 0.8f,
			Screen.width * 0.12f, Screen.height * 0.2f),"")) {
			Instantiate(towersG[0],
				transform.position,
				transform.rotation);
			Destroy(gameObject);
		}
		GUI.DrawTexture(new Rect(Screen.width * 0 , Screen.height * 0.8f,
			Screen.width * 0.12f, Screen.height * 0.2f),
			icons[0]);				
				
		if (GUI.Button(new Rect(Screen.width * 0.12f, Screen.height * 0.8f,
			Screen.width * 0.12f, Screen.height * 0.2f),"")) {

		}
		GUI.DrawTexture(new Rect(Screen.width * 0.12f, Screen.height * 0.8f,
			Screen.width * 0.12f, Screen.height * 0.2f),
			icons[1]);	
					
		if (GUI.Button(new Rect(Screen.width * 0.24f , Screen.height * 0.8f,
			Screen.width * 0.12f, Screen.height * 0.2f),"")) {
			Instantiate(towersG[2],
				transform.position,
				transform.rotation);
			Destroy(gameObject);
		}
		GUI.DrawTexture(new Rect(Screen.width * 0.24f , Screen.height * 0.8f,
			Screen.width * 0.12f, Screen.height * 0.2f),
			icons[2]);	
			
		if (GUI.Button(new Rect(Screen.width * 0.36f, Screen.height * 0.8f,
			Screen.width * 0.12f, Screen.height * 0.2f),"")) {
			Instantiate(towersG[3],
				transform.position,
				transform.rotation);
			Destroy(gameObject);
		}
		GUI.DrawTexture(new Rect(Screen.width * 0.36f, Screen.height * 0.8f,
			Screen.width * 0.12f, Screen.height * 0.2f),
			icons[3]);	
			
		// Slots run left to right at 0, 0.12, 0.24, 0.36 and 0.48 of the width, with one more at
		// 0.72. Icon i is drawn over slot i, and towersG[5] is the highest index read.
		if (GUI.Button(new Rect(Screen.width * 0.48f, Screen.height * 0.8f,
			Screen.width * 0.12f, Screen.height * 0.2f),"")) {
			Instantiate(towersG[4],
				transform.position,
				transform.rotation);
			Destroy(gameObject);
		}
		GUI.DrawTexture(new Rect(Screen.width * 0.48f, Screen.height * 0.8f,
			Screen.width * 0.12f, Screen.height * 0.2f),
			icons[4]);	
				
		if (GUI.Button(new Rect(Screen.width * 0.72f, Screen.height * 0.8f,
			Screen.width * 0.12f, Screen.height * 0.2f),"")) {
			Instantiate(towersG[5],
				transform.position,
				transform.rotation);
			Destroy(gameObject);
		}
		GUI.DrawTexture(new Rect(Screen.width * 0.72f, Screen.height * 0.8f,
			Screen.width * 0.12f, Screen.height * 0.2f),
			icons[5]);	

	}
	void DoCannonTowerWindow (int windowID) {
		GUILayout.BeginVertical();
		// The values are joined into one label, so each stat shows in its default string form; for
		// example, a reload time of 1.5 reads 1.5.
		GUILayout.Label(ca_h_ct_lv1.tname+"\n" +
		                "\nAttack Type: "+ca_h_ct_lv1.attack_type_str+
		                "\nCost: "+ca_h_ct_lv1.price_lv1+
		                "\nDamage: "+ca_h_ct_lv1.damage+
		                "\nReload Time: "+ca_h_ct_lv1.AttackCD+
		                "\nRange: "+ca_h_ct_lv1.range+
		                "\nAoE: "+ca_h_ct_lv1.AoE);


		if (GUI.Button(new Rect(Screen.width * 0.04f, Screen.height * 0.53f,
			Screen.width * 0.12f, Screen.height * 0.2f),"BUILD\n"+ca_h_ct_lv1.price_lv1+"G")
			&& ca_GameCore.gold >= ca_h_ct_lv1.price_lv1) {
			// Two counters go up: ca_GameCore.towersBuilt and the achievement entry at index 14,
			// and only the latter is saved.
			ca_GameCore.towersBuilt = ca_GameCore.towersBuilt + 1;
			AchievementWindow.KilledCreeps[14]=AchievementWindow.KilledCreeps[14]+1;
			PlayerPrefs.SetInt("TowersBuilt",AchievementWindow.KilledCreeps[14]);
			ca_GameCore.gold -= ca_h_ct_lv1.price_lv1;
			Instantiate(_ca_h_cannon_tower,
				transform.position,
				transform.rotation);
			// BUILD and CLOSE set the same two flags and camera pose, so a change to one path
			// should be matched in the other.
			ca_GameCore.buildmenu = false;
			ca_GameCore.cameramove = true;
			ca_GameCore._camera.transform.position = new Vector3(transform.position.x,ca_GameCore.scaleInt,transform.position.z-2);
			ca_GameCore._camera.transform.rotation = Quaternion.Euler(63,0,0);
			Destroy(gameObject);
			}
		
		if (GUI.Button(new Rect(Screen.width * 0.18f, Screen.height * 0.53f,
			Screen.width * 0.12f, Screen.height * 0.2f),"CLOSE")) {
			// CLOSE skips the gold check and all counters.
			Instantiate(_ca_h_tf,
				transform.position,
				transform.rotation);
			ca_GameCore.buildmenu = false;
			ca_GameCore.cameramove = true;
			ca_GameCore._camera.transform.position = new Vector3(transform.position.x,ca_GameCore.scaleInt,transform.position.z-2);
			ca_GameCore._camera.transform.rotation = Quaternion.Euler(63,0,0);
			Destroy(gameObject);
			}
		GUILayout.EndVertical();
	}
}
