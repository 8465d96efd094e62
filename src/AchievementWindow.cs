/*
 * Loads sixteen saved progress counters from PlayerPrefs. Each counter becomes a text card and an
 * unlocked-image index, shown as a full-screen grid of clickable slots under a text box. Begin
 * must run first: it finds the sibling TD_MainMenu, sizes the window to the screen, allocates the
 * counter and text arrays, then calls ReadAchievements to fill them. After that, OnGUI redraws the
 * window on each GUI event. A click on a slot stores its number in selectedSlot, which picks the
 * text in the box. Releasing Escape re-enables the menu component and disables this one, which
 * stops its Update and OnGUI calls.
 */
using UnityEngine; 

public class AchievementWindow : MonoBehaviour
{
	/// <summary>
	/// Assigned to GUI.skin before every window draw, so the box and buttons take its styles.
	/// </summary>
	public GUISkin VGS;
	
	private TD_MainMenu TDmm;
	
	/// <summary>
	/// Captured once in Begin from the screen size at that moment, while the slot rects inside the
	/// window read Screen.width and Screen.height on every draw.
	/// </summary>
	private Rect MainWindowRect;
	private Rect SecondWindowRect;
	/// <summary>
	/// Starts at 0, a slot no button sets; ReadAchievements fills entries 1 to 16.
	/// </summary>
	private int selectedSlot;
	
	/// <summary>
	/// For each slot, the index into AchievementImages drawn for it. ReadAchievements sets entry n
	/// to n once slot n reaches its target, and other entries keep the value they already held. It
	/// needs at least 17 entries, because slots 1 to 16 index it directly.
	/// </summary>
	public int[] AchievementIndex;
	
	
	/// <summary>
	/// Static, so it is shared by every instance, and Begin replaces the array each time it runs.
	/// Entries 1 to 12 are kill counts, 13 to 16 are gold and tower counts, and entry 0 is not
	/// written.
	/// </summary>
	public static int[] KilledCreeps;
	/// <summary>
	/// Must have an entry for every value AchievementIndex can hold, including 1 to 16 as written
	/// by ReadAchievements.
	/// </summary>
	public Texture2D[] AchievementImages;
	/// <summary>
	/// Replaced with a fresh 17-entry array in Begin, so values set beforehand are discarded.
	/// </summary>
	public string[] AchievementDescription;
    // Use this for initialization
	public void Begin()
	{

		
		// Begin has to run before the first draw, because MainWindow indexes
		// AchievementDescription, which only exists once this method allocates it. The TD_MainMenu
		// on the same game object is what Update hands control back to.
		TDmm = GetComponent<TD_MainMenu>();
		MainWindowRect = new Rect(0f, 0f, Screen.width, Screen.height);
		
		// 17 entries so slots can be addressed 1 to 16 directly without an offset.
		KilledCreeps = new int[17];
		
		AchievementDescription = new string[17];
		
		// Called only after both arrays exist, since it writes into them.
		ReadAchievements();
		
	}
	
	
	/// <summary>
	/// GetKeyUp is true only on the frame the key is released, so one press switches once. Enabling
	/// TDmm and disabling this component hands input and drawing back to the menu.
	/// </summary>
	private void Update()
	{
		if (Input.GetKeyUp (KeyCode.Escape)) 
		{
			TDmm.enabled = true;
			this.enabled = false;
		}
	}

	private void OnGUI()
	{
		// Set inside OnGUI because the skin applies to the GUI calls of the current pass.
		GUI.skin = VGS;

		// Window 0 covers MainWindowRect with an empty title, and its contents are drawn by
		// MainWindow.
		GUI.Window(0, MainWindowRect, MainWindow, string.Empty);

	}

	/// <summary>
	/// Draws the text box, then sixteen slots in two rows, each 9% of screen width by 15% of
	/// height. Slots 1 to 9 sit at 40% height with x from 5% to 85% in 10% steps, leaving a 1% gap.
	/// For a 1920 by 1080 screen, slot 3 spans x 480 to 652.8 and y 432 to 594.
	/// </summary>
	private void MainWindow(int windowID)
	{
		
		// Shows the text of the slot last clicked; selectedSlot ranges from 0 to 16.
		GUI.Box(new Rect(Screen.width * 0.05f, Screen.height * 0.05f, Screen.width * 0.9f, Screen.height * 0.3f ), AchievementDescription[selectedSlot] );

		// Each slot is an empty-label button followed by a texture on the same rect. The image
		// paints over the button, while the button still reports the click that sets selectedSlot.
		if(GUI.Button(new Rect(Screen.width * 0.05f, Screen.height * 0.4f, Screen.width * 0.09f, Screen.height * 0.15f ), string.Empty ) )
		{
			selectedSlot = 1;
		}
		// The image comes through AchievementIndex[1], so it changes once ReadAchievements unlocks
		// slot 1.
		GUI.DrawTexture(new Rect(Screen.width * 0.05f, Screen.height * 0.4f, Screen.width * 0.09f, Screen.height * 0.15f ), AchievementImages[AchievementIndex[1]] );
		
		if( GUI.Button(new Rect(Screen.width * 0.15f, Screen.height * 0.4f, Screen.width * 0.09f, Screen.height * 0.15f ), string.Empty ) )
		{
			selectedSlot = 2;
		}
		GUI.DrawTexture(new Rect(Screen.width * 0.15f, Screen.height * 0.4f, Screen.width * 0.09f, Screen.height * 0.15f ), AchievementImages[AchievementIndex[2]] );
			
		
		if( GUI.Button(new Rect(Screen.width * 0.25f, Screen.height * 0.4f, Screen.width * 0.09f, Screen.height * 0.15f ), string.Empty ) )
		{
			selectedSlot = 3;
		}
		GUI.DrawTexture(new Rect(Screen.width * 0.25f, Screen.height * 0.4f, Screen.width * 0.09f, Screen.height * 0.15f ), AchievementImages[AchievementIndex[3]] );
			

		if( GUI.Button(new Rect(Screen.width * 0.35f, Screen.height * 0.4f, Screen.width * 0.09f, Screen.height * 0.15f ), string.Empty) )
		{
			selectedSlot = 4;
		}
		GUI.DrawTexture(new Rect(Screen.width * 0.35f, Screen.height * 0.4f, Screen.width * 0.09f, Screen.height * 0.15f ), AchievementImages[AchievementIndex[4]] );
		

		if( GUI.Button(new Rect(Screen.width * 0.45f, Screen.height * 0.4f, Screen.width * 0.09f, Screen.height * 0.15f ), string.Empty ) )
		{
			selectedSlot = 5;
		}
		GUI.DrawTexture(new Rect(Screen.width * 0.45f, Screen.height * 0.4f, Screen.width * 0.09f, Screen.height * 0.15f ), AchievementImages[AchievementIndex[5]] );

		
		if( GUI.Button(new Rect(Screen.width * 0.55f, Screen.height * 0.4f, Screen.width * 0.09f, Screen.height * 0.15f ), string.Empty ) )
		{
			selectedSlot = 6;
		}
		GUI.DrawTexture(new Rect(Screen.width * 0.55f, Screen.height * 0.4f, Screen.width * 0.09f, Screen.height * 0.15f ), AchievementImages[AchievementIndex[6]] );
		
		
		if( GUI.Button(new Rect(Screen.width * 0.65f, Screen.height * 0.4f, Screen.width * 0.09f, Screen.height * 0.15f ), string.Empty ) )
		{
			selectedSlot = 7;
		}
		GUI.DrawTexture(new Rect(Screen.width * 0.65f, Screen.height * 0.4f, Screen.width * 0.09f, Screen.height * 0.15f ), AchievementImages[AchievementIndex[7]] );

		
		if( GUI.Button(new Rect(Screen.width * 0.75f, Screen.height * 0.4f, Screen.width * 0.09f, Screen.height * 0.15f ), string.Empty ) )
		{
			selectedSlot = 8;
		}
		GUI.DrawTexture(new Rect(Screen.width * 0.75f, Screen.height * 0.4f, Screen.width * 0.09f, Screen.height * 0.15f ), AchievementImages[AchievementIndex[8]] );

		
		if( GUI.Button(new Rect(Screen.width * 0.85f, Screen.height * 0.4f, Screen.width * 0.09f, Screen.height * 0.15f ), string.Empty ) )
		{
			selectedSlot = 9;
		}
		GUI.DrawTexture(new Rect(Screen.width * 0.85f, Screen.height * 0.4f, Screen.width * 0.09f, Screen.height * 0.15f ), AchievementImages[AchievementIndex[9]] );
		
		
		// The second row starts at 57% height: 17% below the first row's top, leaving a 2% gap
		// under the 15%-tall slots.
		if( GUI.Button(new Rect(Screen.width * 0.05f, Screen.height * 0.57f, Screen.width * 0.09f, Screen.height * 0.15f ), string.Empty ) )
		{
			selectedSlot = 10;
		}
		GUI.DrawTexture(new Rect(Screen.width * 0.05f, Screen.height * 0.57f, Screen.width * 0.09f, Screen.height * 0.15f ), AchievementImages[AchievementIndex[10]] );

		
		if( GUI.Button(new Rect(Screen.width * 0.15f, Screen.height * 0.57f, Screen.width * 0.09f, Screen.height * 0.15f ), string.Empty ) )
		{
			selectedSlot = 11;
		}
		GUI.DrawTexture(new Rect(Screen.width * 0.15f, Screen.height * 0.57f, Screen.width * 0.09f, Screen.height * 0.15f ), AchievementImages[AchievementIndex[11]] );

		
		if( GUI.Button(new Rect(Screen.width * 0.25f, Screen.height * 0.57f, Screen.width * 0.09f, Screen.height * 0.15f ), string.Empty ) )
		{
			selectedSlot = 12;
		}
		GUI.DrawTexture(new Rect(Screen.width * 0.25f, Screen.height * 0.57f, Screen.width * 0.09f, Screen.height * 0.15f ), AchievementImages[AchievementIndex[12]] );

		
		if( GUI.Button(new Rect(Screen.width * 0.35f, Screen.height * 0.57f, Screen.width * 0.09f, Screen.height * 0.15f ), string.Empty) )
		{
			selectedSlot = 13;
		}
		GUI.DrawTexture(new Rect(Screen.width * 0.35f, Screen.height * 0.57f, Screen.width * 0.09f, Screen.height * 0.15f ), AchievementImages[AchievementIndex[13]] );

		
		if( GUI.Button(new Rect(Screen.width * 0.45f, Screen.height * 0.57f, Screen.width * 0.09f, Screen.height * 0.15f ), string.Empty ) )
		{
			selectedSlot = 14;
		}
		GUI.DrawTexture(new Rect(Screen.width * 0.45f, Screen.height * 0.57f, Screen.width * 0.09f, Screen.height * 0.15f ), AchievementImages[AchievementIndex[14]] );

		
		if( GUI.Button(new Rect(Screen.width * 0.55f, Screen.height * 0.57f, Screen.width * 0.09f, Screen.height * 0.15f ), string.Empty ) )
		{
			selectedSlot = 15;
		}
		GUI.DrawTexture(new Rect(Screen.width * 0.55f, Screen.height * 0.57f, Screen.width * 0.09f, Screen.height * 0.15f ), AchievementImages[AchievementIndex[15]] );
		
		
		// Slot 16 is the last one, so the second row ends at x 65%.
		if( GUI.Button(new Rect(Screen.width * 0.65f, Screen.height * 0.57f, Screen.width * 0.09f, Screen.height * 0.15f ), string.Empty ) )
		{
			selectedSlot = 16;
		}
		GUI.DrawTexture(new Rect(Screen.width * 0.65f, Screen.height * 0.57f, Screen.width * 0.09f, Screen.height * 0.15f ), AchievementImages[AchievementIndex[16]] );

		
		
	}
	
	
	/// <summary>
	/// Reads all sixteen counters, writes the default text for each slot, then rewrites the text
	/// and sets AchievementIndex for every counter that meets its target. PlayerPrefs.GetInt
	/// returns 0 for a key never saved, so with nothing stored every count shows 0 and no slot
	/// unlocks.
	/// </summary>
	private void ReadAchievements()
	{



		KilledCreeps[1]  = PlayerPrefs.GetInt("KilledGoblins");
		KilledCreeps[2]  = PlayerPrefs.GetInt("KilledElementesses");
		KilledCreeps[3]  = PlayerPrefs.GetInt("KilledHellhounds");
		KilledCreeps[4]  = PlayerPrefs.GetInt("KilledSkeletons");
		KilledCreeps[5]  = PlayerPrefs.GetInt("KilledHarpies");
		KilledCreeps[6]  = PlayerPrefs.GetInt("KilledGolems");
		KilledCreeps[7]  = PlayerPrefs.GetInt("KilledCentaurs");
		KilledCreeps[8]  = PlayerPrefs.GetInt("KilledSalamanders");
		KilledCreeps[9]  = PlayerPrefs.GetInt("KilledGenies");
		KilledCreeps[10] = PlayerPrefs.GetInt("KilledShamans");
		KilledCreeps[11] = PlayerPrefs.GetInt("KilledRhinos");
		KilledCreeps[12] = PlayerPrefs.GetInt("KilledVelociraptors");
		
		// Entries 13 to 16 hold gold and tower counts rather than kills, though they share the
		// array.
		KilledCreeps[13] = PlayerPrefs.GetInt("GoldEarned");		
		KilledCreeps[14] = PlayerPrefs.GetInt("TowersBuilt");
		KilledCreeps[15] = PlayerPrefs.GetInt("TowersSold");
		KilledCreeps[16] = PlayerPrefs.GetInt("TowersUpgraded");
		

		// Each text is a title, a target and the current count, separated by blank lines made of
		// "\n \n". With 1200 goblins saved, slot 1 reads "Goblin Slayer", "Kill 2500 Goblins",
		// "You Killed: 1200".
		AchievementDescription[1]  = "Goblin Slayer \n \nKill 2500 Goblins " +"\n \n"+ "You Killed: " + KilledCreeps[1];
		AchievementDescription[2]  = "Elementess Slayer \n \nKill 2500 Elementesses " + "\n \n"+ "You Killed: " + KilledCreeps[2];
		AchievementDescription[3]  = "Hellhound Slayer \n \nKill 2500 Hellhounds " + "\n \n"+ "You Killed: " + KilledCreeps[3];
		AchievementDescription[4]  = "Skeletons Slayer \n \nKill 2500 Skeletons " + "\n \n"+ "You Killed: " + KilledCreeps[4];
		AchievementDescription[5]  = "Harpies Slayer \n \nKill 2500 Harpies " + "\n \n"+ "You Killed: " + KilledCreeps[5];
		AchievementDescription[6]  = "Golems Slayer \n \nKill 2500 Golems " + "\n \n"+ "You Killed: " + KilledCreeps[6];
		AchievementDescription[7]  = "Centaurs Slayer \n \nKill 2500 Centaurs " + "\n \n"+ "You Killed: " + KilledCreeps[7];
		AchievementDescription[8]  = "Salamanders Slayer \n \nKill 2500 Salamanders " + "\n \n"+ "You Killed: " + KilledCreeps[8];
		AchievementDescription[9]  = "Genies Slayer \n \nKill 2500 Genies " + "\n \n"+ "You Killed: " + KilledCreeps[9];
		AchievementDescription[10] = "Shamans Slayer \n \nKill 2500 Shamans " + "\n \n"+  "You Killed: " + KilledCreeps[10];
		AchievementDescription[11] = "Rhinos Slayer \n \nKill 2500 Rhinos " + "\n \n"+ "You Killed: " + KilledCreeps[11];		
		AchievementDescription[12] = "Velociraptors Slayer \n \nKill 2500 Velociraptors " + "\n \n"+ "You Killed: " + KilledCreeps[12];
		
		AchievementDescription[13] = "Marauder \n \nGet 100.000 Gold from Kills " + "\n \n"+ "You Got: " + KilledCreeps[13];
		AchievementDescription[14] = "Builder \n \nBuild 500 Towers " + "\n \n"+ "You Built: " + KilledCreeps[14];
		AchievementDescription[15] = "Destroyer \n \nSell 500 Towers " + "\n \n"+ "You Sold: " + KilledCreeps[15];
		AchievementDescription[16] = "Modder \n \nUpgrade 2500 Towers " + "\n \n"+ "You Upgraded: " + KilledCreeps[16];

					
		// Each check uses >=, so reaching the exact target unlocks: 2500 goblins unlocks slot 1,
		// 2499 does not. Targets are 2500 for every kill counter, 100000 for gold, 500 for built
		// and sold towers and 2500 for upgrades.
		if( KilledCreeps[1] >= 2500)
		{
			AchievementDescription[1]  = "Goblin Slayer \n \nKill 2500 Goblins " +"\n \n"+ KilledCreeps[1];	
			// Setting entry n to n makes slot n draw AchievementImages[n], and every unlocked
			// branch below follows the same pattern.
			AchievementIndex[1] = 1;
			
		}
		
		
		if(KilledCreeps[2] >= 2500)
		{
			AchievementDescription[2]  = "Elementess Slayer \n \nKill 2500 Elementesses " + "\n \n"+ "You Killed: " + KilledCreeps[2];		
			AchievementIndex[2] = 2;
		}

		
		if(KilledCreeps[3] >= 2500)
		{
			AchievementDescription[3]  = "Hellhound Slayer \n \nKill 2500 Hellhounds " + "\n \n"+ "You Killed: " + KilledCreeps[3];						
			AchievementIndex[3] = 3;
			
		}

		
		if(KilledCreeps[4] >= 2500)
		{
			AchievementDescription[4]  = "Skeletons Slayer \n \nKill 2500 Skeletons " + "\n \n"+ "You Killed: " + KilledCreeps[4];						
			AchievementIndex[4] = 4;
			
		}

		
		if(KilledCreeps[5] >= 2500)
		{
			AchievementDescription[5]  = "Harpies Slayer \n \nKill 2500 Harpies " + "\n \n"+ "You Killed: " + KilledCreeps[5];											
			AchievementIndex[5] = 5;
			
		}

			
		if(KilledCreeps[6] >= 2500)
		{
			AchievementDescription[6]  = "Golems Slayer \n \nKill 2500 Golems " + "\n \n"+ "You Killed: " + KilledCreeps[6];											
			AchievementIndex[6] = 6;
			
		}

		
		if(KilledCreeps[7] >= 2500)
		{
			AchievementDescription[7]  = "Centaurs Slayer \n \nKill 2500 Centaurs " + "\n \n"+ "You Killed: " + KilledCreeps[7];											
			AchievementIndex[7] = 7;
			
		}

		
		if(KilledCreeps[8] >= 2500)
		{
			AchievementDescription[8]  = "Salamanders Slayer \n \nKill 2500 Salamanders " + "\n \n"+ "You Killed: " + KilledCreeps[8];	  										
			AchievementIndex[8] = 8;
			
		}

		
		if(KilledCreeps[9] >= 2500)
		{
			AchievementDescription[9]  = "Genies Slayer \n \nKill 2500 Genies " + "\n \n"+ "You Killed: " + KilledCreeps[9];											
			AchievementIndex[9] = 9;
			
		}

		
		if(KilledCreeps[10] >= 2500)
		{
			AchievementDescription[10] = "Shamans Slayer \n \nKill 2500 Shamans " + "\n \n"+  "You Killed: " + KilledCreeps[10];											
			AchievementIndex[10] = 10;
			
		}

		
		if(KilledCreeps[11] >= 2500)
		{
			AchievementDescription[11] = "Rhinos Slayer \n \nKill 2500 Rhinos " + "\n \n"+ "You Killed: " + KilledCreeps[11];											
			AchievementIndex[11] = 11;
		}
			
			
		if(KilledCreeps[12] >= 2500)
		{
			AchievementDescription[12] = "Velociraptors Slayer \n \nKill 2500 Velociraptors " + "\n \n"+ "You Killed: " + KilledCreeps[12];											
			AchievementIndex[12] = 12;
			
		}
		
		
		
		// The gold target is compared as 100000, while the text writes it as "100.000" with a
		// period as thousands separator.
		if(KilledCreeps[13] >= 100000)
		{
			AchievementDescription[13] = "Marauder \n \nGet 100.000 Gold from Kills " + "\n \n"+ "You Got: " + KilledCreeps[13];																		
			AchievementIndex[13] = 13;
			
		}

		
		if(KilledCreeps[14] >= 500)
		{
			AchievementDescription[14] = "Builder \n \nBuild 500 Towers " + "\n \n"+ "You Built: " + KilledCreeps[14];																		
			AchievementIndex[14] = 14;
			
		}

		
		if(KilledCreeps[15] >= 500)
		{
			AchievementDescription[15] = "Destroyer \n \nSell 500 Towers " + "\n \n"+ "You Sold: " + KilledCreeps[15];																		
			AchievementIndex[15] = 15;
			
		}

		
		// Upgrades use 2500, unlike the 500 target of the other two tower counters.
		if(KilledCreeps[16] >= 2500)
		{
			AchievementDescription[16] = "Modder \n \nUpgrade 2500 Towers " + "\n \n"+ "You Upgraded: " + KilledCreeps[16];																		
			AchievementIndex[16] = 16;
			
		}

		
		
	}


}
