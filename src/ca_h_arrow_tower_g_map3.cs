/*
 * Presents the arrow tower build menu for a spot on this map. Awake caches the stats component
 * that Start and the window then rely on. Start sizes the fonts and the range circle, sets the
 * height to zero and looks straight down on the spot. OnGUI draws the stats window and the bottom
 * icon row. Five swap buttons use towersG and icons entries 1 to 5, so both arrays need at least
 * six elements. Build or Close spawns a prefab, restores the tilted camera and destroys this menu.
 */
using System;
using UnityEngine;

public class ca_h_arrow_tower_g_map3 : MonoBehaviour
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
	// Awake runs before Start, so the component is ready when Start scales the range circle.
	ca_h_at_lv1 = _ca_h_arrow_tower.GetComponent<ca_h_arrow_tower_lv1>();
}

void Start (){
	
	// For example, a 480-pixel screen gives size 20, and 800 gives 30.
	if(Screen.height <= 480){
	guiFontSize =  20;
	} if(Screen.height <= 600 && Screen.height >= 481){
	guiFontSize =  24;
	} if(Screen.height <= 800 && Screen.height >= 601){
	guiFontSize =  30;
	}
	

	// For example, 1920 by 1080 yields a 960 by 864 window.
	windowRect = new Rect(0,0,Screen.width/2,Screen.height*0.8f);
	// The range maps directly onto x and z, so a range of 5 makes the circle 5 units across in
	// local scale.
	Range_Circle.transform.localScale = new Vector3 (ca_h_at_lv1.range, 0, ca_h_at_lv1.range);
	
	transform.position = new Vector3(transform.position.x, 0, transform.position.z);
	
	// The camera pitch is 90 degrees, looking straight down from 13 units up.
	ca_GameCore._camera.transform.position = new Vector3(transform.position.x, 13, transform.position.z);
	ca_GameCore._camera.transform.rotation = Quaternion.Euler(90, 0, 0);
	
}

void OnGUI() {
	
	
	// Font sizes are pushed into the skin before any label or button is drawn.
	GUI.skin = VGS64;
	GUI.skin.label.fontSize = guiFontSize;
	GUI.skin.button.fontSize = guiFontSize;
	
	
	GUI.Window(0, windowRect, DoArrowTowerWindow, string.Empty);
	
	

	// Slots are 12 percent wide and step by 12 percent. The first five run from 0 to 48 percent,
	// and the last is at 72 percent.
	if(GUI.Button(new Rect(Screen.width*0, Screen.height*0.8f, Screen.width*0.12f, Screen.height*0.2f), string.Empty)){
	}
	GUI.DrawTexture (new Rect(Screen.width*0, Screen.height*0.8f, Screen.width*0.12f, Screen.height*0.2f), icons[0]);
	
	
		if(GUI.Button(new Rect(Screen.width*0.12f, Screen.height*0.8f, Screen.width*0.12f, Screen.height*0.2f), string.Empty)){
			// Swapping keeps this object's position and rotation and destroys the current menu.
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
		
		if(GUI.Button(new Rect(Screen.width*0.48f, Screen.height*0.8f, Screen.width*0.12f, Screen.height*0.2f), string.Empty)){
			Instantiate(towersG[4], transform.position, transform.rotation);
			Destroy(gameObject);
		}
		GUI.DrawTexture (new Rect(Screen.width*0.48f, Screen.height*0.8f, Screen.width*0.12f, Screen.height*0.2f), icons[4]);
		
		if(GUI.Button(new Rect(Screen.width*0.72f, Screen.height*0.8f, Screen.width*0.12f, Screen.height*0.2f), string.Empty)){
			// The slot at 72 percent uses the last index, towersG[5].
			Instantiate(towersG[5], transform.position, transform.rotation);
			Destroy(gameObject);
		}
		GUI.DrawTexture (new Rect(Screen.width*0.72f, Screen.height*0.8f, Screen.width*0.12f, Screen.height*0.2f), icons[5]);
	
}


void DoArrowTowerWindow(int windowID){
	
	
	GUILayout.BeginVertical(); 
		// The label lists name, attack type, cost, damage, reload time, range and AoE, one per
		// line.
		GUILayout.Label(ca_h_at_lv1.tname+"\n\nAttack Type: "+ca_h_at_lv1.attack_type_str+"\nCost: "+ca_h_at_lv1.price_lv1+"\nDamage: "+ca_h_at_lv1.damage+"\nReload Time: "+ca_h_at_lv1.AttackCD+"\nRange: "+ca_h_at_lv1.range+"\nAoE: "+ca_h_at_lv1.AoE);
		if(GUI.Button(new Rect(Screen.width*0.04f, Screen.height*0.53f, Screen.width*0.12f, Screen.height*0.2f), "BUILD\n"+ca_h_at_lv1.price_lv1+"G")){
			// Building only proceeds when gold is at least price_lv1, and exactly that amount is
			// then deducted.
			if(ca_GameCore.gold >= ca_h_at_lv1.price_lv1){
			ca_GameCore.towersBuilt++ ;
			AchievementWindow.KilledCreeps[14]++;
			// Slot 14 of the counter array is saved under TowersBuilt after each build.
			PlayerPrefs.SetInt("TowersBuilt", AchievementWindow.KilledCreeps[14]);
			ca_GameCore.gold -= ca_h_at_lv1.price_lv1;
			Instantiate(_ca_h_arrow_tower, transform.position, transform.rotation);
			ca_GameCore.buildmenu = false;
			ca_GameCore.cameramove = true;
			// The camera is set to height scaleInt and pulled 2 units back in z, then pitched to
			// 63 degrees.
			ca_GameCore._camera.transform.position = new Vector3(transform.position.x, ca_GameCore.scaleInt, transform.position.z-2);
			ca_GameCore._camera.transform.rotation = Quaternion.Euler(63, 0, 0);
			Destroy(gameObject);
		
			
	}}
		if(GUI.Button(new Rect(Screen.width*0.18f, Screen.height*0.53f, Screen.width*0.12f, Screen.height*0.2f), "CLOSE")){
			// Close puts _ca_h_tf back where this menu stood before the menu destroys itself.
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
