using UnityEngine;

/// <summary>
/// Stage 9 checker: 45 waves, stores under Level9Grade and leads to stage 10.
/// </summary>
public class ca_map9_checker : MonoBehaviour 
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
        players_gc = GameObject.FindWithTag("MainCamera"); // 27.
        ca_gc = players_gc.GetComponent<ca_GameCore>(); // 27.
        ca_sp = GetComponent<ca_Spawner>(); // 33.

        // Must match the literal 45 checked in FixedUpdate.
        ca_gc.max_waves = 45; // 35.

        windowRect = new Rect(0, 0, Screen.width * 0.8f, Screen.height * 0.7f); // 48.
    }


    // Use this for initialization
	void Start ()
    {
        // Set in Start; above 800 pixels no branch applies, leaving 0.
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

		// Missing keys read as 0.
		nextlevel = PlayerPrefs.GetInt("Level10Grade"); // 16.
		currgrade = PlayerPrefs.GetInt("Level9Grade"); // 16.
        showad = true; // 29.
        ca_GameCore.buildmenu = true; // 27.
        ca_GameCore.cameramove = false; // 27.
        ca_GameCore.gold = 100;
	}

    void FixedUpdate()
    {
        // Finishes at wave 45 once no enemies remain, lives are left and no wave panel or
        // countdown is active.
        if (ca_gc.Wave == 45 && ca_GameCore.enemycounter <= 0 && ca_GameCore.Lives >= 1 && ca_gc.showwaveinfo == false && ca_gc.wc_active == false) // 20.
        {
            // Escaped enemies; e.g. 60 spawned, 52 killed gives 8, which is grade 1.
            result = ca_GameCore.spawned_creeps - ca_GameCore.killed_creeps; // 20.

            // Grade 5 overwrites unconditionally.
            if(result == 0) // 17.
            {
                grade = 5; // 16.              

				PlayerPrefs.SetInt("Level9Grade", grade); // 16.
            }
			else if (result == 1 || result == 2) // 20.
			{
				// Keeps the higher saved grade.
				grade = 4; // 16.
				if(currgrade <= 4) // 16. // 20.
				{

					PlayerPrefs.SetInt("Level9Grade", grade); // 16.
				}
			}
			else if (result == 3 || result == 4) // 20.
			{
				grade = 3; // 16.
				if(currgrade <= 3) // 16. // 20.
				{

					PlayerPrefs.SetInt("Level9Grade", grade); // 16.
				}
			}
			else if (result == 5 || result == 6) // 20.
			{
				grade = 2; // 16.
				if(currgrade <= 2) // 16. // 20.
				{

					PlayerPrefs.SetInt("Level9Grade", grade); // 16.
				}
			}
			else if (result == 7 || result == 8 || result == 9) // 20.
			{
				// Ten or more escapes save nothing.
				grade = 1; // 16.
				if(currgrade <= 1) // 16. // 20.
				{

					PlayerPrefs.SetInt("Level9Grade", grade); // 16.
				}
			}

			// Grants a gift only when Level10Grade is exactly 6, then resets it to 0.
			if(nextlevel == 6) // 16.
			{
				PlayerPrefs.SetInt("gift", 1); // 16.
				PlayerPrefs.SetInt("Level10Grade", 0); // 16.
			}

            // Stage 10 follows after the results screen.
            PlayerPrefs.SetInt("LevelToLoad", 10); // 3.

            ca_results.grade = grade; // 17.
            ca_results.killed = ca_GameCore.killed_creeps; // 17.
            ca_results.spawned = ca_GameCore.spawned_creeps; // 17.
            ca_results.goldEarned = ca_GameCore.goldEarned; // 17.
            ca_results.towersBuilt = ca_GameCore.towersBuilt; // 17.
            ca_results.towersSold = ca_GameCore.towersSold; // 17.

            Application.LoadLevel("ca_results"); // 2; 17. // 27.
        }

        // Stops spawning once wave 45 begins.
        if(ca_gc.Wave == 45) // 33.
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
            GUI.Window(2, windowRect, DoAdvisorWindow, string.Empty); // 29.
        }
    }

    void DoAdvisorWindow(int windowID) // 32.
    {
        GUI.DrawTexture(new Rect(Screen.width * 0.04f, Screen.height * 0.05f, Screen.width * 0.2f, Screen.height * 0.334f), advisor); // 32.
        GUI.Label(new Rect(Screen.width * 0.3f, Screen.height * 0.05f, Screen.width * 0.45f, Screen.height * 0.5f), "My Lord, have you ever made a wish? I would like to find myself in the open air, to walk barefoot on the grass. I hope my wish will soon come true."); // 29.

        if (GUI.Button(new Rect(Screen.width * 0.4f, Screen.height * 0.55f, Screen.width * 0.2f, Screen.height * 0.1f), "OK")) // 29.
        {
            // Closing the advisor hands control back to the player.
            showad = false; // 29.
            ca_GameCore.buildmenu = false; // 27.
            ca_GameCore.cameramove = true; // 27.
            ca_gc.showwaveinfo = true; // 27.
        }
    }
}
