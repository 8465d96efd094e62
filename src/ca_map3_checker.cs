/*
 * Runs the third map: it sets a fifteen-wave limit and shows an advisor pop-up on load. Once the
 * last wave is cleared, it grades the run from spawned minus killed creeps, saves the grade under
 * Level3Grade and loads the results scene with LevelToLoad set to 4. Awake resolves ca_GameCore
 * and ca_Spawner, Start reads the stored grades and raises the pop-up, and FixedUpdate checks for
 * the end on every physics step. showAdvisor is static, so other scripts can raise or clear the
 * pop-up, and OnGUI keeps ca_GameCore disabled until the OK button turns it back on.
 */
using UnityEngine;

public class ca_map3_checker : MonoBehaviour 
{
	public GUISkin VGS;	
	
	private int grade;
	private int nextlevel;
	private int currgrade;
	private int result;
	
	private Rect windowRect;
	private GameObject players_gc;
	
	public static bool showAdvisor;
	public Texture2D advisor;
	private int guiFontSize;
	
	private ca_GameCore ca_gc; 
	private ca_Spawner ca_sp;
	
	void Awake()
	{
		// Requires an object tagged MainCamera that carries ca_GameCore, because later methods use
		// ca_gc unchecked.
		players_gc = GameObject.FindWithTag("MainCamera");
		ca_gc = players_gc.GetComponent<ca_GameCore>(); 
		ca_sp = GetComponent<ca_Spawner>();
		// Set in Awake ahead of any Start.
		ca_gc.max_waves = 15; 
		windowRect = new Rect(0,0, Screen.width* 0.8f, Screen.height*0.7f);
	}
	
	void Start()
	{
		// Maps screen height to a font size: up to 480 gives 20, 481 to 600 gives 24, and 601 to
		// 800 gives 30. Above 800 the size stays 0.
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
		
		// A first play reads both keys as 0, since they were never saved.
		nextlevel = PlayerPrefs.GetInt("Level4Grade");
		currgrade = PlayerPrefs.GetInt("Level3Grade");
		
		showAdvisor = true;
		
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
				// For example, 30 spawned and 25 killed gives 5, so grade 2, which is saved only
				// if the stored grade is 2 or less.
				result = ca_GameCore.spawned_creeps - ca_GameCore.killed_creeps;
			
				// Only a perfect run overwrites the stored grade unconditionally. Lower grades
				// never replace a better saved one.
				if(result == 0)	// 5 stars
				{
					grade = 5;
					PlayerPrefs.SetInt("Level3Grade", grade);
				}
				else if(result == 1 || result == 2) // 4 stars
				{
					grade = 4;
					if(currgrade <= 4)
					{
						PlayerPrefs.SetInt("Level3Grade", grade);
					}
				}
				else if(result == 3 || result == 4)	// 3 stars
				{
					grade = 3;
					if(currgrade <= 3)
					{
						PlayerPrefs.SetInt("Level3Grade", grade);
					}
				}
				else if(result == 5 || result == 6)	// 2 stars
				{
					grade = 2;
					if(currgrade <= 2)
					{
						PlayerPrefs.SetInt("Level3Grade", grade);
					}
				}
				else if(result == 7 || result == 8 || (result == 9))	// 1 star
				{
					grade = 1;
					if(currgrade <= 1)
					{
						PlayerPrefs.SetInt("Level3Grade", grade);
					}
				}
				// Compares against the Level4Grade value read in Start.
				if (nextlevel == 6)
				{
					PlayerPrefs.SetInt("gift", 1);
					PlayerPrefs.SetInt("Level4Grade", 0);
				}
			
				// Stores 4, matching the grade key read into nextlevel.
				PlayerPrefs.SetInt("LevelToLoad", 4);
				
					// ca_results holds these statically, so they survive the scene load that
					// follows.
					ca_results.grade = grade;
					ca_results.killed = ca_GameCore.killed_creeps;
		ca_results.spawned = ca_GameCore.spawned_creeps;
		ca_results.goldEarned = ca_GameCore.goldEarned;
		ca_results.towersBuilt = ca_GameCore.towersBuilt;
		ca_results.towersSold = ca_GameCore.towersSold;
		
		Application.LoadLevel("ca_results");
			}
		
			// Outside the completion block, so stopall is repeated on every physics step once the
			// last wave number is reached.
			if (ca_gc.Wave == ca_gc.max_waves)
			{
				ca_sp.stopall();
			}	
	}
	
	void OnGUI()
	{
		GUI.skin = VGS;
		GUI.skin.label.fontSize = guiFontSize;
		GUI.skin.button.fontSize = guiFontSize; 
		
		// Uses window ID 2, and ca_GameCore is disabled on each GUI pass while the pop-up is open.
		if (showAdvisor == true)
		{
			GUI.Window(2, windowRect, DoAdvisorWindow, string.Empty);
			ca_gc.enabled = false;
		}
	}
	
	void DoAdvisorWindow(int windowID)
	{
		GUI.DrawTexture(new Rect(Screen.width* 0.04f, Screen.height* 0.05f, Screen.width* 0.2f, Screen.height*0.334f), advisor);
		GUI.Label(new Rect(Screen.width*0.3f, Screen.height*0.05f, Screen.width*0.45f, Screen.height*0.5f),"My Lord, Dwarves are concerned about recent events too. They give you technology of earth tower. " +
		          "\nYou can upgrade earth tower in Sandthrower or Earthquale tower" + " \n \nEarth Attacks are good against Air Armor");
		
		if(GUI.Button(new Rect(Screen.width*0.4f,Screen.height*0.55f,Screen.width*0.2f,Screen.height*0.1f),"OK"))
		{
			// Restores play by closing the build menu, freeing the camera, showing wave info and
			// re-enabling ca_GameCore.
			showAdvisor = false;
			ca_GameCore.buildmenu = false;
			ca_GameCore.cameramove = true;
			ca_gc.showwaveinfo = true;
			ca_gc.enabled = true;
		}	
		
	}
}
