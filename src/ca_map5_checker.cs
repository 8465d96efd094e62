/*
 * Runs the fifth map: it sets a twenty-five-wave limit and shows an advisor pop-up on load. Once
 * the last wave is cleared, it grades the run from spawned minus killed creeps, saves the grade
 * under Level5Grade and loads the results scene with LevelToLoad set to 6. Awake picks the font
 * size and resolves ca_GameCore and ca_Spawner, Start reads the stored grades and raises the
 * static showAdvisor flag, and FixedUpdate checks for the end on every physics step. Unlike the
 * other maps, ca_GameCore is neither disabled nor re-enabled around this pop-up.
 */
using UnityEngine;

public class ca_map5_checker : MonoBehaviour 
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
		// Chooses the font size by screen height: up to 480 gives 20, 481 to 600 gives 24, and 601
		// to 800 gives 30. Above 800 it stays 0.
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
		
		// Requires an object tagged MainCamera that carries ca_GameCore, because ca_gc is used
		// unchecked afterwards.
		players_gc = GameObject.FindWithTag("MainCamera");
		ca_gc = players_gc.GetComponent<ca_GameCore>(); 
		ca_sp = GetComponent<ca_Spawner>();
		ca_gc.max_waves = 25; 
		windowRect = new Rect(0,0, Screen.width* 0.8f, Screen.height*0.7f);
	}
	
	void Start()
	{
		// Keys that were never saved read as 0.
		nextlevel = PlayerPrefs.GetInt("Level6Grade");
		currgrade = PlayerPrefs.GetInt("Level5Grade");
		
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
				// For example, 60 spawned and 58 killed gives 2 and grade 4. That grade is saved
				// only if the stored Level5Grade is 4 or less.
				result = ca_GameCore.spawned_creeps - ca_GameCore.killed_creeps;
			
				if(result == 0)	// 5 stars
				{
					grade = 5;
					PlayerPrefs.SetInt("Level5Grade", grade);
				}
				else if(result == 1 || result == 2) // 4 stars
				{
					grade = 4;
					if(currgrade <= 4)
					{
						PlayerPrefs.SetInt("Level5Grade", grade);
					}
				}
				else if(result == 3 || result == 4)	// 3 stars
				{
					grade = 3;
					if(currgrade <= 3)
					{
						PlayerPrefs.SetInt("Level5Grade", grade);
					}
				}
				else if(result == 5 || result == 6)	// 2 stars
				{
					grade = 2;
					if(currgrade <= 2)
					{
						PlayerPrefs.SetInt("Level5Grade", grade);
					}
				}
				else if(result == 7 || result == 8 || (result == 9))	// 1 star
				{
					grade = 1;
					if(currgrade <= 1)
					{
						PlayerPrefs.SetInt("Level5Grade", grade);
					}
				}
				// Compares against the Level6Grade value read in Start.
				if (nextlevel == 6)
				{
					PlayerPrefs.SetInt("gift", 1);
					PlayerPrefs.SetInt("Level6Grade", 0);
				}
			
				// Stores 6, the map number whose grade key was read into nextlevel.
				PlayerPrefs.SetInt("LevelToLoad", 6);
				
					// Static ca_results fields carry these values into the results scene.
					ca_results.grade = grade;
					ca_results.killed = ca_GameCore.killed_creeps;
		ca_results.spawned = ca_GameCore.spawned_creeps;
		ca_results.goldEarned = ca_GameCore.goldEarned;
		ca_results.towersBuilt = ca_GameCore.towersBuilt;
		ca_results.towersSold = ca_GameCore.towersSold;
		
		Application.LoadLevel("ca_results");
			}
		
		// This is outside the completion block, so stopall is called on every physics step after
		// the final wave is reached.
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
		
		// ca_GameCore keeps running while this window is open.
		if (showAdvisor == true)
		{
			GUI.Window(2, windowRect, DoAdvisorWindow, string.Empty);
		}
	}
	
	void DoAdvisorWindow(int windowID)
	{
		GUI.DrawTexture(new Rect(Screen.width* 0.04f, Screen.height* 0.05f, Screen.width* 0.2f, Screen.height*0.334f), advisor);
		GUI.Label(new Rect(Screen.width*0.3f, Screen.height*0.05f, Screen.width*0.45f, Screen.height*0.5f),"My Lord, once when my father came to the elven forests on diplomatic missions, I saw that place. It was ever so many years ago. It is said that autumn reigns there.");
		
		if(GUI.Button(new Rect(Screen.width*0.4f,Screen.height*0.55f,Screen.width*0.2f,Screen.height*0.1f),"OK"))
		{
			// Closes the pop-up and build menu, frees the camera and starts the wave info, which
			// holds off completion until it is false again.
			showAdvisor = false;
			ca_GameCore.buildmenu = false;
			ca_GameCore.cameramove = true;
			ca_gc.showwaveinfo = true;
			
		}	
		
	}
}
