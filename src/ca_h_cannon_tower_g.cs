/*
 * Temporary build menu for the cannon tower, placed on an empty slot. On Start it moves itself to
 * ground level and points the camera straight down. Each OnGUI then draws a window of level 1
 * cannon stats, read from the _ca_h_cannon_tower prefab, above a bottom row of tower-type icons.
 * Picking another icon replaces this object with the matching towersG prefab, BUILD spends gold
 * and places the cannon tower, and CLOSE spawns _ca_h_tf back. Each of these paths destroys this
 * object, and BUILD and CLOSE also restore camera movement and the angled view.
 */
using System;
using UnityEngine;

public class ca_h_cannon_tower_g : MonoBehaviour
{
	public GameObject _ca_h_tf;
	public Rect windowRect;
	
	public GameObject Range_Circle;
	public Texture2D[] icons;
	public GameObject[] towersG;
	public GameObject _ca_h_cannon_tower;
	public GUISkin VGS64;
	
	private ca_h_cannon_tower_lv1 ca_h_ct_lv1;
	private int guiFontSize;
	
	private void Awake()
	{ ca_h_ct_lv1 = _ca_h_cannon_tower.GetComponent<ca_h_cannon_tower_lv1>(); }
	
	private void Start()
	{	
		if(Screen.height <= 480) { guiFontSize = 20; }
		if(Screen.height <= 600 && Screen.height >= 481) { guiFontSize = 24; }
		// Heights above 800 match no branch, so the font size stays 0.
		if(Screen.height <= 800 && Screen.height >= 601) { guiFontSize = 30; }	
		// The window takes the top 80% of the left half, leaving the bottom 20% for the icon row
		// drawn in OnGUI.
		windowRect = new Rect(0, 0, (Screen.width / 2), (Screen.height) * 0.8f);
		
		// The range circle is scaled on x and z to preview the level 1 range.
		Range_Circle.transform.localScale = new Vector3(ca_h_ct_lv1.range, 0, ca_h_ct_lv1.range);
		transform.position = new Vector3(transform.position.x, 0, transform.position.z);
		// The camera looks straight down from height 13 over the slot while this menu exists.
		ca_GameCore._camera.transform.position = new Vector3(transform.position.x, 13, transform.position.z);
		ca_GameCore._camera.transform.rotation = Quaternion.Euler(90, 0, 0);
	}

	void OnGUI()
	{
		GUI.skin = VGS64;
		GUI.skin.label.fontSize = guiFontSize;
		GUI.skin.button.fontSize = guiFontSize;	
		
		GUI.Window(0, windowRect, DoArrowTowerWindow, string.Empty);
		// Each icon is a blank button with its texture drawn over it in the same rect, spaced 0.12
		// of screen width apart; icons[i] pairs with towersG[i].
		if(GUI.Button(new Rect(Screen.width * 0, Screen.height * 0.8f, Screen.width * 0.12f, Screen.height * 0.2f), string.Empty))
		{
			Instantiate(towersG[0], transform.position, transform.rotation);
			Destroy(gameObject);
		}
		GUI.DrawTexture(new Rect(Screen.width * 0, Screen.height * 0.8f, Screen.width * 0.12f, Screen.height * 0.2f), icons[0]);
		
		if(GUI.Button(new Rect(Screen.width * 0.12f, Screen.height * 0.8f, Screen.width * 0.12f, Screen.height * 0.2f), string.Empty))
		{
		}
		GUI.DrawTexture(new Rect(Screen.width * 0.12f, Screen.height * 0.8f, Screen.width * 0.12f, Screen.height * 0.2f), icons[1]);
		
		if(GUI.Button(new Rect(Screen.width * 0.24f, Screen.height * 0.8f, Screen.width * 0.12f, Screen.height * 0.2f), string.Empty))
		{
			Instantiate(towersG[2], transform.position, transform.rotation);
			Destroy(gameObject);
		}
		GUI.DrawTexture(new Rect(Screen.width * 0.24f, Screen.height * 0.8f, Screen.width * 0.12f, Screen.height * 0.2f), icons[2]);
		
		if(GUI.Button(new Rect(Screen.width * 0.36f, Screen.height * 0.8f, Screen.width * 0.12f, Screen.height * 0.2f), string.Empty))
		{
			Instantiate(towersG[3], transform.position, transform.rotation);
			Destroy(gameObject);
		}
		GUI.DrawTexture(new Rect(Screen.width * 0.36f, Screen.height * 0.8f, Screen.width * 0.12f, Screen.height * 0.2f), icons[3]);
		
		if(GUI.Button(new Rect(Screen.width * 0.48f, Screen.height * 0.8f, Screen.width * 0.12f, Screen.height * 0.2f), string.Empty))
		{
			Instantiate(towersG[4], transform.position, transform.rotation);
			Destroy(gameObject);
		}
		GUI.DrawTexture(new Rect(Screen.width * 0.48f, Screen.height * 0.8f, Screen.width * 0.12f, Screen.height * 0.2f), icons[4]);
		
		if(GUI.Button(new Rect(Screen.width * 0.6f, Screen.height * 0.8f, Screen.width * 0.12f, Screen.height * 0.2f), string.Empty))
		{
			Instantiate(towersG[5], transform.position, transform.rotation);
			Destroy(gameObject);
		}
		GUI.DrawTexture(new Rect(Screen.width * 0.6f, Screen.height * 0.8f, Screen.width * 0.12f, Screen.height * 0.2f), icons[5]);
		
		if(GUI.Button(new Rect(Screen.width * 0.72f, Screen.height * 0.8f, Screen.width * 0.12f, Screen.height * 0.2f), string.Empty))
		{
			Instantiate(towersG[6], transform.position, transform.rotation);
			Destroy(gameObject);
		}
		GUI.DrawTexture(new Rect(Screen.width * 0.72f, Screen.height * 0.8f, Screen.width * 0.12f, Screen.height * 0.2f), icons[6]);
	}
	
	void DoArrowTowerWindow(int windowID)
	{
		GUILayout.BeginVertical();
		GUILayout.Label(ca_h_ct_lv1.tname + "\n\nAttack Type: " + ca_h_ct_lv1.attack_type_str  + "\nCost: " + ca_h_ct_lv1.price_lv1 + 
				"\nDamage: " + ca_h_ct_lv1.damage + "\nReload Time: " + ca_h_ct_lv1.AttackCD + "\nRange: " + ca_h_ct_lv1.range + "\nAoE: " + ca_h_ct_lv1.AoE);
		if(GUI.Button(new Rect(Screen.width * 0.04f, Screen.height * 0.53f, Screen.width * 0.12f, Screen.height * 0.2f),
				"BUILD\n" + ca_h_ct_lv1.price_lv1 + "G"))
		{
			// Without enough gold the click does nothing and the menu stays open.
			if(ca_GameCore.gold >= ca_h_ct_lv1.price_lv1)
			{
				// Builds are counted in ca_GameCore and in slot 14 of
				// AchievementWindow.KilledCreeps, whose total is saved under "TowersBuilt".
				ca_GameCore.towersBuilt += 1;
				AchievementWindow.KilledCreeps[14]++;
				PlayerPrefs.SetInt("TowersBuilt", AchievementWindow.KilledCreeps[14]);
				ca_GameCore.gold -= ca_h_ct_lv1.price_lv1;
				Instantiate(_ca_h_cannon_tower, transform.position, transform.rotation);
				ca_GameCore.buildmenu = false;
				ca_GameCore.cameramove = true;
				// The camera returns to the angled view, 2 units behind the slot at height
				// ca_GameCore.scaleInt.
				ca_GameCore._camera.transform.position = new Vector3(transform.position.x, ca_GameCore.scaleInt, transform.position.z - 2);
				ca_GameCore._camera.transform.rotation = Quaternion.Euler(63, 0, 0);
				Destroy(gameObject);
			}
		}
		if(GUI.Button(new Rect(Screen.width * 0.18f, Screen.height * 0.53f, Screen.width * 0.12f, Screen.height * 0.2f),
				"CLOSE"))
		{
			// CLOSE spawns _ca_h_tf in this spot before removing the menu, without spending gold.
			Instantiate(_ca_h_tf, transform.position, transform.rotation);
			ca_GameCore.buildmenu = false;
			ca_GameCore.cameramove = true;
			ca_GameCore._camera.transform.position = new Vector3(transform.position.x, ca_GameCore.scaleInt, transform.position.z - 2);
			ca_GameCore._camera.transform.rotation = Quaternion.Euler(63, 0, 0);
			Destroy(gameObject);
		}
		GUILayout.EndVertical();
	}
}
