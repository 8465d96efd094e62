/*
 * Controls level 12, the last map, with 60 waves. Start reads the stored grade, resets gold to 100
 * and shows an advisor window that holds building and camera movement until OK. After the final
 * wave is cleared with lives left, FixedUpdate grades the run by escaped creeps and saves the
 * grade. It then sets LevelToLoad to 12 with the EndGame flag and passes the statistics to
 * ca_results before loading the results scene.
 */
using UnityEngine;

public class ca_map12_checker : MonoBehaviour {
	
	private int grade;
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
		
		ca_gc.max_waves = 60;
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
		// PlayerPrefs.GetInt yields 0 if Level12Grade was never saved.
		currgrade = PlayerPrefs.GetInt("Level12Grade");
		showAdvisor = true;
		
		ca_GameCore.buildmenu = true;
		ca_GameCore.cameramove = false;
		
		ca_GameCore.gold = 100;
		
	}
	
	// Check condition after every wave
	void FixedUpdate() {
		// Every condition must be true in the same step: last wave, no enemies, a life left, no
		// wave info and no wc_active.
		if((ca_gc.Wave == ca_gc.max_waves) && (ca_GameCore.enemycounter <= 0) && (ca_GameCore.Lives >= 1) && ca_gc.showwaveinfo == false && ca_gc.wc_active == false) {
			// Escaped creeps; e.g. 150 spawned and 145 killed gives 5, which earns grade 2.
			result = (ca_GameCore.spawned_creeps - ca_GameCore.killed_creeps);
			
			if(result == 0){ 
				grade = 5;
				// A perfect run is always saved.
				PlayerPrefs.SetInt("Level12Grade", grade);
				
			}else if(result == 1 || result == 2) {
				grade = 4;
				if(currgrade <= 4){
					PlayerPrefs.SetInt("Level12Grade", grade);
				}
			}else if(result == 3 || result == 4) {
				 grade = 3;
				 if(currgrade <= 3){
					PlayerPrefs.SetInt("Level12Grade", grade);
				 }
			}else if(result == 5 || result == 6) {
				grade = 2;
				if(currgrade <= 2){
					PlayerPrefs.SetInt("Level12Grade", grade);
				}
			}else if((result == 7 || result == 8 || result==9) ) {
				grade = 1;
				if(currgrade <= 1){
					PlayerPrefs.SetInt("Level12Grade", grade);
				}
			}

			// Here LevelToLoad stays 12 and EndGame is set to 1, with no next-level gift check.
			PlayerPrefs.SetInt("LevelToLoad", 12);
			PlayerPrefs.SetInt("EndGame", 1);

			ca_results.grade = grade;
			ca_results.killed = ca_GameCore.killed_creeps;
			ca_results.spawned = ca_GameCore.spawned_creeps;
			ca_results.goldEarned = ca_GameCore.goldEarned;
			ca_results.towersBuilt = ca_GameCore.towersBuilt;
			ca_results.towersSold = ca_GameCore.towersSold;
			Application.LoadLevel("ca_results");
			
		}
		
		// Once the last wave is reached, the spawner is stopped on every step.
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
		GUI.Label(new Rect(Screen.width*0.3f, Screen.height*0.05f, Screen.width*0.45f, Screen.height*0.5f), "My Lord, the ancient gods are said to have existed in that world ages ago; long before people or elves were born. They had created various creatures and observed their development. Do you think we have been created by someone or we are the result of evolution.");
	
		if(GUI.Button(new Rect(Screen.width*0.4f, Screen.height*0.55f, Screen.width*0.2f, Screen.height*0.1f), "OK")) {
      		// OK hides the advisor, restores building and camera movement, and starts the wave
      		// info.
      		showAdvisor = false;
			ca_GameCore.buildmenu = false;
			ca_GameCore.cameramove = true;
			ca_gc.showwaveinfo = true;
		}
	}
}
