/*
 * Shows the same tower-spot build menu for a second map. It draws a stats window with BUILD and
 * CLOSE, and a bottom strip whose buttons spawn a towersG entry at this position and destroy the
 * menu. This strip has five icon slots: indexes 0 to 3 sit side by side, and towersG[4] with
 * icons[4] sits in the slot at 0.72 of the screen width, leaving a gap before it. Awake, Start and
 * the window behave as in the first map's menu, including the gold check, the achievement counter
 * and the camera reset.
 */
using UnityEngine;

public class ca_h_water_tower_g_map2 : MonoBehaviour
{
	public  GameObject _ca_h_tf;
	ca_h_water_tower_lv1 ca_h_wt_lv1;
	public Rect windowRect;
	public GameObject Range_Circle;
	/// <summary>
	/// Read at indexes 0 to 4, so at least five icons are needed.
	/// </summary>
	public Texture2D[] icons;
	public GameObject[] towersG;
	public GameObject _ca_h_water_tower;
	public GUISkin VGS64;
	int guiFontSize;	
	/// <summary>
	/// The stats come from the ca_h_water_tower_lv1 on the prefab asset and are ready before Start
	/// runs.
	/// </summary>
	void Awake()
	{
		ca_h_wt_lv1 = _ca_h_water_tower. GetComponent<ca_h_water_tower_lv1>();
	}
	void Start()
	{	
		// Font size follows screen height in three bands, and heights above 800 keep the default
		// of 0.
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
		// Range sets the circle's x and z scale; y is zeroed to keep it flat.
		Range_Circle. transform. localScale = new Vector3(ca_h_wt_lv1.range, 0, ca_h_wt_lv1.range);
		transform.position = new Vector3(transform.position.x, 0, transform.position.z);
		// The camera moves to 13 units straight above the spot for the top-down build view.
		ca_GameCore._camera.transform.position=new Vector3 (transform.position.x, 13, transform.position.z);
		ca_GameCore._camera.transform.rotation=Quaternion.Euler(90, 0, 0);
	}
   
	void OnGUI()
	{
		GUI.skin = VGS64;
		GUI.skin.label.fontSize = guiFontSize;
		GUI.skin.button.fontSize=guiFontSize;
		// Window id 0 is drawn every OnGUI pass, with the layout held in windowRect.
		GUI.Window(0, windowRect, DoFireTowerWindow, string.Empty);	
        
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
        
		

        // This slot is placed at 0.72 of the width even though it uses index 4.
        if(GUI.Button(new Rect(Screen.width*0.72f,Screen.height*0.8f,Screen.width*0.12f,Screen.height*0.2f),""))
        {
           Instantiate(towersG[4], transform.position, transform.rotation);
           Destroy(gameObject);
        }
        GUI.DrawTexture(new Rect(Screen.width * 0.72f, Screen.height * 0.8f,Screen.width * 0.12f, Screen.height * 0.2f ), icons[4]);


	}
	void DoFireTowerWindow(int windowID)
	{
		GUILayout.BeginVertical();
		GUILayout.Label(ca_h_wt_lv1.tname+"\n\nAttack Type: "+ca_h_wt_lv1.attack_type_str+"\nCost: "+ ca_h_wt_lv1.price_lv1 +"\nDamage: "+ ca_h_wt_lv1.damage + "\nReload Time: " + ca_h_wt_lv1.AttackCD + "\nRange: " + ca_h_wt_lv1.range + "\nAoE: " + ca_h_wt_lv1.AoE);
		// Gold is only checked after the click, so the button shows and responds to clicks even
		// when the player cannot afford the tower.
		if(GUI.Button(new Rect(Screen.width *0.04f,Screen.height * 0.53f,Screen.width * 0.12f,Screen.height * 0.2f),"BUILD\n"+ca_h_wt_lv1.price_lv1+"G")&& ca_GameCore.gold>=ca_h_wt_lv1.price_lv1)
		{
			ca_GameCore.towersBuilt=ca_GameCore.towersBuilt+1;
			
			// The built-tower count shares the KilledCreeps array at index 14 and is persisted on
			// each build.
			AchievementWindow.KilledCreeps[14]=AchievementWindow.KilledCreeps[14]+1;
			PlayerPrefs.SetInt("TowersBuilt", AchievementWindow.KilledCreeps[14]);
			ca_GameCore.gold=ca_GameCore.gold-ca_h_wt_lv1.price_lv1;
			Instantiate(_ca_h_water_tower, transform.position, transform.rotation);
			ca_GameCore.buildmenu=false;
			ca_GameCore.cameramove=true;
			// Restores the angled camera at height scaleInt, offset 2 units toward negative z.
			ca_GameCore._camera.transform.position =  new Vector3(transform.position.x, ca_GameCore.scaleInt, transform.position.z- 2);
			ca_GameCore._camera.transform.rotation=Quaternion.Euler(63, 0, 0);
			Destroy(gameObject);
			
		}
		if(GUI.Button(new Rect(Screen.width *0.18f,Screen.height * 0.53f,Screen.width * 0.12f,Screen.height * 0.2f),"CLOSE"))
		{
			// Leaving without building respawns _ca_h_tf and costs nothing.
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
