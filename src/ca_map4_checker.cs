/*
 * Runs the fourth map: it sets a twenty-wave limit and shows an advisor pop-up on load. Once the
 * final wave is cleared, it grades the run by unkilled creeps, saves the grade under Level4Grade
 * and loads the results scene with LevelToLoad set to 5. Here Awake also sets the GUI font size
 * before resolving ca_GameCore and ca_Spawner. Start reads the stored grades and raises the static
 * showAdvisor flag, and OnGUI keeps ca_GameCore disabled until OK is pressed.
 */
using UnityEngine;

public class ca_map4_checker : MonoBehaviour 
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
		// Picks the font size in Awake: up to 480 gives 20, 481 to 600 gives 24, and 601 to 800
		// gives 30. Taller screens leave it at 0.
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
		// unchecked from here on.
		players_gc = GameObject.FindWithTag("MainCamera");
		ca_gc = players_gc.GetComponent<ca_GameCore>(); 
		ca_sp = GetComponent<ca_Spawner>();
		ca_gc.max_waves = 20; 
		windowRect = new Rect(0,0, Screen.width* 0.8f, Screen.height*0.7f);
	}
	
	void Start()
	{
		// Both reads return 0 for keys that were never saved.
		nextlevel = PlayerPrefs.GetInt("Level5Grade");
		currgrade = PlayerPrefs.GetInt("Level4Grade");
		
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
				// For example, 50 spawned and 42 killed gives 8, so grade 1, which is saved only
				// if nothing better is stored.
				result = ca_GameCore.spawned_creeps - ca_GameCore.killed_creeps;
			
				// A perfect run always overwrites the stored grade. Each lower grade is written
				// only when the stored grade does not exceed it.
				if(result == 0)	// 5 stars
				{
					grade = 5;
					PlayerPrefs.SetInt("Level4Grade", grade);
				}
				else if(result == 1 || result == 2) // 4 stars
				{
					grade = 4;
					if(currgrade <= 4)
					{
						PlayerPrefs.SetInt("Level4Grade", grade);
					}
				}
				else if(result == 3 || result == 4)	// 3 stars
				{
					grade = 3;
					if(currgrade <= 3)
					{
						PlayerPrefs.SetInt("Level4Grade", grade);
					}
				}
				else if(result == 5 || result == 6)	// 2 stars
				{
					grade = 2;
					if(currgrade <= 2)
					{
						PlayerPrefs.SetInt("Level4Grade", grade);
					}
				}
				else if(result == 7 || result == 8 || (result == 9))	// 1 star
				{
					grade = 1;
					if(currgrade <= 1)
					{
						PlayerPrefs.SetInt("Level4Grade", grade);
					}
				}
				// Uses the Level5Grade value read in Start.
				if (nextlevel == 6)
				{
					PlayerPrefs.SetInt("gift", 1);
					PlayerPrefs.SetInt("Level5Grade", 0);
				}
			
				// Stores 5, the map number whose grade key was read into nextlevel.
				PlayerPrefs.SetInt("LevelToLoad", 5);
				
					// These ca_results fields are static, so the results scene can read them after
					// the load.
					ca_results.grade = grade;
					ca_results.killed = ca_GameCore.killed_creeps;
		ca_results.spawned = ca_GameCore.spawned_creeps;
		ca_results.goldEarned = ca_GameCore.goldEarned;
		ca_results.towersBuilt = ca_GameCore.towersBuilt;
		ca_results.towersSold = ca_GameCore.towersSold;
		
		Application.LoadLevel("ca_results");
			}
		
		// Independent of completion: stopall repeats on every physics step once the last wave is
		// reached.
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
		
		// ca_GameCore is disabled on every GUI pass while the window is open.
		if (showAdvisor == true)
		{
			GUI.Window(2, windowRect, DoAdvisorWindow, string.Empty);
			ca_gc.enabled = false;
		}
	}
	
	void DoAdvisorWindow(int windowID)
	{
		GUI.DrawTexture(new Rect(Screen.width* 0.04f, Screen.height* 0.05f, Screen.width* 0.2f, Screen.height*0.334f), advisor);
		GUI.Label(new Rect(Screen.width*0.3f, Screen.height*0.05f, Screen.width*0.45f, Screen.height*0.5f),"My Lord, Barbarians want to give you technology of Air towers. " +
		          "\nYou can upgrade Air tower in Airflow Tower or Tornado Tower" + " \n \nAir Attacks are good against Water Armor");
		
		if(GUI.Button(new Rect(Screen.width*0.4f,Screen.height*0.55f,Screen.width*0.2f,Screen.height*0.1f),"OK"))
		{
			// Re-enables ca_GameCore, closes the window and build menu, frees the camera and
			// starts the wave info.
			ca_gc.enabled = true;
			showAdvisor = false;
			ca_GameCore.buildmenu = false;
			ca_GameCore.cameramove = true;
			ca_gc.showwaveinfo = true;
			
		}	
		
	}
}
