/*
 * Shows the fire tower's build menu on an empty spot: an info window with BUILD and CLOSE, and a
 * bottom row of four slots that swap in other menus from towersG. Awake reads stats from the
 * _ca_h_fire_tower prefab, and Start uses them to scale the range preview and move the camera
 * overhead. Leaving the menu always instantiates a replacement here and destroys this object.
 */
using UnityEngine;

public class ca_h_fire_tower_g_map1 : MonoBehaviour 
{
	int guiFontSize;
	ca_h_fire_tower_lv1 ca_h_ft_lv1;
	
	//PUBLIC
	public GameObject _ca_h_tf;
	
	public Rect windowRect;
	public GameObject Range_Circle;
	public Texture2D[] icons;
	public GameObject[] towersG;	
	
	public GameObject _ca_h_fire_tower;
	 //--------------------------------
    // GUI SKIN
    public GUISkin VGS64;
    //---------------------------------
	
	void Awake()
	{
		// This lookup must happen before Start and OnGUI read ca_h_ft_lv1.
		ca_h_ft_lv1 = _ca_h_fire_tower.GetComponent<ca_h_fire_tower_lv1>();
	}
	
	void Start()
	{
		// Screens taller than 800 match no bracket and keep guiFontSize at 0.
		if( Screen.height <= 480)
		{
			guiFontSize = 20;
		}
		if( Screen.height <= 600 && Screen.height >= 481 )
		{
			guiFontSize = 24;
		}
		if( Screen.height <= 800 && Screen.height >= 601 )
		{
			guiFontSize = 30;
		}
		
		windowRect = new Rect(0, 0, Screen.width/2, Screen.height * 0.8f);
		Range_Circle.transform.localScale = new Vector3(ca_h_ft_lv1.range, 0, ca_h_ft_lv1.range);
		
		transform.position = new Vector3(transform.position.x, 0, transform.position.z);
		// The camera looks straight down from 13 units above the spot until BUILD or CLOSE tilts
		// it back.
		ca_GameCore._camera.transform.position = new Vector3(transform.position.x, 13, transform.position.z);
		ca_GameCore._camera.transform.rotation = Quaternion.Euler(90, 0, 0);
		
	}
	
	void OnGUI()
	{
		GUI.skin = VGS64;
		
		GUI.skin.label.fontSize = guiFontSize;
		GUI.skin.button.fontSize = guiFontSize;
		
		GUI.Window(0, windowRect, DoFireTowerWindow , string.Empty);
		
		//============================================fire tower(T)
		if(GUI.Button(new Rect(Screen.width * 0, Screen.height * 0.8f, Screen.width*0.12f, Screen.height*0.2f),string.Empty))
		{
			Instantiate(towersG[0], transform.position, transform.rotation);
			Destroy(gameObject);
		} 
		GUI.DrawTexture(new Rect(Screen.width * 0, Screen.height * 0.8f, Screen.width*0.12f, Screen.height*0.2f), icons[0]); //t
		
		//============================================lightning tower(T)
		if(GUI.Button(new Rect(Screen.width * 0.12f, Screen.height * 0.8f, Screen.width*0.12f, Screen.height*0.2f),string.Empty))
		{
			Instantiate(towersG[1], transform.position, transform.rotation);
			Destroy(gameObject);
		} 
		GUI.DrawTexture(new Rect(Screen.width * 0.12f, Screen.height * 0.8f, Screen.width*0.12f, Screen.height*0.2f), icons[1]); //t#2
		
		//============================================ice tower(T#3-crystal)
		if(GUI.Button(new Rect(Screen.width * 0.24f, Screen.height * 0.8f, Screen.width*0.12f, Screen.height*0.2f),string.Empty))
		{
		}
		GUI.DrawTexture(new Rect(Screen.width * 0.24f, Screen.height * 0.8f, Screen.width*0.12f, Screen.height*0.2f), icons[2]);
		
		
		//============================================aoe fire tower(T#6)
		if(GUI.Button(new Rect(Screen.width * 0.72f, Screen.height * 0.8f, Screen.width*0.12f, Screen.height*0.2f),string.Empty))
		{
			Instantiate(towersG[3], transform.position, transform.rotation);
			Destroy(gameObject);
		} 
		GUI.DrawTexture(new Rect(Screen.width * 0.72f, Screen.height * 0.8f, Screen.width*0.12f, Screen.height*0.2f), icons[3]);
	}
	
	void DoFireTowerWindow (int windowID) 
	{
		GUILayout.BeginVertical();
		GUILayout.Label(
			ca_h_ft_lv1.tname + 
			"\n\nAttack Type: " + 
			ca_h_ft_lv1.attack_type_str +
			"\nCost: "+ 
			ca_h_ft_lv1.price_lv1 +
			"\nDamage: "+ 
			ca_h_ft_lv1.damage +
			"\nReload Time: "+ 
			ca_h_ft_lv1.AttackCD +
			"\nRange: "+ 
			ca_h_ft_lv1.range +
			"\nAoE: "+ 
			ca_h_ft_lv1.AoE
		);
		
		if(GUI.Button(new Rect(Screen.width * 0.04f, Screen.height * 0.53f, Screen.width*0.12f, Screen.height*0.2f),"BUILD" + "\n" + ca_h_ft_lv1.price_lv1 + 'G'))
		{
			// Without enough gold nothing is spent and the menu stays open.
			if(ca_GameCore.gold >= ca_h_ft_lv1.price_lv1)
			{
				
				ca_GameCore.towersBuilt += 1;
				
				AchievementWindow.KilledCreeps[14] += 1;
				// The tower count lives in KilledCreeps slot 14 and is stored under the
				// TowersBuilt key.
				PlayerPrefs.SetInt("TowersBuilt", AchievementWindow.KilledCreeps[14]);
				
				ca_GameCore.gold -= ca_h_ft_lv1.price_lv1;
				Instantiate(_ca_h_fire_tower, transform.position,transform.rotation);
				
				ca_GameCore.buildmenu = false;
				ca_GameCore.cameramove = true;
				
				// Returns the camera to scaleInt height, 2 units back in z and tilted to 63
				// degrees.
				ca_GameCore._camera.transform.position = new Vector3(transform.position.x, ca_GameCore.scaleInt, transform.position.z - 2);
				ca_GameCore._camera.transform.rotation = Quaternion.Euler(63, 0, 0);
				
				Destroy(gameObject);
			}
		}
		if(GUI.Button(new Rect(Screen.width * 0.18f, Screen.height * 0.53f, Screen.width*0.12f, Screen.height*0.2f),"CLOSE"))
		{
			// CLOSE restores _ca_h_tf at the spot at no cost, with the same flag and camera reset
			// as BUILD.
			Instantiate(_ca_h_tf, transform.position,transform.rotation);
			ca_GameCore.buildmenu = false;
			ca_GameCore.cameramove = true;
			ca_GameCore._camera.transform.position = new Vector3(transform.position.x, ca_GameCore.scaleInt, transform.position.z - 2);
			ca_GameCore._camera.transform.rotation = Quaternion.Euler(63, 0, 0);
			Destroy(gameObject);
		}
		GUILayout.EndVertical();
	}
}
