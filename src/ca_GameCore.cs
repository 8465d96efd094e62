/*
 * Runs the match from the camera object: the heads-up display, the pause menu, zoom and panning,
 * the game speed, the banner ad and the wave-cleared banner. Static fields such as gold, Lives,
 * enemycounter, boss and the kill and gold statistics are the shared state that ca_Spawner and the
 * creep scripts read and change. Start resets them because statics outlive a scene reload.
 * Pressing Start in OnGUI sets enemycounter to 30, raises Wave and switches ca_Spawner on. Creeps
 * lower enemycounter as they are destroyed, and ca_Spawner then sets wc_active and canplayaudio so
 * OnGUI shows the WC texture.
 */
using System.Collections;
using UnityEngine;
public class ca_GameCore : MonoBehaviour {

	public Texture2D cross;
    /// <summary>
    /// True only while the speed button has paused the game; it makes the build-menu branch of
    /// OnGUI keep drawing the speed and zoom controls so the player can resume.
    /// </summary>
    private bool speedChanger=false;
	// 0 - mute, 1 - sounds
	int muteMode = 0;
	
	/// <summary>
	/// Camera height used as the zoom level; the zoom buttons keep it between 6 and 12 and write it
	/// straight into the camera's y position.
	/// </summary>
	public static int scaleInt = 10;
    public static bool isselected;
    /// <summary>
    /// Reset to 0 whenever the view is dragged and 0.1 s after a touch ends.
    /// </summary>
    public static float select_index;
    /// <summary>
    /// Per-match statistics, raised by the creep scripts and zeroed in Start.
    /// </summary>
    public static int spawned_creeps = 0;
    public static int killed_creeps = 0;
    public static int goldEarned = 0;
    public static int towersBuilt = 0;
    public static int towersSold = 0;
    /// <summary>
    /// Pan limits: the x pair bounds the camera's x and the y pair bounds its z, the two axes
    /// panning moves along.
    /// </summary>
    public float borderx_max;
    public float bordery_max;
    public float borderx_min;
    public float bordery_min;
    public static Rect TopPanel;
    private Rect menurect;
    private bool littlemenu = false;
    public GUISkin VGS;
    public static bool boss = false;
    public static int gold;
    public static int Lives;
    public static int enemycounter;
    /// <summary>
    /// When true the HUD switches to its build-menu layout; the speed button sets it on pause and
    /// the Start button clears it.
    /// </summary>
    public static bool buildmenu;
    public static bool cameramove;
    public static Camera _camera;
	/// <summary>
	/// While true OnGUI shows the Start button for the next wave; pressing it clears the flag.
	/// </summary>
	public bool gc_active;
    private int speed;
    public int Wave;
    public int max_waves;
    public bool showwaveinfo = false;
    public Texture2D WC;
    public AudioClip[] WCS;
    /// <summary>
    /// Set by ca_Spawner when a wave ends and cleared by it 4 seconds later; while set, OnGUI
    /// forces normal speed and shows the WC texture.
    /// </summary>
    public bool wc_active = false;
    /// <summary>
    /// Set by ca_Spawner together with wc_active and cleared here after one PlayOneShot, so the
    /// wave-cleared sound plays once per wave.
    /// </summary>
    public bool canplayaudio = false;
    /// <summary>
    /// Starts at 1 and rises with Wave on each Start press, so within this class it stays one above
    /// Wave.
    /// </summary>
    public int ind;
	// Font size of GUI
	private int guiFontSize;

	private void Awake ()
    {
		// The main menu saves Sound ON on the first run; 0 is Sound OFF.
		muteMode = PlayerPrefs.GetInt ("MuteMode");
        ind = 1;
	}
	
	/// <summary>
	/// True while the banner ad and its close button are shown.
	/// </summary>
	private bool adsShown;
    // initialization
    private void Start()
    {
		adsShown = true;
		AdmobAd.Instance ().ShowBannerAd ();	
		// Font size follows screen height in three bands; heights above 800 leave it at 0, which
		// Unity GUI styles take as the font's default size.
		if (Screen.height <= 480) { 
			guiFontSize = 20;
		}
		if (Screen.height <= 600 & Screen.height>=481) { 
			guiFontSize = 24;
		}
		if (Screen.height <= 800 & Screen.height >= 601) { 
			guiFontSize = 30;
		}
		// Any other stored value leaves the listener volume as it was.
		if (muteMode == 0) {
			AudioListener.volume = 0;
		} else if (muteMode == 1) {
			AudioListener.volume = 1;
		}
        // Pause menu rectangle: the middle half of the screen at full height.
        menurect = new Rect(Screen.width * 0.25f, 0, Screen.width / 2, Screen.height);
        // Statics keep their values across scene loads, so a restart has to zero them here.
        spawned_creeps = 0;
        killed_creeps = 0;
        goldEarned = 0;
        towersBuilt = 0;
        towersSold = 0;
        select_index = 0;
        // Keeps the device screen on during play.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        boss = false;
        _camera = Camera.main;
        // The scene's camera starts at height 10, so the zoom starts there again after a restart.
        scaleInt = 10;
        enemycounter = 0;
        Wave = 0;
        speed = 4;
        Lives = 10;
		gc_active = false;
        // Time.timeScale is global and survives loads too; a restart from the pause menu arrives
        // here with it at 0.
        Time.timeScale = 1;
    }
    private void Update()
    {
        // Escape, which Unity also reports for the Android back button, pauses and opens the menu;
        // only the menu's buttons undo it.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            Time.timeScale = 0;
            littlemenu = true;
            
        }
    }
    /// <summary>
    /// Pans the camera while cameramove is set, by arrow keys or a one-finger drag. Because this is
    /// FixedUpdate, Time.deltaTime here is the fixed step, and no steps run at timeScale 0, so the
    /// view can't be panned while paused.
    /// </summary>
    private void FixedUpdate()
    {
        Vector3 _offset = Vector3.zero;
        if (cameramove == true)
        {
            if (Input.anyKey)
            {
                // The clamp runs before the move, so one step may pass a border and is pulled back
                // on the next step.
                if (_camera.transform.position.x >= borderx_max)
                    _camera.transform.position = new Vector3(borderx_max, _camera.transform.position.y, _camera.transform.position.z);
                if (_camera.transform.position.x <= borderx_min)
                    _camera.transform.position = new Vector3(borderx_min, _camera.transform.position.y, _camera.transform.position.z);
                if (_camera.transform.position.z <= bordery_min)
                    _camera.transform.position = new Vector3(_camera.transform.position.x, _camera.transform.position.y, bordery_min);
                if (_camera.transform.position.z >= bordery_max)
                    _camera.transform.position = new Vector3(_camera.transform.position.x, _camera.transform.position.y, bordery_max);
                // Per-step speed is halved at 2x because twice as many fixed steps run per real
                // second. Example with a 0.02 s step: 1x gives 50 steps × 0.12 = 6 units per
                // second, and 2x gives 100 steps × 0.06 = 6 as well.
                if (Time.timeScale <= 1)
                {
                    if (Input.GetKey(KeyCode.UpArrow))
                        _camera.transform.position += Vector3.forward * 6 * Time.deltaTime;
                    if (Input.GetKey(KeyCode.DownArrow))
                        _camera.transform.position += Vector3.back * 6 * Time.deltaTime;
                    if (Input.GetKey(KeyCode.LeftArrow))
                        _camera.transform.position += Vector3.left * 6 * Time.deltaTime;
                    if (Input.GetKey(KeyCode.RightArrow))
                        _camera.transform.position += Vector3.right * 6 * Time.deltaTime;
                }
                if (Time.timeScale >= 2)
                {
                    if (Input.GetKey(KeyCode.UpArrow))
                        _camera.transform.position += Vector3.forward * 3 * Time.deltaTime;
                    if (Input.GetKey(KeyCode.DownArrow))
                        _camera.transform.position += Vector3.back * 3 * Time.deltaTime;
                    if (Input.GetKey(KeyCode.LeftArrow))
                        _camera.transform.position += Vector3.left * 3 * Time.deltaTime;
                    if (Input.GetKey(KeyCode.RightArrow))
                        _camera.transform.position += Vector3.right * 3 * Time.deltaTime;
                }
            }
            if (Input.touchCount > 0)
            {
                // Only a moving first touch pans; a resting finger adds nothing to the offset.
                if (Input.GetTouch(0).phase == TouchPhase.Moved)
                {
                    if (_camera.transform.position.x >= borderx_max)
                        _camera.transform.position = new Vector3(borderx_max, _camera.transform.position.y, _camera.transform.position.z);
                    if (_camera.transform.position.x <= borderx_min)
                        _camera.transform.position = new Vector3(borderx_min, _camera.transform.position.y, _camera.transform.position.z);
                    if (_camera.transform.position.z <= bordery_min)
                        _camera.transform.position = new Vector3(_camera.transform.position.x, _camera.transform.position.y, bordery_min);
                    if (_camera.transform.position.z >= bordery_max)
                        _camera.transform.position = new Vector3(_camera.transform.position.x, _camera.transform.position.y, bordery_max);
                    select_index = 0;
                    // The world offset is the finger delta times speed times deltaTime. Example: a
                    // 10 px swipe at speed 4 with deltaTime 0.02 moves 0.8 units. At 2x a frame runs
                    // two steps that read the same delta, so each takes its share (1 / timeScale), as
                    // the arrow speed is halved above. It is subtracted below so the map follows the
                    // finger.
                    _offset += new Vector3(Input.GetTouch(0).deltaPosition.x * speed * Time.deltaTime / Time.timeScale, 0, Input.GetTouch(0).deltaPosition.y * speed * Time.deltaTime / Time.timeScale);
                }
            }
            // When the first touch lifts, select_index is cleared after 0.1 s of scaled time.
            if (Input.touchCount > 0)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Ended)
                    StartCoroutine("endtouch", 0.1f);
            }
                // Without a moving touch the offset stays zero, so this line applies only touch
                // panning.
                _camera.transform.position -= _offset;
        }
    }
    /// <summary>
    /// Draws the HUD and handles its buttons; Unity may call OnGUI several times per frame, once
    /// per GUI event.
    /// </summary>
    void OnGUI()
    {
        GUI.skin = VGS;

        // The sizes are written into the shared skin asset, so every control drawn with VGS uses
        // them.
        GUI.skin.label.fontSize = guiFontSize;
        GUI.skin.button.fontSize = guiFontSize;

		// Close button for the banner; hiding it schedules ShowAgain after 90 s of scaled time, so
		// the wait stands still while the game is paused.
		if (adsShown && GUI.Button (new Rect(Screen.width - 32, 90 + Screen.height*0.08f, 32, 32), cross))
		{
			adsShown = false;
            StartCoroutine(ShowAgain(90.0f));
            AdmobAd.Instance().HideBannerAd();
        }
		// The pause menu is drawn as a window whose contents come from DoMenuWindow.
		if (littlemenu == true) { GUI.Window(2, menurect, DoMenuWindow, string.Empty); }
        if (gc_active == true)
        {
            // Starts a wave: the creeps' ec_decrese values must bring the 30 down to zero before
            // ca_Spawner declares the wave over, and ca_Spawner.ec arms that check.
            if (GUI.Button(new Rect(Screen.width*0.46f, 0, Screen.width*0.09f, Screen.height * 0.15f), "Start"))
            {
                Time.timeScale = 0;
                buildmenu = false;
                enemycounter = 30;
                Wave = Wave + 1;
                ca_Spawner.isActive = true;
                ind++;
                gc_active = false;
                ca_Spawner.ec = true;
                // The last assignment leaves the game at 1x, whatever speed it ran at before.
                Time.timeScale = 1;
            }
        }
        if(buildmenu == false)
        { 
            GUI.Label(new Rect(0, 0, Screen.width / 2.5f, 44), "Gold: " + gold + "\t\t\t" + "Lives: " + Lives + "\t\t\t" + "Wave: " + Wave + "/" + max_waves);
 
            // The speed button cycles 1 → 2 → 0 → 1. The 0 step pauses and opens the build layout
            // with speedChanger set, and the next press resumes at 1 and closes it.
            if (GUI.Button(new Rect(Screen.width * 0.7f, 90, Screen.width * 0.1f, Screen.height * 0.08f), "Speed: " + Time.timeScale))
            {
                if (Time.timeScale == 1)
                {
                    Time.timeScale = 2;
                }
                else if (Time.timeScale == 2)
                {
                    Time.timeScale = 0;
                    buildmenu = true;
                    speedChanger = true;
                }
                else if (Time.timeScale == 0)
                {
                    Time.timeScale = 1;
                    buildmenu = false;
                    speedChanger = false;
                }
            }
            if (GUI.Button(new Rect(Screen.width * 0.8f, 90, Screen.width * 0.1f, Screen.height * 0.08f), "Zoom in"))
            {
                // Zoom in lowers the camera by one unit. The != test stops it at 6, which holds
                // because scaleInt starts at 10 and moves one step at a time.
                if (scaleInt != 6)
                {
                    scaleInt--;
                    _camera.transform.position = new Vector3(_camera.transform.position.x, scaleInt, _camera.transform.position.z);
                }
            }
            if (GUI.Button(new Rect(Screen.width * 0.9f, 90, Screen.width * 0.1f, Screen.height * 0.08f), "Zoom Out"))
            {
                // Zoom out raises the camera by one unit, up to 12.
                if (scaleInt != 12)
                {
                    scaleInt++;
                    _camera.transform.position = new Vector3(_camera.transform.position.x, scaleInt, _camera.transform.position.z);
                }                
            }
        }
        else if (buildmenu == true)
        {
            // When the speed button did not open the build layout, only the stats label is drawn,
            // on the right half.
            if (speedChanger == false)
            { GUI.Label(new Rect(Screen.width / 2, 0, Screen.width / 2.5f, 44), "Gold: " + gold + "\t\t\t" + "Lives: " + Lives + "\t\t\t" + "Wave: " + Wave + "/" + max_waves); }
            // When the speed button paused the game, the normal layout's controls stay available
            // so its next press can resume.
            if (speedChanger == true)
            {
                GUI.Label(new Rect(0, 0, Screen.width / 2.5f, 44), "Gold: " + gold + "\t\t\t" + "Lives: " + Lives + "\t\t\t" + "Wave: " + Wave + "/" + max_waves);
                if (GUI.Button(new Rect(Screen.width * 0.7f, 90, Screen.width * 0.1f, Screen.height * 0.08f), "Speed: " + Time.timeScale))
                {
                    if (Time.timeScale == 1)
                    {
                        Time.timeScale = 2;
                    }
                    else if (Time.timeScale == 2)
                    {
                        Time.timeScale = 0;
                        buildmenu = true;
                        speedChanger = true;
                    }
                    else if (Time.timeScale == 0)
                    {
                        Time.timeScale = 1;
                        buildmenu = false;
                        speedChanger = false;
                    }
                }
                if (GUI.Button(new Rect(Screen.width * 0.8f, 90, Screen.width * 0.1f, Screen.height * 0.08f), "Zoom in"))
                {
                    if (scaleInt != 6)
                    {
                        scaleInt--;
                        _camera.transform.position = new Vector3(_camera.transform.position.x, scaleInt, _camera.transform.position.z);
                    }
                }
                if (GUI.Button(new Rect(Screen.width * 0.9f, 90, Screen.width * 0.1f, Screen.height * 0.08f), "Zoom Out"))
                {
                    if (scaleInt != 12)
                    {
                        scaleInt++;
                        _camera.transform.position = new Vector3(_camera.transform.position.x, scaleInt, _camera.transform.position.z);
                    }
                }
            }
        }
        if (wc_active == true)
        {
            // While the wave-end banner is up, the game is held at 1x, overriding any speed or
            // pause chosen in the meantime.
            Time.timeScale = 1;
            // Wave cleared with lives left: the banner shows until activegc sets showwaveinfo, and
            // the sound plays on the first pass only.
            if (Wave >= 1 
                && enemycounter <= 0
                && Lives >= 1
                && showwaveinfo == false)
            {
                GUI.DrawTexture(new Rect(Screen.width * 0.18f, Screen.height * 0.4f, Screen.width * 0.64f, Screen.height * 0.27f), WC);
                if(canplayaudio == true)
                {
                    audio.PlayOneShot(WCS[0]);
                    canplayaudio = false;
                }
            }
            // Lives gone: while canplayaudio is still set, the main menu is loaded instead of a
            // sound being played.
            if (Wave >= 1 && Lives <= 0 && showwaveinfo == false)
            {
                GUI.DrawTexture(new Rect(Screen.width * 0.18f, Screen.height * 0.4f, Screen.width * 0.64f, Screen.height * 0.27f), WC);
                if(canplayaudio == true)
                {
                    Application.LoadLevel("MainMenu");
                }
            }
        }
    }
    /// <summary>
    /// Clears select_index after the delay; FixedUpdate starts it each time the first touch ends.
    /// </summary>
    IEnumerator endtouch(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        select_index = 0;
        StopCoroutine("endtouch");
    }
	
	/// <summary>
	/// Brings the banner and its close button back after the delay.
	/// </summary>
	IEnumerator ShowAgain(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		adsShown = true;
		AdmobAd.Instance().ShowBannerAd();
	}

    /// <summary>
    /// Pause menu contents; button rectangles are relative to the window, whose width is half the
    /// screen.
    /// </summary>
    private void DoMenuWindow(int windowID)
    {
        if (GUI.Button(new Rect(Screen.width * 0.09f, Screen.height * 0.15f, Screen.width * 0.32f, Screen.height * 0.13f), "Return"))
        {
            littlemenu = false;
            Time.timeScale = 1;
        }
        if (GUI.Button(new Rect(Screen.width * 0.09f, Screen.height * 0.45f, Screen.width * 0.32f, Screen.height * 0.13f), "Restart"))
        {

            // Reloading the scene reruns Start, which resets the statics and timeScale, so nothing
            // is reset here.
            Application.LoadLevel(Application.loadedLevel);
        }
        if (GUI.Button(new Rect(Screen.width * 0.09f, Screen.height * 0.75f, Screen.width * 0.32f, Screen.height * 0.13f), "Exit to Menu"))
        {
            // timeScale is global and survives the load, so it is restored before leaving.
            Time.timeScale = 1;
            Application.LoadLevel("MainMenu");
        }
    }

}
