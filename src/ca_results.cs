/*
 * Draws a full-screen end-of-level summary from static counters and a grade image, and loads the
 * CampaignMap scene when Okay is pressed. Awake picks a font size once from the screen height, and
 * OnGUI applies it to the skin on every pass.
 */
using UnityEngine;

public class ca_results : MonoBehaviour {

	public Texture2D windowBG;
	public GUISkin VGS;
	public Texture2D[] Grades;
	/// <summary>
	/// Index into Grades. It must be within the array bounds, or OnGUI throws when it draws the
	/// grade image.
	/// </summary>
	public static int grade;
	public static int killed;
	public static int spawned;
	public static int goldEarned;
	public static int towersBuilt;
	public static int towersSold;
    private int guiFontSize;
    void Awake()
    {
        // Heights up to 480 get 20, 481 to 600 get 24, and 601 to 800 get 30. Taller screens match
        // no branch and keep the default of 0.
        if (Screen.height <= 480)
        {
            guiFontSize = 20;
        }
        if (Screen.height <= 600 && Screen.height >= 481)
        {
            guiFontSize = 24;
        }
        if (Screen.height <= 800 && Screen.height >= 601)
        {
            guiFontSize = 30;
        }
    }
	void Start () {
		
	}
	
	
	void OnGUI () {
		GUI.skin = VGS;
		GUI.skin.label.fontSize = guiFontSize;
		GUI.skin.button.fontSize = guiFontSize;
		GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height),windowBG);
		GUI.Label(new Rect(Screen.width * 0.58f,Screen.height * 0.15f,Screen.width * 0.38f,Screen.height * 0.12f),"Killed: "+killed+"/"+spawned);
		GUI.Label(new Rect(Screen.width * 0.58f,Screen.height * 0.27f,Screen.width * 0.38f,Screen.height * 0.12f),"Gold Earned: "+goldEarned);
		GUI.Label(new Rect(Screen.width * 0.58f,Screen.height * 0.39f,Screen.width * 0.38f,Screen.height * 0.12f),"Towers Built: "+towersBuilt);
		GUI.Label(new Rect(Screen.width * 0.58f,Screen.height * 0.51f,Screen.width * 0.38f,Screen.height * 0.12f),"Towers Sold: "+towersSold);
		GUI.DrawTexture(new Rect(Screen.width * 0.10f,Screen.height * 0.10f,Screen.width * 0.38f,Screen.height * 0.64f),Grades[grade]);
		if(GUI.Button(new Rect(Screen.width * 0.58f,Screen.height * 0.67f,Screen.width * 0.32f,Screen.height * 0.13f),"Okay")){
			Application.LoadLevel("CampaignMap");	
		}
	}
}
