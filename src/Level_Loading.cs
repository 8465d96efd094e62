/*
 * Loading screen. Awake picks a GUI font size from the screen height and a random tip, Start loads
 * the scene named ca_map plus the saved LevelToLoad (e.g. ca_map3), and OnGUI draws the background
 * and the tip.
 */
using UnityEngine;

public class Level_Loading : MonoBehaviour {
	public GUISkin VGS;
	public string[] Tips;
	public Texture2D Loading_BG;
	private int tipIndex;
	public int LevelToLoad;
	private int guiFontSize;


	void Awake () {
		if(Screen.height<=480){
			guiFontSize=20;
		}
		if(Screen.height<=600 && Screen.height>=481){
			guiFontSize=24;
		}
		if(Screen.height<=800 && Screen.height>=601){
			guiFontSize=30;
		}
		// The integer Random.Range excludes its upper bound, so tipIndex is 1 to 5 and Tips needs
		// at least six entries.
		tipIndex = Random.Range(1,6);
		LevelToLoad= PlayerPrefs.GetInt("LevelToLoad");
	}


	void Start () {
		Application.LoadLevel("ca_map"+LevelToLoad);
	}
	void OnGUI () {
		GUI.skin = VGS;
		GUI.skin.label.fontSize=guiFontSize;
		GUI.skin.button.fontSize=guiFontSize;
		GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height), Loading_BG);
		GUI.Label(new Rect(Screen.width*0.05f,Screen.height*0.8f,Screen.width*0.9f,Screen.height*0.2f),Tips[tipIndex]);

	}

	void InMenu () {

	}
}
