using UnityEngine;

/// <summary>
/// Ends a stage after its last wave, grades it by escaped enemies, stores the grade and opens the
/// results scene; one copy of this class per stage, differing only in wave count, save keys and
/// advisor text.
/// </summary>
public class ca_map6_checker : MonoBehaviour 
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
        // If the screen is over 800 pixels tall none of these branches matches and guiFontSize
        // stays 0.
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

        // This stage runs 30 waves; the checks in FixedUpdate compare against the same literal, so
        // both must change together.
        ca_gc.max_waves = 30; // 35.

        windowRect = new Rect(0, 0, Screen.width * 0.8f, Screen.height * 0.7f); // 48.
    }


    // Use this for initialization
	void Start ()
    {
		// GetInt returns 0 for a missing key, so an untouched next stage reads as 0, not 6.
		nextlevel = PlayerPrefs.GetInt("Level7Grade"); // 16.
		currgrade = PlayerPrefs.GetInt("Level6Grade"); // 16.
        // Static, so it survives scene loads; it is reset here so the advisor shows on every entry
        // to the stage.
        showad = true; // 29.
        ca_GameCore.buildmenu = true; // 27.
        ca_GameCore.cameramove = false; // 27.
        ca_GameCore.gold = 100;
	}

    void FixedUpdate()
    {
        // Finishes only once wave 30 is reached, no enemies remain, at least one life is left and
        // no wave panel or wave countdown is active; it runs every physics step until the scene
        // load takes effect.
        if (ca_gc.Wave == 30 && ca_GameCore.enemycounter <= 0 && ca_GameCore.Lives >= 1 && ca_gc.showwaveinfo == false && ca_gc.wc_active == false) // 20.
        {
            // Escaped enemies, e.g. 32 spawned and 29 killed gives 3, which earns grade 3.
            result = ca_GameCore.spawned_creeps - ca_GameCore.killed_creeps; // 20.

            // A flawless run always overwrites the stored grade, with no check against the saved
            // grade.
            if(result == 0) // 17.
            {
                grade = 5; // 16.              

				PlayerPrefs.SetInt("Level6Grade", grade); // 16.
            }
			else if (result == 1 || result == 2) // 20.
			{
				// Lower grades are only written when the saved grade is not higher, so a replay
				// never lowers the best result; the results screen still shows this run's grade.
				grade = 4; // 16.
				if(currgrade <= 4) // 16. // 20.
				{

					PlayerPrefs.SetInt("Level6Grade", grade); // 16.
				}
			}
			else if (result == 3 || result == 4) // 20.
			{
				grade = 3; // 16.
				if(currgrade <= 3) // 16. // 20.
				{

					PlayerPrefs.SetInt("Level6Grade", grade); // 16.
				}
			}
			else if (result == 5 || result == 6) // 20.
			{
				grade = 2; // 16.
				if(currgrade <= 2) // 16. // 20.
				{

					PlayerPrefs.SetInt("Level6Grade", grade); // 16.
				}
			}
			else if (result == 7 || result == 8 || result == 9) // 20.
			{
				// Ten or more escapes, or a negative result, matches no branch and stores nothing.
				grade = 1; // 16.
				if(currgrade <= 1) // 16. // 20.
				{

					PlayerPrefs.SetInt("Level6Grade", grade); // 16.
				}
			}

			// Only when the next stage's saved grade is exactly 6 does finishing grant a gift and
			// reset that grade to 0.
			if(nextlevel == 6) // 16.
			{
				PlayerPrefs.SetInt("gift", 1); // 16.
				PlayerPrefs.SetInt("Level7Grade", 0); // 16.
			}

            // Written before the scene load so the results screen knows which stage comes next.
            PlayerPrefs.SetInt("LevelToLoad", 7); // 3.

            ca_results.grade = grade; // 17.
            ca_results.killed = ca_GameCore.killed_creeps; // 17.
            ca_results.spawned = ca_GameCore.spawned_creeps; // 17.
            ca_results.goldEarned = ca_GameCore.goldEarned; // 17.
            ca_results.towersBuilt = ca_GameCore.towersBuilt; // 17.
            ca_results.towersSold = ca_GameCore.towersSold; // 17.

            Application.LoadLevel("ca_results"); // 2; 17. // 27.
        }

        // Runs even before the finish conditions hold, so the spawner is told to stop as soon as
        // the final wave begins.
        if(ca_gc.Wave == 30) // 33.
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
            // Window id 2 must not clash with other GUI.Window ids drawn in the same scene.
            GUI.Window(2, windowRect, DoAdvisorWindow, string.Empty); // 29.
        }
    }

    void DoAdvisorWindow(int windowID) // 32.
    {
        GUI.DrawTexture(new Rect(Screen.width * 0.04f, Screen.height * 0.05f, Screen.width * 0.2f, Screen.height * 0.334f), advisor); // 32.
        GUI.Label(new Rect(Screen.width * 0.3f, Screen.height * 0.05f, Screen.width * 0.45f, Screen.height * 0.5f), "My Lord, a reconnaissance reports that they’ve noticed lots of humanoid creatures. They seem to be strong enough and probably with hard armour."); // 29.

        if (GUI.Button(new Rect(Screen.width * 0.4f, Screen.height * 0.55f, Screen.width * 0.2f, Screen.height * 0.1f), "OK")) // 29.
        {
            // Closing the advisor hands control back: the build menu closes, the camera moves
            // again and the wave info is shown.
            showad = false; // 29.
            ca_GameCore.buildmenu = false; // 27.
            ca_GameCore.cameramove = true; // 27.
            ca_gc.showwaveinfo = true; // 27.
        }
    }
}
