/*
 * Shows the build menu for one tower spot. It draws a stats window for the tower prefab with BUILD
 * and CLOSE buttons, plus a strip of icon buttons along the bottom that spawn an entry of towersG.
 * Awake reads the stats from the prefab's ca_h_water_tower_lv1 so that Start can scale the range
 * circle. Start also snaps the spot to ground height and points ca_GameCore's camera straight down
 * at it. Each button that leaves the menu instantiates an object at this position and destroys the
 * menu, and BUILD and CLOSE also restore the camera and ca_GameCore's buildmenu and cameramove
 * flags.
 */
using UnityEngine;

public class ca_h_water_tower_g : MonoBehaviour
{
	/// <summary>
	/// Spawned by CLOSE at this position in place of the menu.
	/// </summary>
	public  GameObject _ca_h_tf;
	ca_h_water_tower_lv1 ca_h_wt_lv1;
	public Rect windowRect;
	public GameObject Range_Circle;
	/// <summary>
	/// OnGUI reads indexes 0 to 6 on every pass, so this array needs at least seven entries.
	/// </summary>
	public Texture2D[] icons;
	/// <summary>
	/// The strip buttons read indexes 0, 1, 2, 4, 5 and 6, so this array needs at least seven
	/// entries.
	/// </summary>
	public GameObject[] towersG;
	public GameObject _ca_h_water_tower;
	public GUISkin VGS64;
	int guiFontSize;	
	/// <summary>
	/// Awake runs before Start, so ca_h_wt_lv1 is ready when Start scales the range circle. It
	/// comes from the prefab asset, not from a spawned tower.
	/// </summary>
	void Awake()
	{
		ca_h_wt_lv1 = _ca_h_water_tower. GetComponent<ca_h_water_tower_lv1>();
	}
	void Start()
	{	
		// Heights up to 480 use 20, 481 to 600 use 24 and 601 to 800 use 30. Taller screens leave
		// the field at 0, which GUIStyle treats as the font's own size.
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
        // Calculate the window's Rect
        windowRect = new Rect(0f,0f,Screen.width/2, Screen.height * 0.8f);
		// The circle is scaled by range on x and z and flattened to zero height.
		Range_Circle. transform. localScale = new Vector3(ca_h_wt_lv1.range, 0, ca_h_wt_lv1.range);
		transform.position = new Vector3(transform.position.x, 0, transform.position.z);
		// The camera is placed 13 units above the spot and pitched 90 degrees to look straight
		// down.
		ca_GameCore._camera.transform.position=new Vector3 (transform.position.x, 13, transform.position.z);
		ca_GameCore._camera.transform.rotation=Quaternion.Euler(90, 0, 0);
	}
   
	void OnGUI()
	{
		// These font sizes are written into the VGS64 asset's styles, so anything else drawing
		// with that skin gets them too.
		GUI.skin = VGS64;
		GUI.skin.label.fontSize = guiFontSize;
		GUI.skin.button.fontSize=guiFontSize;
		// The window is redrawn on every OnGUI pass with id 0 and an empty title.
		GUI.Window(0, windowRect, DoFireTowerWindow, string.Empty);	
        
		// Slot i sits at x = 0.12 × i of the screen width. The button has no text, and the icon
		// drawn afterwards over the same rect appears on top of it.
		if(GUI.Button(new Rect(Screen.width*0,Screen.height*0.8f,Screen.width*0.12f,Screen.height*0.2f),""))
        {
           Instantiate(towersG[0], transform.position, transform.rotation);
           Destroy(gameObject);
        }
        GUI.DrawTexture(new Rect(Screen.width * 0, Screen.height * 0.8f,Screen.width * 0.12f, Screen.height * 0.2f), icons[0]);
        
		if(GUI.Button(new Rect(Screen.width*0.12f,Screen.height*0.8f,Screen.width*0.12f,Screen.height*0.2f),""))
        {
           Instantiate(towersG[1], transform.position, transform.rotation);
           Destroy(gameObject);
        }
        GUI.DrawTexture(new Rect(Screen.width * 0.12f, Screen.height * 0.8f,Screen.width * 0.12f, Screen.height * 0.2f), icons[1]);
        
		if(GUI.Button(new Rect(Screen.width*0.24f,Screen.height*0.8f,Screen.width*0.12f,Screen.height*0.2f),""))
        {
           Instantiate(towersG[2], transform.position, transform.rotation);
           Destroy(gameObject);
        }
        GUI.DrawTexture(new Rect(Screen.width * 0.24f, Screen.height * 0.8f,Screen.width * 0.12f, Screen.height * 0.2f ), icons[2]);
        
		if(GUI.Button(new Rect(Screen.width*0.36f,Screen.height*0.8f,Screen.width*0.12f,Screen.height*0.2f),""))
        {
           
        }
        GUI.DrawTexture(new Rect(Screen.width * 0.36f, Screen.height * 0.8f,Screen.width * 0.12f, Screen.height * 0.2f ), icons[3]);
        
		if(GUI.Button(new Rect(Screen.width*0.48f,Screen.height*0.8f,Screen.width*0.12f,Screen.height*0.2f),""))
        {
           Instantiate(towersG[4], transform.position, transform.rotation);
           Destroy(gameObject);
        }
        GUI.DrawTexture(new Rect(Screen.width * 0.48f, Screen.height * 0.8f,Screen.width * 0.12f, Screen.height * 0.2f ), icons[4]);

        if (GUI.Button(new Rect(Screen.width * 0.6f, Screen.height * 0.8f, Screen.width * 0.12f, Screen.height * 0.2f), ""))
        {
            Instantiate(towersG[5], transform.position, transform.rotation);
            Destroy(gameObject);
        }
        GUI.DrawTexture(new Rect(Screen.width * 0.6f, Screen.height * 0.8f, Screen.width * 0.12f, Screen.height * 0.2f), icons[5]);

        if (GUI.Button(new Rect(Screen.width*0.72f,Screen.height*0.8f,Screen.width*0.12f,Screen.height*0.2f),""))
        {
           Instantiate(towersG[6], transform.position, transform.rotation);
           Destroy(gameObject);
        }
        GUI.DrawTexture(new Rect(Screen.width * 0.72f, Screen.height * 0.8f,Screen.width * 0.12f, Screen.height * 0.2f ), icons[6]);
	}
	/// <summary>
	/// Draws the tower's stats and the BUILD and CLOSE buttons inside the window.
	/// </summary>
	void DoFireTowerWindow(int windowID)
	{
		GUILayout.BeginVertical();
		GUILayout.Label(ca_h_wt_lv1.tname+"\n\nAttack Type: "+ca_h_wt_lv1.attack_type_str+"\nCost: "+ ca_h_wt_lv1.price_lv1 +"\nDamage: "+ ca_h_wt_lv1.damage + "\nReload Time: " + ca_h_wt_lv1.AttackCD + "\nRange: " + ca_h_wt_lv1.range + "\nAoE: " + ca_h_wt_lv1.AoE);
		// GUI.Button is evaluated first, so the button is always drawn. A click with gold 90
		// against a price of 100 fails the gold test and leaves the menu open.
		if(GUI.Button(new Rect(Screen.width *0.04f,Screen.height * 0.53f,Screen.width * 0.12f,Screen.height * 0.2f),"BUILD\n"+ca_h_wt_lv1.price_lv1+"G")&& ca_GameCore.gold>=ca_h_wt_lv1.price_lv1)
		{
			ca_GameCore.towersBuilt=ca_GameCore.towersBuilt+1;
			
			// Slot 14 of KilledCreeps serves as the built-tower count and is saved under
			// "TowersBuilt" on each build.
			AchievementWindow.KilledCreeps[14]=AchievementWindow.KilledCreeps[14]+1;
			PlayerPrefs.SetInt("TowersBuilt", AchievementWindow.KilledCreeps[14]);
			ca_GameCore.gold=ca_GameCore.gold-ca_h_wt_lv1.price_lv1;
			Instantiate(_ca_h_water_tower, transform.position, transform.rotation);
			ca_GameCore.buildmenu=false;
			ca_GameCore.cameramove=true;
			// The camera returns to height scaleInt, 2 units back toward negative z, pitched at 63
			// degrees.
			ca_GameCore._camera.transform.position =  new Vector3(transform.position.x, ca_GameCore.scaleInt, transform.position.z- 2);
			ca_GameCore._camera.transform.rotation=Quaternion.Euler(63, 0, 0);
			// Destroy takes effect at the end of the frame, so the rest of this GUI pass still
			// runs.
			Destroy(gameObject);
			
		}
		if(GUI.Button(new Rect(Screen.width *0.18f,Screen.height * 0.53f,Screen.width * 0.12f,Screen.height * 0.2f),"CLOSE"))
		{
			// CLOSE spends no gold and puts _ca_h_tf back at this spot.
			Instantiate(_ca_h_tf, transform.position, transform.rotation);
			ca_GameCore.buildmenu=false;
			ca_GameCore.cameramove=true;
			ca_GameCore._camera.transform.position =  new Vector3(transform.position.x, ca_GameCore.scaleInt, transform.position.z- 2);
			ca_GameCore._camera.transform.rotation=Quaternion.Euler(63, 0, 0);
			Destroy(gameObject);
		}	
		GUILayout.EndVertical();
	}
}
