/*
 * Runs the title menu: a main page, an options page and a singleplayer page, chosen by the
 * optionsMenu and singlemenu flags and drawn each frame in OnGUI. Settings live in PlayerPrefs.
 * Start either writes first-run defaults or loads the saved values into the toolbar toggles, and
 * the options toolbars write them back. The singleplayer page starts or continues a campaign,
 * opens skirmish, or hands control to the achievement window. Credits and achievements work by
 * enabling another component on this object and disabling this one, so only one OnGUI draws. While
 * doConfirmWindow is set, the buttons on both pages do nothing until the confirm window is
 * answered.
 */
using UnityEngine;
using System.Collections;

public class TD_MainMenu : MonoBehaviour {
	private int firstRun;
	private int guiFontSize;
	private AchievementWindow AW;
	private CreditWindow CW;
	
	public int muteToggle; //Sound On/Off
	public int textureToggle; 	//Quality options
	public int shadowsToggle; // shadows
	public int grassToggle;	// grass
	public string[] muteString;
	public string[] textureString;
	public string[] shadowsString;
	public string[] grassString;
		
	private int 		Level1Grade;
	public bool 		optionsMenu;
	public bool			singlemenu;
	public GUISkin 		vardamir;
	public Rect 		windowRect;
	public bool 		doConfirmWindow;
	public bool			showpro;
	public Texture2D 	menu_bg;
	private int 		interstitialShowing;

	private int			quality_i;
	void Awake(){
		firstRun = PlayerPrefs.GetInt ("FirstRun");
		// Heights above 800 match none of these ranges, so guiFontSize stays 0.
		if(Screen.height <= 480){
			guiFontSize = 20;
		}
		if (Screen.height <= 600 && Screen.height >= 481){
			guiFontSize = 24;
		}
		if (Screen.height <= 800 && Screen.height >= 601){
			guiFontSize = 30;
		}
		muteString = new string[]{"Sound OFF", "Sound ON"};
		textureString = new string[]{"LQ Textures", "HQ Textures"};
		shadowsString = new string[]{"Shadows OFF", "Shadows ON"};
		grassString = new string[]{"Grass OFF", "Grass ON"};
		// Both components must sit on this same GameObject. They start disabled so that this menu
		// is the only one drawing.
		AW = gameObject.GetComponent<AchievementWindow> ();
		AW.enabled = false;
		CW = gameObject.GetComponent<CreditWindow> ();
		CW.enabled = false;
	}

	
	void Start (){
		AW.Begin ();
 		// "IntShow" defaults to 0, so the interstitial below runs once, and every later start
 		// skips it because the key is then 1.
 		interstitialShowing = PlayerPrefs.GetInt("IntShow",0);
		 // On the first run the defaults are applied and saved under the keys that Options saves.
		 if (firstRun == 0){
			muteToggle = 1;
			shadowsToggle = 1;
			textureToggle = 1;
			grassToggle = 1;
			quality_i = 1;
			QualitySettings.SetQualityLevel(quality_i,true);
			PlayerPrefs.SetInt("MuteMode",1);
			PlayerPrefs.SetInt("shadow_enabled",1);
			PlayerPrefs.SetInt("quality_i",1);
			PlayerPrefs.SetInt("Show_Grass",1);
			PlayerPrefs.SetInt("FirstRun",1);			
		 }
		// A FirstRun value other than 0 or 1 takes neither branch and leaves the toggles at their
		// inspector values.
		if (firstRun == 1){
			 	shadowsToggle = PlayerPrefs.GetInt("shadow_enabled");
				grassToggle = PlayerPrefs.GetInt("Show_Grass");
				textureToggle = PlayerPrefs.GetInt("quality_i");
				muteToggle = PlayerPrefs.GetInt("MuteMode");
				// The texture toggle index (0 or 1) is used directly as the quality level.
				quality_i = textureToggle;
				QualitySettings.SetQualityLevel(quality_i,true);
		}
		if (interstitialShowing == 0){
			AdmobAd.Instance().LoadBannerAd(AdmobAd.BannerAdType.SmartBanner, AdmobAd.AdLayout.AD_CENTER);
			AdmobAd.Instance().ShowInterstitialAd();
			PlayerPrefs.SetInt("IntShow",1);
		}
		// The window is centred on 400 px of width; for example, on a 1280 px screen x is 640 -
		// 200 = 440.
		windowRect = new Rect(Screen.width/2 - 200,0,400,320);
		// Read once here. A positive grade means progress exists, which shows Continue and makes
		// New Campaign ask for confirmation.
		Level1Grade = PlayerPrefs.GetInt("Level1Grade");
		showpro = false;
		optionsMenu = false;
		singlemenu = false;
	}
	
	void Update (){
		if( (optionsMenu == true) && (Input.GetKeyUp(KeyCode.Escape)))
			optionsMenu = false;
		// Closing the singleplayer page also drops the confirm window, since that window is drawn
		// only inside this page.
		if( (singlemenu == true) && (Input.GetKeyUp(KeyCode.Escape))){
			singlemenu = false;
			doConfirmWindow = false;
		}
	}
	
	void OnGUI (){

				// The background is drawn before the skin is set, so it is unaffected by the skin
				// and sits under every later control.
				GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height),menu_bg);
				

				GUI.skin = vardamir;
				// These assignments change the font sizes on the assigned skin object itself, and
				// they run again every frame.
				GUI.skin.label.fontSize = guiFontSize;
				GUI.skin.button.fontSize = guiFontSize;
				GUI.skin.box.fontSize = guiFontSize;
				
				if((optionsMenu == false)&&(singlemenu == false)){
						
					if (GUI.Button (new Rect(Screen.width * 0.65f, Screen.height * 0.15f, Screen.width * 0.32f, Screen.height * 0.13f), "Singleplayer"))
						if (doConfirmWindow == false)
							singlemenu = true;
					
					if (GUI.Button (new Rect(Screen.width * 0.65f, Screen.height * 0.55f, Screen.width * 0.32f, Screen.height * 0.13f), "Credits"))
						if (doConfirmWindow == false){
							CW.enabled = true;
							// Disabling this component stops its OnGUI and Update, leaving only
							// the credit window active.
							this.enabled = false;
						}
					
					if (GUI.Button (new Rect(Screen.width * 0.65f, Screen.height * 0.35f, Screen.width * 0.32f, Screen.height * 0.13f), "Options"))
						if (doConfirmWindow == false)
									optionsMenu = true;
					
					if (GUI.Button (new Rect(Screen.width * 0.65f, Screen.height * 0.75f, Screen.width * 0.32f, Screen.height * 0.13f), "Quit"))
								if(doConfirmWindow == false){
									// The quit waits 3 seconds in QuitGame; the interstitial load
									// is requested during that delay.
									StartCoroutine (QuitGame (3.0f));
									AdmobAd.Instance().LoadInterstitialAd(false);
								}
					
					GUI.Label (new Rect(Screen.width * 0.05f, Screen.height * 0.85f, Screen.width * 0.25f, Screen.height * 0.1f),"Version 1.03c");
				}
				if(optionsMenu == true){
					// Toolbar returns the selected index, 0 or 1, which matches the two-entry
					// label arrays. Each setting below is written to PlayerPrefs on every frame
					// the options page is shown, not only when it changes.
					shadowsToggle = GUI.Toolbar (new Rect(Screen.width * 0.18f, Screen.height * 0.5f, Screen.width * 0.64f, Screen.height * 0.13f), shadowsToggle, shadowsString);
					if (shadowsToggle == 1){
												PlayerPrefs.SetInt("shadow_enabled",1);
					}else if(shadowsToggle == 0){
												PlayerPrefs.SetInt("shadow_enabled",0);												
					}
					
					grassToggle = GUI.Toolbar (new Rect(Screen.width * 0.18f, Screen.height * 0.35f, Screen.width * 0.64f, Screen.height * 0.13f), grassToggle, grassString);
					if (grassToggle == 1){						
												PlayerPrefs.SetInt("Show_Grass",1);
					}else if (grassToggle == 0){
												PlayerPrefs.SetInt("Show_Grass",0);												
					}
					
					// Besides saving the choice, this block re-applies the quality level on every
					// frame the options page is open.
					textureToggle = GUI.Toolbar (new Rect(Screen.width * 0.18f, Screen.height * 0.2f, Screen.width * 0.64f, Screen.height * 0.13f), textureToggle, textureString);
					if (textureToggle == 1){
												quality_i = 1;
												PlayerPrefs.SetInt("quality_i",1);
												QualitySettings.SetQualityLevel(quality_i,true);
					}else if (textureToggle == 0){
												quality_i = 0;
												PlayerPrefs.SetInt("quality_i",0);
												QualitySettings.SetQualityLevel(quality_i,true);
					}
					
					muteToggle = GUI.Toolbar (new Rect(Screen.width * 0.18f, Screen.height * 0.65f, Screen.width * 0.64f, Screen.height * 0.13f), muteToggle, muteString);
					if (muteToggle == 1){
												PlayerPrefs.SetInt("MuteMode",1);}
					else if(muteToggle == 0){
												PlayerPrefs.SetInt("MuteMode",0);}
					}//closing Options if statement
				
				if(singlemenu == true){
					if (GUI.Button (new Rect(Screen.width * 0.65f, Screen.height * 0.35f, Screen.width * 0.32f, Screen.height * 0.13f), "New Campaign"))
						if(doConfirmWindow == false){
							// With no progress (grade 0 or less), the reset and the scene load
							// happen at once; otherwise the confirm window takes over. These keys
							// and values must be kept identical to the YES branch of
							// DoConfirmWindow.
							if (Level1Grade <= 0){
							PlayerPrefs.SetInt("Level1Grade",0);
							PlayerPrefs.SetInt("Level2Grade",6);
							PlayerPrefs.SetInt("Level3Grade",6);
							PlayerPrefs.SetInt("Level4Grade",6);
							PlayerPrefs.SetInt("Level5Grade",6);
							PlayerPrefs.SetInt("Level6Grade",6);
							PlayerPrefs.SetInt("Level7Grade",6);
							PlayerPrefs.SetInt("Level8Grade",6);
							PlayerPrefs.SetInt("Level9Grade",6);
							PlayerPrefs.SetInt("Level10Grade",6);
							PlayerPrefs.SetInt("Level11Grade",6);
							PlayerPrefs.SetInt("Level12Grade",6);
							PlayerPrefs.SetInt("LevelToLoad",1);
							PlayerPrefs.SetInt("HQP",1);
							PlayerPrefs.SetInt("EQP",1);
							PlayerPrefs.SetInt("BQP",1);
							PlayerPrefs.SetInt("DQP",1);
							PlayerPrefs.SetFloat("Damage_inc_b",0.0f);
							PlayerPrefs.SetFloat("AtkSpd_inc_b",0.0f);
							PlayerPrefs.SetFloat("Slowing_b",0.0f);
							PlayerPrefs.SetInt("Armor_Reduce_b",0);
							PlayerPrefs.SetInt("gift",0);
							Application.LoadLevel("CampaignMap");
							}else if(Level1Grade >= 1){
							doConfirmWindow = true;
							}
						}
					
					if(doConfirmWindow == true)
						GUI.Window (0, windowRect, DoConfirmWindow, "");
					
					// Continue is offered only when a saved campaign exists.
					if (Level1Grade >= 1)
						if(GUI.Button (new Rect(Screen.width * 0.65f, Screen.height * 0.15f, Screen.width * 0.32f, Screen.height * 0.13f), "Continue"))
							if(doConfirmWindow == false)
								Application.LoadLevel("CampaignMap");
					
					if (GUI.Button (new Rect(Screen.width * 0.65f, Screen.height * 0.55f, Screen.width * 0.32f, Screen.height * 0.13f), "Skirmish"))
						if(doConfirmWindow == false){
							// Skirmish always opens on index 1, which keeps the FIGHT button
							// visible on arrival.
							PlayerPrefs.SetInt("sk_LevelToLoad",1);
							Application.LoadLevel("SkirmishMap");
						}

					if (GUI.Button (new Rect(Screen.width * 0.65f, Screen.height * 0.75f, Screen.width * 0.32f, Screen.height * 0.13f), "Achievements"))
						if(doConfirmWindow == false){
							AW.enabled = true;
							this.enabled = false;
				}
				}
	}
		

	/// <summary>
	/// YES performs the same campaign reset as the unconfirmed New Campaign path and loads the map,
	/// and NO only hides the window. The 180 px space separates the two buttons inside the
	/// horizontal group.
	/// </summary>
	void DoConfirmWindow(int windowID) {
			GUILayout.BeginVertical(); 
			GUILayout.Label("\t\tDo You Want To Start New Game"); 
			GUILayout.EndVertical(); 
			GUILayout.BeginHorizontal(); 
			if (GUILayout.Button("YES", GUILayout.Height(64))) {
				PlayerPrefs.SetInt("Level1Grade",0);
				PlayerPrefs.SetInt("Level2Grade",6);
				PlayerPrefs.SetInt("Level3Grade",6);
				PlayerPrefs.SetInt("Level4Grade",6);
				PlayerPrefs.SetInt("Level5Grade",6);
				PlayerPrefs.SetInt("Level6Grade",6);
				PlayerPrefs.SetInt("Level7Grade",6);
				PlayerPrefs.SetInt("Level8Grade",6);
				PlayerPrefs.SetInt("Level9Grade",6);
				PlayerPrefs.SetInt("Level10Grade",6);
				PlayerPrefs.SetInt("Level11Grade",6);
				PlayerPrefs.SetInt("Level12Grade",6);
				PlayerPrefs.SetInt("LevelToLoad",1);
				PlayerPrefs.SetInt("HQP",1);
				PlayerPrefs.SetInt("EQP",1);
				PlayerPrefs.SetInt("BQP",1);
				PlayerPrefs.SetInt("DQP",1);
				PlayerPrefs.SetFloat("Damage_inc_b",0.0f);
				PlayerPrefs.SetFloat("AtkSpd_inc_b",0.0f);
				PlayerPrefs.SetFloat("Slowing_b",0.0f);
				PlayerPrefs.SetInt("Armor_Reduce_b",0);
				PlayerPrefs.SetInt("gift",0);
				Application.LoadLevel("CampaignMap");
			}
			GUILayout.Space(180.0f); 
			if (GUILayout.Button("NO", GUILayout.Height(64))) {				
				doConfirmWindow = false;
			}
			GUILayout.EndHorizontal(); 
	}
	/// <summary>
	/// Waits the given number of seconds, then quits the application.
	/// </summary>
	IEnumerator QuitGame(float waitTime){
		yield return new WaitForSeconds(waitTime);
		Application.Quit();
	}
	
}
