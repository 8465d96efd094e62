/*
 * Shows a skirmish level picker: a preview image, the level's name and description, arrow buttons
 * that step through the saved level index, and a FIGHT button that loads the loading scene. The
 * index is kept in PlayerPrefs under "sk_LevelToLoad", so the picker and the loading code share
 * one value.
 */
using UnityEngine;

/// <summary>
/// The picker steps through level indexes 1 to 4. Index 0 is shown only if the saved value is 0,
/// and then FIGHT is hidden.
/// </summary>
public class SkirmishMap : MonoBehaviour {
	
	public GUISkin VGS;
	
	public int sk_LevelToLoad;
	
	public Texture2D[] LevelImage;
	
	public string[] CurLevelName;
	
	public string[] CurLevelDesc;
	
	private Rect windowRect;
		
	void Start () {
		// A missing key reads as 0, which is the one case where index 0 is drawn.
		sk_LevelToLoad = PlayerPrefs.GetInt("sk_LevelToLoad");
		windowRect = new Rect(0, 0, Screen.width, Screen.height);
	}
	
	void Update () {
		if(Input.GetKeyUp(KeyCode.Escape)){
			Application.LoadLevel("MainMenu");
		}
	}
	
	void OnGUI () {
		GUI.skin = VGS;
		
		GUI.Window (0, windowRect, DoSkirmishWindow, "");
		
	}
	void DoSkirmishWindow(int windowID) {
			
			// LevelImage, CurLevelName and CurLevelDesc are all indexed by the same value, so each
			// needs entries for indexes 0 to 4.
			GUI.DrawTexture( new Rect(Screen.width * 0.13f,Screen.height * 0.1f, Screen.width * 0.38f,Screen.height * 0.64f), LevelImage[sk_LevelToLoad]);	
			GUI.Label(new Rect(Screen.width * 0.58f, Screen.height * 0.1f, Screen.width * 0.38f, Screen.height * 0.55f), "Level Name: "+ CurLevelName[sk_LevelToLoad]+ "\n\nDescription: "+ CurLevelDesc[sk_LevelToLoad]);
			if(sk_LevelToLoad >= 1)
			if(GUI.Button(new Rect(Screen.width * 0.58f, Screen.height * 0.61f, Screen.width * 0.32f, Screen.height * 0.13f), "FIGHT!!!")){		
				Application.LoadLevel("sk_LoadingScreen");
			}
			if(GUI.Button(new Rect(Screen.width * 0.08f, Screen.height * 0.32f, Screen.width * 0.05f, Screen.height * 0.15f), "<--")){
				// The index is saved first and then read back, so the field always matches what
				// sk_Level_Loading will later read; for example, 3 becomes 2.
				if(sk_LevelToLoad >= 2){
					PlayerPrefs.SetInt("sk_LevelToLoad",sk_LevelToLoad - 1);
					sk_LevelToLoad = PlayerPrefs.GetInt("sk_LevelToLoad");
				}
				else if (sk_LevelToLoad <= 1){}
			}
			if(GUI.Button(new Rect(Screen.width * 0.51f, Screen.height * 0.32f, Screen.width * 0.05f, Screen.height * 0.15f), "-->")){
				// The upper bound of 3 means one more step reaches at most 3 + 1 = 4.
				if(sk_LevelToLoad <= 3){
					PlayerPrefs.SetInt("sk_LevelToLoad",sk_LevelToLoad + 1);
					sk_LevelToLoad = PlayerPrefs.GetInt("sk_LevelToLoad");
				}
				else if (sk_LevelToLoad >= 4){}
			}
	}

}
