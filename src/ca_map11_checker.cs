/*
 * Controls level 11 the same way as the other map checkers, with 55 waves. Start reads the stored
 * grades, resets gold to 100 and shows an advisor window that holds building and camera movement
 * until OK. Once the last wave is cleared with lives left, FixedUpdate grades the run by creeps
 * that got through and saves the result. It then copies the run statistics into ca_results and
 * loads the results scene with LevelToLoad 12.
 */
using UnityEngine;

public class ca_map11_checker : MonoBehaviour {
	
	private int grade;
	/// <summary>
	/// Holds Level12Grade as read in Start; a value of 6 makes this level set the gift flag and
	/// reset Level12Grade to 0.
	/// </summary>
	private int nextlevel;
	private int currgrade;
	private int result;
	private Rect windowRect; 
	
	private GameObject players_gc;
	
	public static bool showAdvisor;
	public Texture2D advisor;
	
	public GUISkin VGS;
	int guiFontSize;
	
	private ca_GameCore ca_gc;
	private ca_Spawner ca_sp;
	
	void Awake() {
		players_gc = GameObject.FindWithTag("MainCamera");
		ca_gc = players_gc.GetComponent<ca_GameCore>();
		ca_sp = this.GetComponent<ca_Spawner>();
		
		ca_gc.max_waves = 55;
		windowRect = new Rect(0, 0, Screen.width*0.8f, Screen.height*0.7f);
	}
	
	void Start() {
		if(Screen.height <= 480){
		guiFontSize = 20;
		}
		if(Screen.height <= 600 && Screen.height >= 481){
			guiFontSize = 24;
		}
		if(Screen.height <= 800 && Screen.height >= 601){
			guiFontSize = 30;
		}
		nextlevel = PlayerPrefs.GetInt("Level12Grade");
		// Both reads return 0 when the key was never saved.
		currgrade = PlayerPrefs.GetInt("Level11Grade");
		
		showAdvisor = true;
		
		ca_GameCore.buildmenu = true;
		ca_GameCore.cameramove = false;
		
		ca_GameCore.gold = 100;
		
	}
	
	// Check condition after every wave
	void FixedUpdate() {
		// The run ends only when the wave count is full, no enemies remain, at least one life is
		// left, and no wave info or wc_active is showing.
		if((ca_gc.Wave == ca_gc.max_waves) && (ca_GameCore.enemycounter <= 0) && (ca_GameCore.Lives >= 1) && ca_gc.showwaveinfo == false && ca_gc.wc_active == false) {
			// Counts creeps not killed; e.g. 80 spawned and 78 killed gives 2, which earns grade
			// 4.
			result = (ca_GameCore.spawned_creeps - ca_GameCore.killed_creeps);
			
			if(result == 0){ 
				grade = 5;
				// Grade 5 overwrites whatever was stored.
				PlayerPrefs.SetInt("Level11Grade", grade);
				
			}else if(result == 1 || result == 2) {
				grade = 4;
				if(currgrade <= 4){
					PlayerPrefs.SetInt("Level11Grade", grade);
				}
			}else if(result == 3 || result == 4) {
				 grade = 3;
				 if(currgrade <= 3){
					PlayerPrefs.SetInt("Level11Grade", grade);
				 }
			}else if(result == 5 || result == 6) {
				grade = 2;
				if(currgrade <= 2){
					PlayerPrefs.SetInt("Level11Grade", grade);
				}
			}else if((result == 7 || result == 8 || result==9) ) {
				grade = 1;
				if(currgrade <= 1){
					PlayerPrefs.SetInt("Level11Grade", grade);
				}
			}
			
			if(nextlevel == 6) {
				PlayerPrefs.SetInt("gift", 1);
				PlayerPrefs.SetInt("Level12Grade", 0);
			}
			
			PlayerPrefs.SetInt("LevelToLoad", 12);

			ca_results.grade = grade;
			ca_results.killed = ca_GameCore.killed_creeps;
			ca_results.spawned = ca_GameCore.spawned_creeps;
			ca_results.goldEarned = ca_GameCore.goldEarned;
			ca_results.towersBuilt = ca_GameCore.towersBuilt;
			ca_results.towersSold = ca_GameCore.towersSold;
			Application.LoadLevel("ca_results");
			
		}
		
		// The spawner is stopped on each step once the last wave is reached.
		if(ca_gc.Wave == ca_gc.max_waves) {
			ca_sp.stopall();
		}
			
	}
	
	
	// Display GUI
	void OnGUI() {
		
		GUI.skin = VGS;
		GUI.skin.label.fontSize = guiFontSize;
		GUI.skin.button.fontSize = guiFontSize;
		
		if(showAdvisor == true) {
			GUI.Window(2, windowRect, DoAdvisorWindow, string.Empty);
		}	
	}
	
	// Draw advisor window
	void DoAdvisorWindow(int windowID) {
		GUI.DrawTexture(new Rect(Screen.width*0.04f, Screen.height*0.05f, Screen.width*0.2f, Screen.height*0.334f), this.advisor);
		GUI.Label(new Rect(Screen.width*0.3f, Screen.height*0.05f, Screen.width*0.45f, Screen.height*0.5f), "My Lord, have you ever been out shooting? Sure, you have. I remember one day catching a strange creature with a huge horn on its head. Can you imagine that?");
	
		if(GUI.Button(new Rect(Screen.width*0.4f, Screen.height*0.55f, Screen.width*0.2f, Screen.height*0.1f), "OK")) {
      		// OK hides the advisor, reopens building and camera movement, and starts the wave
      		// info.
      		showAdvisor = false;
			ca_GameCore.buildmenu = false;
			ca_GameCore.cameramove = true;
			ca_gc.showwaveinfo = true;
		}
	}
}
