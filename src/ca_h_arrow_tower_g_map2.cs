/*
 * Runs the arrow tower build menu for a map spot. It caches the tower stats in Awake, then in
 * Start sets the font size, range circle and a top-down camera. OnGUI draws the stats window and a
 * row of icon buttons at the bottom of the screen. Unlike a gated layout, all four swap buttons
 * always show, using towersG and icons entries 1 to 4. Building charges gold and spawns the tower;
 * closing spawns _ca_h_tf. Both then free the camera and destroy this menu.
 */
using System;
using UnityEngine;

public class ca_h_arrow_tower_g_map2 : MonoBehaviour
{

public GameObject _ca_h_tf ;
public Rect windowRect;
public GameObject Range_Circle ;
public Texture2D[] icons ;
public GameObject[] towersG ;
public GameObject _ca_h_arrow_tower ;
public GUISkin VGS64;
private int guiFontSize;

ca_h_arrow_tower_lv1 ca_h_at_lv1;

void Awake(){
	// The cached stats supply the range for Start and the text and price for the window.
	ca_h_at_lv1 = _ca_h_arrow_tower.GetComponent<ca_h_arrow_tower_lv1>();
}

void Start (){
	
	// The three checks are separate ifs, and their ranges do not overlap. For example, 600 pixels
	// gives 24.
	if(Screen.height <= 480){
	guiFontSize =  20;
	} if(Screen.height <= 600 && Screen.height >= 481){
	guiFontSize =  24;
	} if(Screen.height <= 800 && Screen.height >= 601){
	guiFontSize =  30;
	}
	

	// The window is half the screen wide and 80 percent high, which leaves the bottom fifth for
	// the icon row.
	windowRect = new Rect(0,0,Screen.width/2,Screen.height*0.8f);
	Range_Circle.transform.localScale = new Vector3 (ca_h_at_lv1.range, 0, ca_h_at_lv1.range);
	
	// The object is dropped to y 0 so the range circle lies on the ground plane.
	transform.position = new Vector3(transform.position.x, 0, transform.position.z);
	
	// The camera is placed 13 units straight above the spot for placement view.
	ca_GameCore._camera.transform.position = new Vector3(transform.position.x, 13, transform.position.z);
	ca_GameCore._camera.transform.rotation = Quaternion.Euler(90, 0, 0);
	
}

void OnGUI() {
	
	
	GUI.skin = VGS64;
	GUI.skin.label.fontSize = guiFontSize;
	GUI.skin.button.fontSize = guiFontSize;
	
	
	// Window ID 0 is drawn by DoArrowTowerWindow each GUI pass.
	GUI.Window(0, windowRect, DoArrowTowerWindow, string.Empty);
	
	

	if(GUI.Button(new Rect(Screen.width*0, Screen.height*0.8f, Screen.width*0.12f, Screen.height*0.2f), string.Empty)){
	}
	// The icon is drawn after its button so it appears on top of the empty button.
	GUI.DrawTexture (new Rect(Screen.width*0, Screen.height*0.8f, Screen.width*0.12f, Screen.height*0.2f), icons[0]);
	
	
		if(GUI.Button(new Rect(Screen.width*0.12f, Screen.height*0.8f, Screen.width*0.12f, Screen.height*0.2f), string.Empty)){
			// The chosen prefab takes this object's position and rotation, then the menu removes
			// itself.
			Instantiate(towersG[1], transform.position, transform.rotation);
			Destroy(gameObject);
		}
		GUI.DrawTexture (new Rect(Screen.width*0.12f, Screen.height*0.8f, Screen.width*0.12f, Screen.height*0.2f), icons[1]);
		
		if(GUI.Button(new Rect(Screen.width*0.24f, Screen.height*0.8f, Screen.width*0.12f, Screen.height*0.2f), string.Empty)){
			Instantiate(towersG[2], transform.position, transform.rotation);
			Destroy(gameObject);
		}
		GUI.DrawTexture (new Rect(Screen.width*0.24f, Screen.height*0.8f, Screen.width*0.12f, Screen.height*0.2f), icons[2]);
		
		if(GUI.Button(new Rect(Screen.width*0.36f, Screen.height*0.8f, Screen.width*0.12f, Screen.height*0.2f), string.Empty)){
			Instantiate(towersG[3], transform.position, transform.rotation);
			Destroy(gameObject);
		}
		GUI.DrawTexture (new Rect(Screen.width*0.36f, Screen.height*0.8f, Screen.width*0.12f, Screen.height*0.2f), icons[3]);
		
		// This slot sits at 72 percent of the width, leaving a gap after the slot at 36 percent.
		if(GUI.Button(new Rect(Screen.width*0.72f, Screen.height*0.8f, Screen.width*0.12f, Screen.height*0.2f), string.Empty)){
			Instantiate(towersG[4], transform.position, transform.rotation);
			Destroy(gameObject);
		}
		GUI.DrawTexture (new Rect(Screen.width*0.72f, Screen.height*0.8f, Screen.width*0.12f, Screen.height*0.2f), icons[4]);
	
}


void DoArrowTowerWindow(int windowID){
	
	
	GUILayout.BeginVertical(); 
		GUILayout.Label(ca_h_at_lv1.tname+"\n\nAttack Type: "+ca_h_at_lv1.attack_type_str+"\nCost: "+ca_h_at_lv1.price_lv1+"\nDamage: "+ca_h_at_lv1.damage+"\nReload Time: "+ca_h_at_lv1.AttackCD+"\nRange: "+ca_h_at_lv1.range+"\nAoE: "+ca_h_at_lv1.AoE);
		if(GUI.Button(new Rect(Screen.width*0.04f, Screen.height*0.53f, Screen.width*0.12f, Screen.height*0.2f), "BUILD\n"+ca_h_at_lv1.price_lv1+"G")){
			// If gold is short, the click is ignored and the menu stays open.
			if(ca_GameCore.gold >= ca_h_at_lv1.price_lv1){
			ca_GameCore.towersBuilt++ ;
			AchievementWindow.KilledCreeps[14]++;
			// The incremented counter is persisted right away with PlayerPrefs.
			PlayerPrefs.SetInt("TowersBuilt", AchievementWindow.KilledCreeps[14]);
			ca_GameCore.gold -= ca_h_at_lv1.price_lv1;
			// The tower prefab spawns at this object's position and rotation.
			Instantiate(_ca_h_arrow_tower, transform.position, transform.rotation);
			// Clearing buildmenu and setting cameramove hands control back to the camera.
			ca_GameCore.buildmenu = false;
			ca_GameCore.cameramove = true;
			ca_GameCore._camera.transform.position = new Vector3(transform.position.x, ca_GameCore.scaleInt, transform.position.z-2);
			ca_GameCore._camera.transform.rotation = Quaternion.Euler(63, 0, 0);
			Destroy(gameObject);
		
			
	}}
		// Close rebuilds _ca_h_tf in place and returns to the tilted 63-degree view.
		if(GUI.Button(new Rect(Screen.width*0.18f, Screen.height*0.53f, Screen.width*0.12f, Screen.height*0.2f), "CLOSE")){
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
