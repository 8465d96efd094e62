/*
 * Runs the campaign level-selection screen with immediate-mode GUI windows. Start reads the
 * selected level index, an end-of-campaign flag and per-level grades from PlayerPrefs. OnGUI then
 * draws either the map window or the popularity window supplied by the sibling
 * ca_popularity_window component, plus a congratulations window while the end flag is 1. The map
 * window shows the image, name and description for LevelToLoad and lets the player step between
 * levels 1 and 12, saving each choice. Begin Quest is offered only when that level's grade is 5 or
 * less, and it loads LoadingScreen, which reads the same LevelToLoad key.
 */
using UnityEngine;

public class CampaignMap : MonoBehaviour {
	public int endGame;
	public ca_popularity_window ca_pop_w;
	/// <summary>
	/// Indexed directly by LevelToLoad, so entries 1 through 12 are needed; index 0 is reached only
	/// when the saved key was never set, since PlayerPrefs.GetInt then returns 0.
	/// </summary>
	public string[] CurLevelName;
	public string[] CurLevelDesc;

	public int LevelToLoad;
	public int LevelWaves;
	/// <summary>
	/// Start fills indices 1 to 12; each value also indexes Grades, and a grade of 6 or more hides
	/// Begin Quest.
	/// </summary>
	public int[] LevelGrade;

	public Texture2D[] LevelImage;
	public Texture2D Pointer;
	public Texture2D[] Grades;
	public Rect windowRect; 
	public Rect congratsRect;
	/// <summary>
	/// These two flags choose which full-screen window OnGUI draws; both use window ID 0, and the
	/// Popularity button clears the map flag as it sets the popularity flag.
	/// </summary>
	public bool doMapWindow;
	public bool doPopWindow;

	/// <summary>
	/// Recomputed at the end of DoMapWindow, after Begin Quest has already been drawn, so a level
	/// change affects the button from the next GUI pass.
	/// </summary>
	public bool show_button;
	public GUISkin VGS;

	void Start () {
		ca_pop_w = GetComponent<ca_popularity_window>();
		// Missing keys read as 0, so a fresh install starts at level 0 with every grade 0 and
		// EndGame off.
		LevelToLoad = PlayerPrefs.GetInt("LevelToLoad");
		endGame = PlayerPrefs.GetInt("EndGame");
		// LevelGrade needs at least 13 elements set in the inspector, because Start writes up to
		// index 12.
		LevelGrade[1] = PlayerPrefs.GetInt("Level1Grade");
		LevelGrade[2] = PlayerPrefs.GetInt("Level2Grade");
		LevelGrade[3] = PlayerPrefs.GetInt("Level3Grade");
		LevelGrade[4] = PlayerPrefs.GetInt("Level4Grade");
		LevelGrade[5] = PlayerPrefs.GetInt("Level5Grade");
		LevelGrade[6] = PlayerPrefs.GetInt("Level6Grade");
		LevelGrade[7] = PlayerPrefs.GetInt("Level7Grade");
		LevelGrade[8] = PlayerPrefs.GetInt("Level8Grade");
		LevelGrade[9] = PlayerPrefs.GetInt("Level9Grade");
		LevelGrade[10] = PlayerPrefs.GetInt("Level10Grade");
		LevelGrade[11] = PlayerPrefs.GetInt("Level11Grade");
		LevelGrade[12] = PlayerPrefs.GetInt("Level12Grade");
		doMapWindow = true;
		windowRect = new Rect (0,0,Screen.width,Screen.height);
	
		// Both rectangles are fixed from the screen size once; e.g. on 1280x720 the
		// congratulations window is 896x504 placed at (192,108).
		congratsRect = new Rect (Screen.width*0.15f,Screen.height*0.15f,Screen.width*0.7f,Screen.height*0.7f);
	}


	void Update () {
		// Escape returns to the main menu only while the popularity window is closed.
		if (Input.GetKeyUp (KeyCode.Escape) && !doPopWindow) {
			Application.LoadLevel("MainMenu");			
		}
	}
	
	void OnGUI () {
			// The skin is global GUI state, so it is assigned on every OnGUI call.
			GUI.skin = VGS;
		// Drawn on top of the map while EndGame is 1; Okay clears both the field and the saved
		// key, so the window does not come back on the next visit.
		if(endGame==1){
			GUI.Window(1,congratsRect, DoCongratsWindow,"Congratulations");
		}
		if(doMapWindow){
			GUI.Window(0,windowRect, DoMapWindow,string.Empty);
		}
		if(doPopWindow){
			// The popularity window reuses ID 0 and takes its drawing method from
			// ca_popularity_window.
			GUI.Window(0, windowRect, ca_pop_w.DoPopWindow, string.Empty);	
		}
	}
	void DoCongratsWindow (int windowID) {
		GUI.Label(new Rect(Screen.width*0.05f,Screen.height*0.1f,Screen.width*0.6f,Screen.height*0.5f), 
		          "The Races of Ardinor are grateful to you for your courage and bravery that helped you to save the world from being destroyed by Awakened Gods. Thanks to you piece reigns again in this beautiful world. Now if you want you can replay this campaign once more or play skirmish.");
		if (GUI.Button(new Rect(Screen.width*0.19f,Screen.height*0.5f,Screen.width*0.32f,Screen.height*0.13f),"Okay")) {
			endGame = 0;
			PlayerPrefs.SetInt("EndGame",0);	
		}
	}

	void DoMapWindow (int windowID) {

		// Every position and size is a fraction of the screen, so the layout scales with
		// resolution.
		GUI.DrawTexture(new Rect(Screen.width*0.13f,Screen.height*0.1f,Screen.width*0.38f,Screen.height*0.64f),LevelImage[LevelToLoad]);
		GUI.Label(new Rect (Screen.width*0.58f,Screen.height*0.1f,Screen.width*0.38f,Screen.height*0.55f),"Level Name: "+CurLevelName[LevelToLoad]+ "\n\nDescription: " +CurLevelDesc[LevelToLoad]);

		if (show_button) {
			// A click loads the loading scene only while ca_popularity_window.gift_storage is 0;
			// otherwise the click does nothing.
			if (GUI.Button (new Rect (Screen.width * 0.58f, Screen.height * 0.61f, Screen.width * 0.32f, Screen.height * 0.13f), "Begin Quest"))
				if (ca_popularity_window.gift_storage == 0) {
				Application.LoadLevel ("LoadingScreen");	
				}
		}

	
		if (GUI.Button(new Rect(Screen.width*0.19f,Screen.height*0.78f,Screen.width*0.25f,Screen.height*0.13f),"Popularity")) { 
			// ReadPop runs once here, before the flags switch over to the popularity window.
			ca_pop_w.ReadPop();
			doMapWindow = false;
			doPopWindow = true;
		}
			
		if (GUI.Button(new Rect(Screen.width*0.08f,Screen.height*0.32f,Screen.width*0.05f,Screen.height*0.15f),"<--")) {
			// The new index is saved first and read back, so the field and PlayerPrefs stay equal;
			// e.g. 3 becomes 2, and at 1 the click is ignored.
			if(LevelToLoad>=2){
				PlayerPrefs.SetInt("LevelToLoad",LevelToLoad-1);
				LevelToLoad = PlayerPrefs.GetInt("LevelToLoad");
			}else if(LevelToLoad<=1){}
		}
		if (GUI.Button(new Rect(Screen.width*0.51f,Screen.height*0.32f,Screen.width*0.05f,Screen.height*0.15f),"-->")) {
			// The upper bound is 12: from 11 the index goes to 12, and at 12 the click is ignored.
			if(LevelToLoad<=11){
				PlayerPrefs.SetInt("LevelToLoad",LevelToLoad+1);
				LevelToLoad = PlayerPrefs.GetInt("LevelToLoad");
			}else if(LevelToLoad>=12){}
		}
		// While gift_storage is 1, a pointer texture is drawn just right of the Popularity button.
		if(ca_popularity_window.gift_storage==1){
			GUI.DrawTexture(new Rect(Screen.width*0.45f,Screen.height*0.78f,Screen.width*0.5f,Screen.height*0.15f),Pointer);	
		}
		// Each branch draws Grades[LevelGrade[n]] for the current level and sets show_button:
		// grades 0 to 5 allow Begin Quest, and 6 or higher hides it. For example, grade 6 shows
		// Grades[6] and no button. For an index outside 1 to 12, no branch runs and show_button
		// keeps its last value.
		if(LevelToLoad==1){
			GUI.DrawTexture (new Rect (Screen.width * 0.22f, Screen.height * 0.26f, Screen.width * 0.19f, Screen.height * 0.32f), Grades [LevelGrade [1]]);
			if(LevelGrade[1]<=5){
			   show_button=true;
			}if(LevelGrade[1]>=6){
				show_button=false;
			}
		}else if(LevelToLoad==2){
			GUI.DrawTexture(new Rect(Screen.width*0.22f,Screen.height*0.26f,Screen.width*0.19f,Screen.height*0.32f),Grades[LevelGrade[2]]);
			if(LevelGrade[2]<=5){
				show_button=true;
			}if(LevelGrade[2]>=6){
				show_button=false;
			}
		}else if(LevelToLoad==3){
			GUI.DrawTexture(new Rect(Screen.width*0.22f,Screen.height*0.26f,Screen.width*0.19f,Screen.height*0.32f),Grades[LevelGrade[3]]);
			if(LevelGrade[3]<=5){
				show_button=true;
			}if(LevelGrade[3]>=6){
				show_button=false;
			}
		}else if(LevelToLoad==4){
			GUI.DrawTexture(new Rect(Screen.width*0.22f,Screen.height*0.26f,Screen.width*0.19f,Screen.height*0.32f),Grades[LevelGrade[4]]);
			if(LevelGrade[4]<=5){
				show_button=true;
			}if(LevelGrade[4]>=6){
				show_button=false;
			}
		}else if(LevelToLoad==5){
			GUI.DrawTexture(new Rect(Screen.width*0.22f,Screen.height*0.26f,Screen.width*0.19f,Screen.height*0.32f),Grades[LevelGrade[5]]);
			if(LevelGrade[5]<=5){
				show_button=true;
			}if(LevelGrade[5]>=6){
				show_button=false;
			}
		}else if(LevelToLoad==6){
			GUI.DrawTexture(new Rect(Screen.width*0.22f,Screen.height*0.26f,Screen.width*0.19f,Screen.height*0.32f),Grades[LevelGrade[6]]);
			if(LevelGrade[6]<=5){
				show_button=true;
			}if(LevelGrade[6]>=6){
				show_button=false;
			}
		}else if(LevelToLoad==7){
			GUI.DrawTexture(new Rect(Screen.width*0.22f,Screen.height*0.26f,Screen.width*0.19f,Screen.height*0.32f),Grades[LevelGrade[7]]);
			if(LevelGrade[7]<=5){
				show_button=true;
			}if(LevelGrade[7]>=6){
				show_button=false;
			}
		}else if(LevelToLoad==8){
			GUI.DrawTexture(new Rect(Screen.width*0.22f,Screen.height*0.26f,Screen.width*0.19f,Screen.height*0.32f),Grades[LevelGrade[8]]);
			if(LevelGrade[8]<=5){
				show_button=true;
			}if(LevelGrade[8]>=6){
				show_button=false;
			}
		}else if(LevelToLoad==9){
			GUI.DrawTexture(new Rect(Screen.width*0.22f,Screen.height*0.26f,Screen.width*0.19f,Screen.height*0.32f),Grades[LevelGrade[9]]);
			if(LevelGrade[9]<=5){
				show_button=true;
			}if(LevelGrade[9]>=6){
				show_button=false;
			}
		}else if(LevelToLoad==10){
			GUI.DrawTexture(new Rect(Screen.width*0.22f,Screen.height*0.26f,Screen.width*0.19f,Screen.height*0.32f),Grades[LevelGrade[10]]);
			if(LevelGrade[10]<=5){
				show_button=true;
			}if(LevelGrade[10]>=6){
				show_button=false;
			}
		}else if(LevelToLoad==11){
			GUI.DrawTexture(new Rect(Screen.width*0.22f,Screen.height*0.26f,Screen.width*0.19f,Screen.height*0.32f),Grades[LevelGrade[11]]);
			if(LevelGrade[11]<=5){
				show_button=true;
			}if(LevelGrade[11]>=6){
				show_button=false;
			}
		}else if(LevelToLoad==12){
			GUI.DrawTexture(new Rect(Screen.width*0.22f,Screen.height*0.26f,Screen.width*0.19f,Screen.height*0.32f),Grades[LevelGrade[12]]);
			if(LevelGrade[12]<=5){
				show_button=true;
			}if(LevelGrade[12]>=6){
				show_button=false;
			}
		}

	}

}
