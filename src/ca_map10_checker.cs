/*
 * Controls level 10. Awake finds ca_GameCore on the MainCamera-tagged object and sets 50 waves.
 * Start resets gold to 100 and opens an advisor window that keeps building and camera movement off
 * until OK, which also turns on the wave info. FixedUpdate waits until the final wave is cleared
 * with at least one life left, then grades the run by how many creeps escaped and saves the grade.
 * It then fills the static ca_results fields and loads the results scene with LevelToLoad set to
 * 11.
 */
using UnityEngine;

public class ca_map10_checker : MonoBehaviour {
	
	private int grade;
	/// <summary>
	/// Holds Level11Grade as read in Start; if it is 6, finishing this level sets the gift flag and
	/// resets that grade to 0.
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
		
		ca_gc.max_waves = 50;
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
		// PlayerPrefs.GetInt returns 0 for a missing key, so a first play reads 0 for both grades.
		nextlevel = PlayerPrefs.GetInt("Level11Grade");
		currgrade = PlayerPrefs.GetInt("Level10Grade");
		
		showAdvisor = true;
		
		ca_GameCore.buildmenu = true;
		ca_GameCore.cameramove = false;
		
		ca_GameCore.gold = 100;
		
	}
	
	// Check condition after every wave
	void FixedUpdate() {
		// All of these must hold at once: last wave reached, no enemies left, a life remaining,
		// and neither the wave info nor wc_active showing.
		if((ca_gc.Wave == ca_gc.max_waves) && (ca_GameCore.enemycounter <= 0) && (ca_GameCore.Lives >= 1) && ca_gc.showwaveinfo == false && ca_gc.wc_active == false) {
			// Counts escaped creeps; e.g. 120 spawned and 117 killed gives 3, which lands in the
			// grade 3 branch.
			result = (ca_GameCore.spawned_creeps - ca_GameCore.killed_creeps);
			
			if(result == 0){ 
				// A perfect run is saved without comparing against the stored grade.
				grade = 5;
				PlayerPrefs.SetInt("Level10Grade", grade);
				
			}else if(result == 1 || result == 2) {
				// Grades below 5 are saved only if they are not worse than the stored one. With 10
				// or more escaped, nothing is saved and the results screen shows grade 0.
				grade = 4;
				if(currgrade <= 4){
					PlayerPrefs.SetInt("Level10Grade", grade);
				}
			}else if(result == 3 || result == 4) {
				 grade = 3;
				 if(currgrade <= 3){
					PlayerPrefs.SetInt("Level10Grade", grade);
				 }
			}else if(result == 5 || result == 6) {
				grade = 2;
				if(currgrade <= 2){
					PlayerPrefs.SetInt("Level10Grade", grade);
				}
			}else if((result == 7 || result == 8 || result==9) ) {
				grade = 1;
				if(currgrade <= 1){
					PlayerPrefs.SetInt("Level10Grade", grade);
				}
			}
			
			if(nextlevel == 6) {
				PlayerPrefs.SetInt("gift", 1);
				PlayerPrefs.SetInt("Level11Grade", 0);
			}
			
			PlayerPrefs.SetInt("LevelToLoad", 11);

			ca_results.grade = grade;
			ca_results.killed = ca_GameCore.killed_creeps;
			ca_results.spawned = ca_GameCore.spawned_creeps;
			ca_results.goldEarned = ca_GameCore.goldEarned;
			ca_results.towersBuilt = ca_GameCore.towersBuilt;
			ca_results.towersSold = ca_GameCore.towersSold;
			Application.LoadLevel("ca_results");
			
		}
		
		// From the last wave on, the spawner is told to stop on every step.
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
		GUI.Label(new Rect(Screen.width*0.3f, Screen.height*0.05f, Screen.width*0.45f, Screen.height*0.5f), "My Lord, I've just remembered that one elvish archer boasted that he had killed a dragon. Sure, nobody believed him. Dragons have no objective existence.");
	
		if(GUI.Button(new Rect(Screen.width*0.4f, Screen.height*0.55f, Screen.width*0.2f, Screen.height*0.1f), "OK")) {
      		// Closing the advisor restores building and camera movement and starts the wave info.
      		showAdvisor = false;
			ca_GameCore.buildmenu = false;
			ca_GameCore.cameramove = true;
			ca_gc.showwaveinfo = true;
		}
	}
}
