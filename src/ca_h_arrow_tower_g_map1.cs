/*
 * Shows a build menu for one map spot and lets the player build an arrow tower there or swap the
 * menu for another prefab. Awake caches the tower's stats component before Start reads it. Start
 * picks a font size from the screen height, scales the range circle, drops this object to ground
 * height and points the shared camera straight down. Each OnGUI pass draws a stats window with
 * Build and Close buttons, plus a bottom row of icon buttons. Every path that acts spawns a prefab
 * and destroys this object.
 */
using System;
using UnityEngine;

public class ca_h_arrow_tower_g_map1 : MonoBehaviour
{

public GameObject _ca_h_tf ;
public Rect windowRect;
public GameObject Range_Circle ;
public Texture2D[] icons ;
public GameObject[] towersG ;
public GameObject _ca_h_arrow_tower ;
public GUISkin VGS64;
private int guiFontSize;

/// <summary>
/// Static, so one value is shared by every instance. When it is true, OnGUI adds three buttons that
/// swap in towersG entries 1 to 3.
/// </summary>
public static bool ct_bool;
ca_h_arrow_tower_lv1 ca_h_at_lv1;

/// <summary>
/// Start and the window both read this component, so _ca_h_arrow_tower must carry a
/// ca_h_arrow_tower_lv1.
/// </summary>
void Awake(){
	ca_h_at_lv1 = _ca_h_arrow_tower.GetComponent<ca_h_arrow_tower_lv1>();
}

void Start (){
	
	// The band is chosen by screen height. For example, 720 pixels falls in 601 to 800 and gives
	// 30.
	if(Screen.height <= 480){
	guiFontSize =  20;
	} if(Screen.height <= 600 && Screen.height >= 481){
	guiFontSize =  24;
	} if(Screen.height <= 800 && Screen.height >= 601){
	guiFontSize =  30;
	}
	

	// At 1280 by 720 the window is 640 by 576, anchored at the top-left corner.
	windowRect = new Rect(0,0,Screen.width/2,Screen.height*0.8f);
	// The tower's range sets both horizontal axes of the circle, and y is flattened to zero.
	Range_Circle.transform.localScale = new Vector3 (ca_h_at_lv1.range, 0, ca_h_at_lv1.range);
	
	transform.position = new Vector3(transform.position.x, 0, transform.position.z);
	
	ca_GameCore._camera.transform.position = new Vector3(transform.position.x, 13, transform.position.z);
	ca_GameCore._camera.transform.rotation = Quaternion.Euler(90, 0, 0);
	
}

void OnGUI() {
	
	
	// The sizes are written into the shared skin, so every label and button drawn after this uses
	// them.
	GUI.skin = VGS64;
	GUI.skin.label.fontSize = guiFontSize;
	GUI.skin.button.fontSize = guiFontSize;
	
	
	GUI.Window(0, windowRect, DoArrowTowerWindow, string.Empty);
	
	

	// Each slot is an empty button with its icon drawn afterwards over the same rect, so the
	// picture sits on top. Each slot is 12 percent of the screen wide and fills the bottom 20
	// percent.
	if(GUI.Button(new Rect(Screen.width*0, Screen.height*0.8f, Screen.width*0.12f, Screen.height*0.2f), string.Empty)){
	}
	GUI.DrawTexture (new Rect(Screen.width*0, Screen.height*0.8f, Screen.width*0.12f, Screen.height*0.2f), icons[0]);
	
	if(ct_bool){
		if(GUI.Button(new Rect(Screen.width*0.12f, Screen.height*0.8f, Screen.width*0.12f, Screen.height*0.2f), string.Empty)){
			Instantiate(towersG[1], transform.position, transform.rotation);
			Destroy(gameObject);
		}
		GUI.DrawTexture (new Rect(Screen.width*0.12f, Screen.height*0.8f, Screen.width*0.12f, Screen.height*0.2f), icons[1]);
		
		if(GUI.Button(new Rect(Screen.width*0.24f, Screen.height*0.8f, Screen.width*0.12f, Screen.height*0.2f), string.Empty)){
			Instantiate(towersG[2], transform.position, transform.rotation);
			Destroy(gameObject);
		}
		GUI.DrawTexture (new Rect(Screen.width*0.24f, Screen.height*0.8f, Screen.width*0.12f, Screen.height*0.2f), icons[2]);
		
		if(GUI.Button(new Rect(Screen.width*0.72f, Screen.height*0.8f, Screen.width*0.12f, Screen.height*0.2f), string.Empty)){
			Instantiate(towersG[3], transform.position, transform.rotation);
			Destroy(gameObject);
		}
		GUI.DrawTexture (new Rect(Screen.width*0.72f, Screen.height*0.8f, Screen.width*0.12f, Screen.height*0.2f), icons[3]);
	}
}


void DoArrowTowerWindow(int windowID){
	
	
	GUILayout.BeginVertical(); 
		GUILayout.Label(ca_h_at_lv1.tname+"\n\nAttack Type: "+ca_h_at_lv1.attack_type_str+"\nCost: "+ca_h_at_lv1.price_lv1+"\nDamage: "+ca_h_at_lv1.damage+"\nReload Time: "+ca_h_at_lv1.AttackCD+"\nRange: "+ca_h_at_lv1.range+"\nAoE: "+ca_h_at_lv1.AoE);
		// Nothing happens unless gold covers price_lv1.
		if(GUI.Button(new Rect(Screen.width*0.04f, Screen.height*0.53f, Screen.width*0.12f, Screen.height*0.2f), "BUILD\n"+ca_h_at_lv1.price_lv1+"G")){
			if(ca_GameCore.gold >= ca_h_at_lv1.price_lv1){
			ca_GameCore.towersBuilt++ ;
			// Slot 14 of the shared counter array is saved under the TowersBuilt key.
			AchievementWindow.KilledCreeps[14]++;
			PlayerPrefs.SetInt("TowersBuilt", AchievementWindow.KilledCreeps[14]);
			ca_GameCore.gold -= ca_h_at_lv1.price_lv1;
			Instantiate(_ca_h_arrow_tower, transform.position, transform.rotation);
			ca_GameCore.buildmenu = false;
			ca_GameCore.cameramove = true;
			// The camera goes back to height scaleInt, 2 units behind the spot, tilted 63 degrees.
			ca_GameCore._camera.transform.position = new Vector3(transform.position.x, ca_GameCore.scaleInt, transform.position.z-2);
			ca_GameCore._camera.transform.rotation = Quaternion.Euler(63, 0, 0);
			// Destroy takes effect at the end of the frame, so the advisor check below still runs.
			Destroy(gameObject);
		// This runs once: it turns build mode back on, stops camera movement, shows the first
		// advisor and clears its flag.
		if(ca_map1_checker.showAdvisorOnBuild){
			ca_GameCore.buildmenu = true;
			ca_GameCore.cameramove = false;
			ca_map1_checker.showAdvisor1 = true;
			ca_map1_checker.showAdvisorOnBuild = false;
		}
			
	}}
		if(GUI.Button(new Rect(Screen.width*0.18f, Screen.height*0.53f, Screen.width*0.12f, Screen.height*0.2f), "CLOSE")){
			// Closing puts _ca_h_tf back on this spot and restores the same tilted camera that
			// building uses.
			Instantiate(_ca_h_tf, transform.position, transform.rotation);
			ca_GameCore.buildmenu = false;
			ca_GameCore.cameramove = true;
			ca_GameCore._camera.transform.position = new Vector3(transform.position.x, ca_GameCore.scaleInt, transform.position.z-2);
		ca_GameCore._camera.transform.rotation = Quaternion.Euler(63, 0, 0);
			Destroy(gameObject);
		}
	GUILayout.EndVertical();
}
}
