/*
 * Runs the build menu on an empty tower spot for the fire tower. Awake reads level-1 stats from
 * the _ca_h_fire_tower prefab, and Start sizes the fonts and the info window, scales the range
 * preview and moves the shared camera overhead. OnGUI redraws the window and a bottom row of tower
 * buttons on each GUI event. Every way out of the menu instantiates a replacement at this spot and
 * destroys this object: another menu from towersG, the built tower, or _ca_h_tf on close.
 */
using UnityEngine;

public class ca_h_fire_tower_g : MonoBehaviour 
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
		// Stats come from the prefab, so the window can show them before anything is built; Start
		// and OnGUI both rely on this having run first.
		ca_h_ft_lv1 = _ca_h_fire_tower.GetComponent<ca_h_fire_tower_lv1>();
	}
	
	void Start()
	{
		// Heights above 800 match no bracket and leave guiFontSize at 0.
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
		// The preview circle's x and z scale equal the tower range, and its y scale is flattened
		// to 0.
		Range_Circle.transform.localScale = new Vector3(ca_h_ft_lv1.range, 0, ca_h_ft_lv1.range);
		
		transform.position = new Vector3(transform.position.x, 0, transform.position.z);
		// While the menu is open, the camera sits 13 units above the spot looking straight down;
		// BUILD and CLOSE put it back to a tilted view.
		ca_GameCore._camera.transform.position = new Vector3(transform.position.x, 13, transform.position.z);
		ca_GameCore._camera.transform.rotation = Quaternion.Euler(90, 0, 0);
		
	}
	
	void OnGUI()
	{
		GUI.skin = VGS64;
		
		GUI.skin.label.fontSize = guiFontSize;
		GUI.skin.button.fontSize = guiFontSize;
		
		// Window id 0 calls DoFireTowerWindow on each GUI event, and the buttons inside it are
		// placed relative to the window.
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
		
		//============================================ice tower(T#4-pharlanx)
		if(GUI.Button(new Rect(Screen.width * 0.36f, Screen.height * 0.8f, Screen.width*0.12f, Screen.height*0.2f),string.Empty))
		{
			Instantiate(towersG[3], transform.position, transform.rotation);
			Destroy(gameObject);
		} 
		GUI.DrawTexture(new Rect(Screen.width * 0.36f, Screen.height * 0.8f, Screen.width*0.12f, Screen.height*0.2f), icons[3]);
		
		//============================================LIFE tower(T#5)
		if(GUI.Button(new Rect(Screen.width * 0.48f, Screen.height * 0.8f, Screen.width*0.12f, Screen.height*0.2f),string.Empty))
		{
			Instantiate(towersG[4], transform.position, transform.rotation);
			Destroy(gameObject);
		} 
		GUI.DrawTexture(new Rect(Screen.width * 0.48f, Screen.height * 0.8f, Screen.width*0.12f, Screen.height*0.2f), icons[4]); //t#5
		
		//============================================aoe fire tower(T#6)
		if(GUI.Button(new Rect(Screen.width * 0.6f, Screen.height * 0.8f, Screen.width*0.12f, Screen.height*0.2f),string.Empty))
		{
			Instantiate(towersG[5], transform.position, transform.rotation);
			Destroy(gameObject);
		} 
		GUI.DrawTexture(new Rect(Screen.width * 0.6f, Screen.height * 0.8f, Screen.width*0.12f, Screen.height*0.2f), icons[5]);
		
		//============================================frost tower(T#7)
		if(GUI.Button(new Rect(Screen.width * 0.72f, Screen.height * 0.8f, Screen.width*0.12f, Screen.height*0.2f),string.Empty))
		{
			Instantiate(towersG[6], transform.position, transform.rotation);
			Destroy(gameObject);
		} 
		GUI.DrawTexture(new Rect(Screen.width * 0.72f, Screen.height * 0.8f, Screen.width*0.12f, Screen.height*0.2f), icons[6]);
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
		
		// Label example: a price_lv1 of 50 reads BUILD, then a line break, then 50G.
		if(GUI.Button(new Rect(Screen.width * 0.04f, Screen.height * 0.53f, Screen.width*0.12f, Screen.height*0.2f),"BUILD" + "\n" + ca_h_ft_lv1.price_lv1 + 'G'))
		{
			// With too little gold the click does nothing and the menu stays open.
			if(ca_GameCore.gold >= ca_h_ft_lv1.price_lv1)
			{
			
			  ca_GameCore.towersBuilt += 1;
			  
			  // The built-tower count is kept in slot 14 of KilledCreeps and saved under the
			  // TowersBuilt key through PlayerPrefs.
			  AchievementWindow.KilledCreeps[14] += 1;
			  PlayerPrefs.SetInt("TowersBuilt", AchievementWindow.KilledCreeps[14]);
			
			  ca_GameCore.gold -= ca_h_ft_lv1.price_lv1;
			  Instantiate(_ca_h_fire_tower, transform.position,transform.rotation);
				
			  // Clears the menu flag and sets cameramove, then returns the camera to scaleInt
			  // height, 2 units back in z and pitched 63 degrees.
			  ca_GameCore.buildmenu = false;
			  ca_GameCore.cameramove = true;
			
			  ca_GameCore._camera.transform.position = new Vector3(transform.position.x, ca_GameCore.scaleInt, transform.position.z - 2);
			  ca_GameCore._camera.transform.rotation = Quaternion.Euler(63, 0, 0);
				
			  Destroy(gameObject);
			}
		}
		if(GUI.Button(new Rect(Screen.width * 0.18f, Screen.height * 0.53f, Screen.width*0.12f, Screen.height*0.2f),"CLOSE"))
		{
			// Closing charges nothing: it puts _ca_h_tf back at the spot, then restores the same
			// flags and camera as BUILD.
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
