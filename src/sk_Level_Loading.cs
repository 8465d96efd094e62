/*
 * Shows a loading background with a random tip, and in Start loads the skirmish scene chosen by
 * the saved "sk_LevelToLoad" index.
 */
using UnityEngine;

public class sk_Level_Loading : MonoBehaviour {
	
	public GUISkin VGS;
		
	public string[] Tips;
	
	public Texture2D Loading_BG;
	
	public int LevelToLoad;
	
	private int tipIndex;

	private int guiFontSize;

	// Use this for initialization
	void Awake () {
		if(Screen.height <= 480){
			guiFontSize = 20;
		}
		if (Screen.height <= 600 && Screen.height >= 481){
			guiFontSize = 24;
		}
		if (Screen.height <= 800 && Screen.height >= 601){
			guiFontSize = 30;
		}
					
		// The integer overload of Random.Range excludes the upper bound, giving 1 to 5. Tips
		// therefore needs at least 6 entries, and entry 0 is never shown.
		tipIndex = Random.Range(1,6);
		LevelToLoad = PlayerPrefs.GetInt("sk_LevelToLoad");
	}
		

	void Start () {
		// The scene name is built from the index; for example, index 2 loads "sk_map2".
		Application.LoadLevel("sk_map" + LevelToLoad);
	}
	
	void OnGUI () {
		GUI.skin = VGS;
		GUI.skin.label.fontSize = guiFontSize;
		GUI.skin.button.fontSize = guiFontSize;
		
		GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height),Loading_BG);
		GUI.Label(new Rect(Screen.width*0.05f,Screen.height*0.8f,Screen.width*0.9f,Screen.height*0.2f),Tips[tipIndex]);
	}
	
	void InMenu(){}
}
