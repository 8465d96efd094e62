/*
 * Shows a build preview for one tower type at this object's spot. Start sizes the range circle
 * from the stats component on the `_ca_h_water_tower` prefab, drops this object to y = 0 and
 * points the shared camera straight down from height 13. Each OnGUI pass draws a stats window and
 * a bottom row of icon buttons; most buttons swap this preview for another entry of `towersG` and
 * destroy it. BUILD spends gold and places the real tower, while CLOSE puts back `_ca_h_tf`. Both
 * then clear `buildmenu`, allow the camera to move again and restore the tilted camera.
 */
using UnityEngine;

public class ca_h_water_tower_g_map3 : MonoBehaviour {
	
	//Texture
	public Texture2D[] icons;
	
	//GUI
	public GUIStyle myGUIStyle;
	public Rect windowRect;

	//TowerStats
	ca_h_water_tower_lv1 ca_h_wt_lv1;
	
	//GameObject
	public GameObject _ca_h_tf;
	public GameObject Range_Circle;
	public GameObject[] towersG;
	public GameObject _ca_h_water_tower;
	
	//Skin
	public GUISkin VGS64;
	private int guiFontSize;
	
	/// <summary>
	/// Runs before Start, which reads `range` through this reference; if the prefab has no such
	/// component, GetComponent returns null and Start throws.
	/// </summary>
	void Awake()
	{
		//init
		ca_h_wt_lv1 = _ca_h_water_tower.GetComponent<ca_h_water_tower_lv1>();
	}
	void Start()
	{
		//GUI size
		if(Screen.height <= 480)
		{
			// Font size depends on screen height; for example, a 540-pixel-high screen falls in
			// the 481–600 band and gets 24.
			guiFontSize = 20;
		}
		if(Screen.height <= 600 && Screen.height >= 481)
		{
			guiFontSize = 24;
		}
		if(Screen.height <= 800 && Screen.height >= 601)
		{
			guiFontSize = 30;
		}
		// The window takes the left half and the top 80% of the screen, leaving the bottom 20%
		// strip for the icon row drawn at y = 0.8 × height.
		windowRect = new Rect(0, 0, Screen.width/2, Screen.height * 0.8f);
		// The range sets both X and Z scale; Y is 0, so the circle stays flat on the ground.
		Range_Circle.transform.localScale = new Vector3(ca_h_wt_lv1.range, 0, ca_h_wt_lv1.range);
		transform.position = new Vector3(transform.position.x, 0, transform.position.z);
		ca_GameCore._camera.transform.position = new Vector3(transform.position.x, 13, transform.position.z);
		ca_GameCore._camera.transform.rotation = Quaternion.Euler(90, 0, 0);
	}
	void OnGUI()
	{
		GUI.skin = VGS64;
		GUI.skin.label.fontSize = guiFontSize;
		GUI.skin.button.fontSize = guiFontSize;
		// Called every OnGUI pass, so the window and its buttons are rebuilt each frame.
		GUI.Window(0, windowRect, DoFireTowerWindow, "");
		//fire
		if(GUI.Button(new Rect(Screen.width * 0, Screen.height * 0.8f, Screen.width*0.12f, Screen.height * 0.2f), ""))
		{
			// The new preview is spawned before this one is destroyed, so the spot always has one
			// preview.
			Instantiate(towersG[0], transform.position, transform.rotation);
			Destroy(this.gameObject);
		}
		GUI.DrawTexture(new Rect(Screen.width * 0, Screen.height * 0.8f, Screen.width*0.12f, Screen.height * 0.2f), icons[0]);
		//water
		if(GUI.Button(new Rect(Screen.width * 0.12f, Screen.height * 0.8f, Screen.width*0.12f, Screen.height * 0.2f), ""))
		{
			Instantiate(towersG[1], transform.position, transform.rotation);
			Destroy(this.gameObject);
		}
		GUI.DrawTexture(new Rect(Screen.width * 0.12f, Screen.height * 0.8f, Screen.width*0.12f, Screen.height * 0.2f), icons[1]);
		//air
		if(GUI.Button(new Rect(Screen.width * 0.24f, Screen.height * 0.8f, Screen.width*0.12f, Screen.height * 0.2f), ""))
		{
			Instantiate(towersG[2], transform.position, transform.rotation);
			Destroy(this.gameObject);
		}
		GUI.DrawTexture(new Rect(Screen.width * 0.24f, Screen.height * 0.8f, Screen.width*0.12f, Screen.height * 0.2f), icons[2]);
		//light
		if(GUI.Button(new Rect(Screen.width * 0.36f, Screen.height * 0.8f, Screen.width*0.12f, Screen.height * 0.2f), ""))
		{
		}
		GUI.DrawTexture(new Rect(Screen.width * 0.36f, Screen.height * 0.8f, Screen.width*0.12f, Screen.height * 0.2f), icons[3]);
		//earth
		if(GUI.Button(new Rect(Screen.width * 0.48f, Screen.height * 0.8f, Screen.width*0.12f, Screen.height * 0.2f), ""))
		{
			Instantiate(towersG[4], transform.position, transform.rotation);
			Destroy(this.gameObject);
		}
		GUI.DrawTexture(new Rect(Screen.width * 0.48f, Screen.height * 0.8f, Screen.width*0.12f, Screen.height * 0.2f), icons[4]);
		//steel
		if(GUI.Button(new Rect(Screen.width * 0.72f, Screen.height * 0.8f, Screen.width*0.12f, Screen.height * 0.2f), ""))
		{
			Instantiate(towersG[5], transform.position, transform.rotation);
			Destroy(this.gameObject);
		}
		GUI.DrawTexture(new Rect(Screen.width * 0.72f, Screen.height * 0.8f, Screen.width*0.12f, Screen.height * 0.2f), icons[5]);
	}
	void DoFireTowerWindow(int windowID)
	{
		GUILayout.BeginVertical ();
		// Shows the prefab's stats, including `price_lv1` as the build cost.
		GUILayout.Label(ca_h_wt_lv1.tname + "\n\nAttack Type: " + ca_h_wt_lv1.attack_type_str + "\nCost: "+ ca_h_wt_lv1.price_lv1 + "\nDamage: " + ca_h_wt_lv1.damage + "\nReload Time: " + ca_h_wt_lv1.AttackCD + "\nRange: " + 
		                ca_h_wt_lv1.range + "\nAoE: " + ca_h_wt_lv1.AoE);
		//confirm
		if(GUI.Button(new Rect(Screen.width * 0.04f, Screen.height * 0.53f, Screen.width*0.12f, Screen.height * 0.2f), "BUILD\n" + ca_h_wt_lv1.price_lv1 + "G"))
		{
			// If gold is short the click does nothing; for example, 90 gold against a price of 100
			// leaves the window open.
			if(ca_GameCore.gold >= ca_h_wt_lv1.price_lv1)
			{
				// Increments element 14 of the shared counter array and saves it under the
				// "TowersBuilt" key so the count persists.
				ca_GameCore.towersBuilt++;
				AchievementWindow.KilledCreeps[14]++;
				PlayerPrefs.SetInt("TowersBuilt", AchievementWindow.KilledCreeps[14]);

				ca_GameCore.gold -= ca_h_wt_lv1.price_lv1;
				
				Instantiate(_ca_h_water_tower, transform.position, transform.rotation);
				ca_GameCore.buildmenu = false;
				ca_GameCore.cameramove = true;
				// Puts the camera back at height `scaleInt`, 2 units behind the tower on Z and
				// tilted to 63°, the view used outside the build menu.
				ca_GameCore._camera.transform.position = new Vector3(transform.position.x, ca_GameCore.scaleInt, transform.position.z-2);
				ca_GameCore._camera.transform.rotation = Quaternion.Euler(63, 0, 0);
				Destroy(this.gameObject);
			}
		}
		//cancel
		if(GUI.Button(new Rect(Screen.width * 0.18f, Screen.height * 0.53f, Screen.width*0.12f, Screen.height * 0.2f), "CLOSE"))
		{
			Instantiate(_ca_h_tf, transform.position, transform.rotation);
			ca_GameCore.buildmenu = false;
			ca_GameCore.cameramove = true;
			ca_GameCore._camera.transform.position = new Vector3(transform.position.x, ca_GameCore.scaleInt, transform.position.z-2);
			ca_GameCore._camera.transform.rotation = Quaternion.Euler(63, 0, 0);
			Destroy(this.gameObject);
		}
		GUILayout.EndVertical();
	}
}
