/*
 * Runs a campaign map with a 30-wave limit. An advisor message keeps the game in build mode until
 * the player dismisses it, and after that each fixed step checks for a win. On a win it grades the
 * run by how many spawned creeps were never killed, writes the grade and next-level data to
 * PlayerPrefs, copies run statistics into static fields of ca_results and loads the ca_results
 * scene. The static showAdvisor flag is set in Start, cleared by the OK button, and decides
 * whether OnGUI draws the advisor window.
 */
using UnityEngine;

public class ca_map6_checker : MonoBehaviour 
{
    public GUISkin VGS; // viking GUI SKIN

	private int grade;
	private int nextlevel;
	private int currgrade;
	private int result;

    Rect windowRect;
    GameObject players_gc;
    public static bool showAdvisor;
    public Texture2D advisor;

    private int guiFontSize;

    private ca_GameCore ca_gc;
    private ca_Spawner ca_sp;


    void Awake()
    {
        // Font size depends on screen height: up to 480 gives 20, 481 to 600 gives 24, and 601 to
        // 800 gives 30. Above 800 nothing matches, so the size stays 0, which Unity's GUIStyle
        // treats as the font's default size.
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

        players_gc = GameObject.FindWithTag("MainCamera");
        ca_gc = players_gc.GetComponent<ca_GameCore>();
        ca_sp = GetComponent<ca_Spawner>();

        ca_gc.max_waves = 30;

        windowRect = new Rect(0, 0, Screen.width * 0.8f, Screen.height * 0.7f);
    }


    // Use this for initialization
	void Start ()
    {
		nextlevel = PlayerPrefs.GetInt("Level7Grade");
		currgrade = PlayerPrefs.GetInt("Level6Grade");
        showAdvisor = true;
        ca_GameCore.buildmenu = true;
        ca_GameCore.cameramove = false;
        ca_GameCore.gold = 100;
	}

    void FixedUpdate()
    {
        // Every condition must hold at once: the last wave is reached, no enemies are counted, at
        // least one life is left, and both showwaveinfo and wc_active are false.
        if (ca_gc.Wave == ca_gc.max_waves && ca_GameCore.enemycounter <= 0 && ca_GameCore.Lives >= 1 && ca_gc.showwaveinfo == false && ca_gc.wc_active == false)
        {
            result = ca_GameCore.spawned_creeps - ca_GameCore.killed_creeps;

            // Grades by creeps not killed: 0 gives 5, 1–2 give 4, 3–4 give 3, 5–6 give 2, and 7–9
            // give 1. For 40 spawned and 35 killed, result is 5 and grade is 2. At 10 or more no
            // branch matches, so grade keeps its prior value and nothing is written.
            if(result == 0)
            {
                grade = 5;

				PlayerPrefs.SetInt("Level6Grade", grade);
            }
			else if (result == 1 || result == 2)
			{
				// Lower grades are only written when the saved grade is not higher, so a replay
				// never lowers the best result; the results screen still shows this run's grade.
				grade = 4;
				if(currgrade <= 4)
				{

					PlayerPrefs.SetInt("Level6Grade", grade);
				}
			}
			else if (result == 3 || result == 4)
			{
				grade = 3;
				if(currgrade <= 3)
				{

					PlayerPrefs.SetInt("Level6Grade", grade);
				}
			}
			else if (result == 5 || result == 6)
			{
				grade = 2;
				if(currgrade <= 2)
				{

					PlayerPrefs.SetInt("Level6Grade", grade);
				}
			}
			else if (result == 7 || result == 8 || result == 9)
			{
				grade = 1;
				if(currgrade <= 1)
				{

					PlayerPrefs.SetInt("Level6Grade", grade);
				}
			}

			if(nextlevel == 6)
			{
				PlayerPrefs.SetInt("gift", 1);
				PlayerPrefs.SetInt("Level7Grade", 0);
			}

            PlayerPrefs.SetInt("LevelToLoad", 7);

            ca_results.grade = grade;
            ca_results.killed = ca_GameCore.killed_creeps;
            ca_results.spawned = ca_GameCore.spawned_creeps;
            ca_results.goldEarned = ca_GameCore.goldEarned;
            ca_results.towersBuilt = ca_GameCore.towersBuilt;
            ca_results.towersSold = ca_GameCore.towersSold;

            Application.LoadLevel("ca_results");
        }

        if(ca_gc.Wave == ca_gc.max_waves)
        {
            ca_sp.stopall();
        }
    }

    void OnGUI()
    {
        GUI.skin = VGS;
        GUI.skin.label.fontSize = guiFontSize;
        GUI.skin.button.fontSize = guiFontSize;

        if (showAdvisor == true)
        {
            GUI.Window(2, windowRect, DoAdvisorWindow, string.Empty);
        }
    }

    void DoAdvisorWindow(int windowID)
    {
        GUI.DrawTexture(new Rect(Screen.width * 0.04f, Screen.height * 0.05f, Screen.width * 0.2f, Screen.height * 0.334f), advisor);
        GUI.Label(new Rect(Screen.width * 0.3f, Screen.height * 0.05f, Screen.width * 0.45f, Screen.height * 0.5f), "My Lord, a reconnaissance reports that they’ve noticed lots of humanoid creatures. They seem to be strong enough and probably with hard armour.");

        if (GUI.Button(new Rect(Screen.width * 0.4f, Screen.height * 0.55f, Screen.width * 0.2f, Screen.height * 0.1f), "OK"))
        {
            // Setting showwaveinfo true here keeps the win check in FixedUpdate from passing while
            // it stays true.
            showAdvisor = false;
            ca_GameCore.buildmenu = false;
            ca_GameCore.cameramove = true;
            ca_gc.showwaveinfo = true;
        }
    }
}
