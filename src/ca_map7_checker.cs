using UnityEngine;

/// <summary>
/// Stage 7 checker: 35 waves, stores under Level7Grade and leads to stage 8.
/// </summary>
public class ca_map7_checker : MonoBehaviour 
{
    public GUISkin VGS; // viking GUI SKIN

	private int grade; // 16.
	private int nextlevel;
	private int currgrade;
	private int result; // 20.

    Rect windowRect;
    GameObject players_gc; // 27.
    public static bool showad; // 29.
    public Texture2D advisor; // 31.

    private int guiFontSize; // 51.

    private ca_GameCore ca_gc; // 27.
    private ca_Spawner ca_sp; // 33.


    void Awake()
    {
        // Heights above 800 pixels match no branch, so the font size stays 0.
        if (Screen.height <= 480) // 56.
        {
            guiFontSize = 20;
        }

        if (Screen.height <= 600 && Screen.height >= 481) // 57.
        {
            guiFontSize = 24;
        }

        if (Screen.height <= 800 && Screen.height >= 601) // 58.
        {
            guiFontSize = 30;
        }

        players_gc = GameObject.FindWithTag("MainCamera"); // 27.
        ca_gc = players_gc.GetComponent<ca_GameCore>(); // 27.
        ca_sp = GetComponent<ca_Spawner>(); // 33.

        // Must match the literal 35 used in FixedUpdate.
        ca_gc.max_waves = 35; // 35.

        windowRect = new Rect(0, 0, Screen.width * 0.8f, Screen.height * 0.7f); // 48.
    }


    // Use this for initialization
	void Start ()
    {
		// A missing key reads as 0.
		nextlevel = PlayerPrefs.GetInt("Level8Grade"); // 16.
		currgrade = PlayerPrefs.GetInt("Level7Grade"); // 16.
        showad = true; // 29.
        ca_GameCore.buildmenu = true; // 27.
        ca_GameCore.cameramove = false; // 27.
        ca_GameCore.gold = 100;
	}

    void FixedUpdate()
    {
        // Finishes at wave 35 with no enemies left, at least one life and no wave panel or
        // countdown active.
        if (ca_gc.Wave == 35 && ca_GameCore.enemycounter <= 0 && ca_GameCore.Lives >= 1 && ca_gc.showwaveinfo == false && ca_gc.wc_active == false) // 20.
        {
            // Escaped enemies; e.g. 40 spawned, 35 killed gives 5, which is grade 2.
            result = ca_GameCore.spawned_creeps - ca_GameCore.killed_creeps; // 20.

            // Grade 5 always overwrites the stored grade.
            if(result == 0) // 17.
            {
                grade = 5; // 16.              

				PlayerPrefs.SetInt("Level7Grade", grade); // 16.
            }
			else if (result == 1 || result == 2) // 20.
			{
				// Writes only if the saved grade is not higher, keeping the best result.
				grade = 4; // 16.
				if(currgrade <= 4) // 16. // 20.
				{

					PlayerPrefs.SetInt("Level7Grade", grade); // 16.
				}
			}
			else if (result == 3 || result == 4) // 20.
			{
				grade = 3; // 16.
				if(currgrade <= 3) // 16. // 20.
				{

					PlayerPrefs.SetInt("Level7Grade", grade); // 16.
				}
			}
			else if (result == 5 || result == 6) // 20.
			{
				grade = 2; // 16.
				if(currgrade <= 2) // 16. // 20.
				{

					PlayerPrefs.SetInt("Level7Grade", grade); // 16.
				}
			}
			else if (result == 7 || result == 8 || result == 9) // 20.
			{
				// Ten or more escapes fall through and nothing is saved.
				grade = 1; // 16.
				if(currgrade <= 1) // 16. // 20.
				{

					PlayerPrefs.SetInt("Level7Grade", grade); // 16.
				}
			}

			// The gift is granted only when Level8Grade holds exactly 6, and that value is then
			// reset to 0.
			if(nextlevel == 6) // 16.
			{
				PlayerPrefs.SetInt("gift", 1); // 16.
				PlayerPrefs.SetInt("Level8Grade", 0); // 16.
			}

            // Stage 8 follows after the results screen.
            PlayerPrefs.SetInt("LevelToLoad", 8); // 3.

            ca_results.grade = grade; // 17.
            ca_results.killed = ca_GameCore.killed_creeps; // 17.
            ca_results.spawned = ca_GameCore.spawned_creeps; // 17.
            ca_results.goldEarned = ca_GameCore.goldEarned; // 17.
            ca_results.towersBuilt = ca_GameCore.towersBuilt; // 17.
            ca_results.towersSold = ca_GameCore.towersSold; // 17.

            Application.LoadLevel("ca_results"); // 2; 17. // 27.
        }

        // Stops spawning as soon as wave 35 is reached.
        if(ca_gc.Wave == 35) // 33.
        {
            ca_sp.stopall(); // 33.
        }
    }

    void OnGUI()
    {
        GUI.skin = VGS; // 49.
        GUI.skin.label.fontSize = guiFontSize; // 52.
        GUI.skin.button.fontSize = guiFontSize; // 53.

        if (showad == true) // 29.
        {
            // Window id 2 is shared with the other stage checkers.
            GUI.Window(2, windowRect, DoAdvisorWindow, string.Empty); // 29.
        }
    }

    void DoAdvisorWindow(int windowID) // 32.
    {
        GUI.DrawTexture(new Rect(Screen.width * 0.04f, Screen.height * 0.05f, Screen.width * 0.2f, Screen.height * 0.334f), advisor); // 32.
        GUI.Label(new Rect(Screen.width * 0.3f, Screen.height * 0.05f, Screen.width * 0.45f, Screen.height * 0.5f), "My Lord, have you ever heard about centaurs? They are half-human, half-horse creatures. It is said that their wounds heal quickly."); // 29.

        if (GUI.Button(new Rect(Screen.width * 0.4f, Screen.height * 0.55f, Screen.width * 0.2f, Screen.height * 0.1f), "OK")) // 29.
        {
            // Hides the advisor and hands back control: menu closed, camera free, wave info shown.
            showad = false; // 29.
            ca_GameCore.buildmenu = false; // 27.
            ca_GameCore.cameramove = true; // 27.
            ca_gc.showwaveinfo = true; // 27.
        }
    }
}
