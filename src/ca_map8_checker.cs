/*
 * Controls the 40-wave campaign map. On load it shows an advisor window and holds the player in
 * build mode with the camera fixed. Once the advisor is dismissed, play goes on until FixedUpdate
 * finds the final wave cleared with lives left. It then scores the run from spawned minus killed
 * creeps, saves the grade and next level to PlayerPrefs, passes the run totals to static
 * ca_results fields and loads the ca_results scene.
 */
using UnityEngine;

public class ca_map8_checker : MonoBehaviour 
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
        players_gc = GameObject.FindWithTag("MainCamera");
        ca_gc = players_gc.GetComponent<ca_GameCore>();
        ca_sp = GetComponent<ca_Spawner>();

        // Set in Awake so the limit is in place before FixedUpdate first compares ca_gc.Wave
        // against it.
        ca_gc.max_waves = 40;

        windowRect = new Rect(0, 0, Screen.width * 0.8f, Screen.height * 0.7f);
    }


    // Use this for initialization
	void Start ()
    {
        // Font size is chosen here in Start: 480 pixels or less gives 20, up to 600 gives 24, and
        // up to 800 gives 30. Taller screens leave 0, which is Unity's default size. An 800-pixel
        // screen falls in the third group.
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

		nextlevel = PlayerPrefs.GetInt("Level9Grade");
		currgrade = PlayerPrefs.GetInt("Level8Grade");
        showAdvisor = true;
        ca_GameCore.buildmenu = true;
        ca_GameCore.cameramove = false;
        ca_GameCore.gold = 100;
	}

    void FixedUpdate()
    {
        if (ca_gc.Wave == ca_gc.max_waves && ca_GameCore.enemycounter <= 0 && ca_GameCore.Lives >= 1 && ca_gc.showwaveinfo == false && ca_gc.wc_active == false)
        {
            // This is the difference of two running totals from ca_GameCore: 60 spawned and 59
            // killed gives 1, which lands in the grade 4 group.
            result = ca_GameCore.spawned_creeps - ca_GameCore.killed_creeps;

            if(result == 0)
            {
                grade = 5;

				// Written without checking currgrade, as no group yields more than 5.
				PlayerPrefs.SetInt("Level8Grade", grade);
            }
			else if (result == 1 || result == 2)
			{
				grade = 4;
				if(currgrade <= 4)
				{

					PlayerPrefs.SetInt("Level8Grade", grade);
				}
			}
			else if (result == 3 || result == 4)
			{
				grade = 3;
				if(currgrade <= 3)
				{

					PlayerPrefs.SetInt("Level8Grade", grade);
				}
			}
			else if (result == 5 || result == 6)
			{
				grade = 2;
				if(currgrade <= 2)
				{

					PlayerPrefs.SetInt("Level8Grade", grade);
				}
			}
			else if (result == 7 || result == 8 || result == 9)
			{
				grade = 1;
				if(currgrade <= 1)
				{

					PlayerPrefs.SetInt("Level8Grade", grade);
				}
			}

			if(nextlevel == 6)
			{
				PlayerPrefs.SetInt("gift", 1);
				PlayerPrefs.SetInt("Level9Grade", 0);
			}

            PlayerPrefs.SetInt("LevelToLoad", 9);

            // These are accessed through the type name, so they are static fields and keep their
            // values across the scene load that follows.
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
        GUI.Label(new Rect(Screen.width * 0.3f, Screen.height * 0.05f, Screen.width * 0.45f, Screen.height * 0.5f), "My Lord, luckily I have never happened to visit these horrible dungeons. And you?");

        if (GUI.Button(new Rect(Screen.width * 0.4f, Screen.height * 0.55f, Screen.width * 0.2f, Screen.height * 0.1f), "OK"))
        {
            showAdvisor = false;
            ca_GameCore.buildmenu = false;
            ca_GameCore.cameramove = true;
            ca_gc.showwaveinfo = true;
        }
    }
}
