/*
 * Runs the first map: it sets a five-wave limit, steps the player through a chain of advisor
 * pop-ups, and once the last wave is cleared it grades the run, saves progress in PlayerPrefs and
 * loads the results scene. Awake finds ca_GameCore on the object tagged MainCamera and ca_Spawner
 * on this object. Start reads the saved grades and raises the first pop-up. OnGUI draws whichever
 * advisor flag is set and disables ca_GameCore while it does, and each window's OK button clears
 * its own flag. The static flags and ca_GameCore's static buildmenu, cameramove and gold are state
 * shared with other scripts.
 */
using UnityEngine;

public class ca_map1_checker : MonoBehaviour 
{
	public GUISkin VGS;	
	
	/// <summary>
	/// Star grade of the finished run, from 1 to 5, and 0 until FixedUpdate assigns one. It is
	/// copied into ca_results.
	/// </summary>
	private int grade;
	/// <summary>
	/// nextlevel holds the stored Level2Grade and currgrade the stored Level1Grade. Both are read
	/// once in Start and never refreshed.
	/// </summary>
	private int nextlevel;
	private int currgrade;
	private int result;
	
	private Rect windowRect;
	private GameObject players_gc;
	
	/// <summary>
	/// These flags are static, so other scripts can raise a pop-up; showAdvisor1 and showAdvisor2
	/// start false and are only set by code outside Start.
	/// </summary>
	public static bool showAdvisorOnBuild;
	public static bool showAdvisor;
	public static bool showAdvisor1;
	public static bool showAdvisor2;
	
	public Texture2D advisor;
	private int guiFontSize;
	
	private ca_GameCore ca_gc; 
	private ca_Spawner ca_sp;
	
	void Awake()
	{
		// Requires an object tagged MainCamera that carries ca_GameCore, because ca_gc is used
		// unchecked by every later method.
		players_gc = GameObject.FindWithTag("MainCamera");
		ca_gc = players_gc.GetComponent<ca_GameCore>(); 
		ca_sp = GetComponent<ca_Spawner>();
		// The window is anchored at the top-left and sized to 80% by 70% of the screen as it is at
		// Awake.
		windowRect = new Rect(0,0, Screen.width* 0.8f, Screen.height*0.7f);
		// Set in Awake so ca_GameCore has the wave limit before any Start runs.
		ca_gc.max_waves = 5; 
	}
	
	void Start()
	{
		// Sets the font size from the screen height: up to 480 gives 20, 481 to 600 gives 24, and
		// 601 to 800 gives 30. Taller screens leave guiFontSize at 0.
		if (Screen.height <= 480)
		{
			guiFontSize = 20;
		}
		
		if(Screen.height <= 600 && Screen.height >= 481)
		{
			guiFontSize = 24;
		}
		
		if (Screen.height <= 800 && Screen.height >= 601)
		{
			guiFontSize = 30;
		}
		
		// PlayerPrefs.GetInt returns 0 for a key that was never saved, so on a first play both
		// grades read as 0.
		nextlevel = PlayerPrefs.GetInt("Level2Grade");
		currgrade = PlayerPrefs.GetInt("Level1Grade");
		
		// Opens the first advisor with the build menu up and the camera frozen. Gold is reset to
		// 100 each time the map loads.
		showAdvisor = true;
		showAdvisorOnBuild = true;
		
		ca_GameCore.buildmenu = true;
		ca_GameCore.cameramove = false;
		ca_GameCore.gold = 100;
	}
	
	void FixedUpdate()
	{	
		//if  the enemycounter will be 0 itll end the game
		if (ca_gc.Wave == ca_gc.max_waves && (ca_GameCore.enemycounter <= 0) && ca_GameCore.Lives >= 1
		    && (ca_gc.showwaveinfo == false) && (ca_gc.wc_active == false))
			{
				// Counts creeps that were spawned but not killed. For example, 40 spawned and 37
				// killed gives 3, which falls in the 3-star branch.
				result = ca_GameCore.spawned_creeps - ca_GameCore.killed_creeps;
			
				// A perfect run always overwrites the stored grade. A lower grade is saved only
				// when the stored grade is no higher, so a stored 5 survives a later 4-star run
				// even though ca_results still shows 4.
				if(result == 0)	// 5 stars
				{
					grade = 5;
					PlayerPrefs.SetInt("Level1Grade", grade);
				}
				else if(result == 1 || result == 2) // 4 stars
				{
					grade = 4;
					if(currgrade <= 4)
					{
						PlayerPrefs.SetInt("Level1Grade", grade);
					}
				}
				else if(result == 3 || result == 4)	// 3 stars
				{
					grade = 3;
					if(currgrade <= 3)
					{
						PlayerPrefs.SetInt("Level1Grade", grade);
					}
				}
				else if(result == 5 || result == 6)	// 2 stars
				{
					grade = 2;
					if(currgrade <= 2)
					{
						PlayerPrefs.SetInt("Level1Grade", grade);
					}
				}
				else if(result == 7 || result == 8 || (result == 9))	// 1 star
				{
					grade = 1;
					if(currgrade <= 1)
					{
						PlayerPrefs.SetInt("Level1Grade", grade);
					}
				}
		
		// Tests the Level2Grade value read in Start, not a fresh read.
		if (nextlevel == 6)
		{
			PlayerPrefs.SetInt("gift", 1);
			PlayerPrefs.SetInt("Level2Grade", 0);
		}
	
		// Stores 2, the number of the map whose grade was read into nextlevel.
		PlayerPrefs.SetInt("LevelToLoad", 2);
					
		// The ca_results fields are static, so these values outlive the scene change below.
		ca_results.grade = grade;
		ca_results.killed = ca_GameCore.killed_creeps;
		ca_results.spawned = ca_GameCore.spawned_creeps;
		ca_results.goldEarned = ca_GameCore.goldEarned;
		ca_results.towersBuilt = ca_GameCore.towersBuilt;
		ca_results.towersSold = ca_GameCore.towersSold;
		
		Application.LoadLevel("ca_results");
			
		}
		
		// This sits outside the completion check, so once the wave count reaches the limit,
		// stopall is called on every physics step.
		if (ca_gc.Wave == ca_gc.max_waves)
		{
			ca_sp.stopall();
		}	
	}
	
	void OnGUI()
	{
		// The font sizes are written into the VGS skin object itself on every OnGUI call.
		GUI.skin = VGS;
		GUI.skin.label.fontSize = guiFontSize;
		GUI.skin.button.fontSize = guiFontSize; 
		
		// All three windows use ID 2. ca_GameCore is disabled on each GUI pass while any flag is
		// set.
		if (showAdvisor == true)
		{
			GUI.Window(2, windowRect, DoAdvisorWindow, string.Empty);
			ca_gc.enabled = false;
		}
		
		if (showAdvisor1 == true)
		{
			GUI.Window(2, windowRect, DoAdvisorWindow1, string.Empty);
			ca_gc.enabled = false;
		}
		
		if (showAdvisor2 == true)
		{
			GUI.Window(2, windowRect, DoAdvisorWindow2, string.Empty);
			ca_gc.enabled = false;
		}
	}
	
	void DoAdvisorWindow(int windowID)
	{
		GUI.DrawTexture(new Rect(Screen.width* 0.04f, Screen.height* 0.05f, Screen.width* 0.2f, Screen.height*0.334f), advisor);
		GUI.Label(new Rect(Screen.width*0.3f, Screen.height*0.05f, Screen.width*0.45f, Screen.height*0.5f),"My Lord. First of all, you should know that Enemies as well as Towers have different attack and types of armor, each of which is good against some and bad against others." +
		          " \n \nTouch the Special Square and give order to build Arrow Tower");
		
		if(GUI.Button(new Rect(Screen.width*0.4f,Screen.height*0.55f,Screen.width*0.2f,Screen.height*0.1f),"OK"))
		{
			// Hands control back to the player: re-enables ca_GameCore, closes the build menu and
			// frees the camera.
			showAdvisor = false;
			ca_gc.enabled = true;
			ca_GameCore.buildmenu = false;
			ca_GameCore.cameramove = true;
		}	
		
	}
	
	void DoAdvisorWindow1(int windowID)
	{
		GUI.DrawTexture(new Rect(Screen.width* 0.04f, Screen.height* 0.05f, Screen.width* 0.2f, Screen.height*0.334f), advisor);
		GUI.Label(new Rect(Screen.width*0.3f, Screen.height*0.05f, Screen.width*0.45f, Screen.height*0.5f),"Excelent My Lord! Arrow Tower has common attack type and does 100% damage against all types of armor " +
		          "\nYou can upgrade towers with gold and choose one skill when tower gets enough experience " +
		          "\n \nBoss comes every 5 Waves");
			
		if(GUI.Button(new Rect(Screen.width*0.4f,Screen.height*0.55f,Screen.width*0.2f,Screen.height*0.1f),"OK"))
		{
			// Chains straight into the second window on the next GUI pass and sets ct_bool on
			// ca_h_arrow_tower_g_map1. ca_GameCore stays disabled because OnGUI now draws
			// showAdvisor2.
			showAdvisor1 = false;
			showAdvisor2 = true;
			
			ca_h_arrow_tower_g_map1.ct_bool = true;
		}	
		
	}
	
	void DoAdvisorWindow2(int windowID)
	{
		GUI.DrawTexture(new Rect(Screen.width* 0.04f, Screen.height* 0.05f, Screen.width* 0.2f, Screen.height*0.334f), advisor);
		GUI.Label(new Rect(Screen.width*0.3f, Screen.height*0.05f, Screen.width*0.45f, Screen.height*0.5f),"My Lord, our engineers and magicians have developed a unique technology for you. You can customize your Fire Tower in Flamethrower Tower or Fireball Tower" + " \n \nFire Attacks are good against Earth Armor" + " \n \nTry to complete waves");
		
		if(GUI.Button(new Rect(Screen.width*0.4f,Screen.height*0.55f,Screen.width*0.2f,Screen.height*0.1f),"OK"))
		{
			// Setting showwaveinfo to true also holds off the completion check in FixedUpdate
			// until it is false again.
			showAdvisor2 = false;
			ca_gc.showwaveinfo = true;
			ca_GameCore.buildmenu = false;
			ca_GameCore.cameramove = true;
		}	
		
	}
}
