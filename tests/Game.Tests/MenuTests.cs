/*
 * Drives the menu scenes through the Game harness: each test starts a game, clicks controls by
 * caption, presses keys and lets time pass, then checks the scene name, the drawn screen text and
 * values in PlayerPrefs. PlayerPrefs outlives scenes and Restart, so some tests write a value and
 * then load the scene again, since scenes read it when they start. Timing checks wait to just
 * below a threshold and then just past it.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class MenuTests
	{
		[Fact]
		public void SplashAsksForTheInterstitialThenOpensTheMenuAfterThreeSeconds()
		{
			// Output is captured during Start to catch the ad request line, and the writer is put
			// back before any assert so a failed check cannot leave output redirected.
			TextWriter console = Console.Out;
			StringWriter printed = new StringWriter();
			Console.SetOut(printed);
			using (Game game = new Game().Start(false))
			{
				Console.SetOut(console);
				Assert.Equal("Splash", game.Scene);
				Assert.Contains("ad: interstitial requested (shown when loaded)", printed.ToString());
				// 2.9 s keeps the splash and 0.2 s more (3.1 s in all) reaches the menu, so the
				// switch falls between the two.
				game.Wait(2.9f);
				Assert.Equal("Splash", game.Scene);
				game.Wait(0.2f);
				Assert.Equal("MainMenu", game.Scene);
			}
		}

		[Fact]
		public void OptionsAreKeptForTheNextStart()
		{
			using (Game game = new Game().Start())
			{
				game.Click("Options");
				game.Click("Sound OFF");
				game.Click("LQ Textures");
				game.Click("Shadows OFF");
				game.Click("Grass OFF");
				Assert.Equal(0, PlayerPrefs.GetInt("quality_i"));

				// After Restart all four choices must show selected again, read back from what the
				// clicks stored.
				game.Restart();
				game.Click("Options");
				foreach (string off in new[] { "Sound OFF", "LQ Textures", "Shadows OFF", "Grass OFF" })
					Assert.True(game.Driver.Find(off).Selected, off);
				Assert.Equal(0, PlayerPrefs.GetInt("MuteMode"));
				Assert.Equal(0, PlayerPrefs.GetInt("Show_Grass"));
				game.Key(KeyCode.Escape);
				Assert.True(game.Shows("Quit"));
			}
		}

		[Fact]
		public void CreditsAndAchievementsOpenAndEscapeReturns()
		{
			using (Game game = new Game().Start())
			{
				game.Click("Credits");
				Assert.Contains("texture Logo", game.Screen);
				Assert.False(game.Shows("Quit"));
				game.Key(KeyCode.Escape);
				Assert.True(game.Shows("Quit"));

				game.Click("Singleplayer");
				game.Click("Achievements");
				Assert.Contains("texture locked", game.Screen);
				game.Click("#2");
				Assert.Contains("Elementess Slayer", game.Screen);
				game.Key(KeyCode.Escape);
				Assert.True(game.Shows("New Campaign"));
			}
		}

		[Fact]
		public void QuitEndsTheProgramThreeSecondsLater()
		{
			using (Game game = new Game().Start())
			{
				game.Click("Quit");
				// 2.8 s and then 0.3 s more bracket the three-second delay before Driver.Quit
				// turns true.
				game.Wait(2.8f);
				Assert.False(game.Driver.Quit);
				game.Wait(0.3f);
				Assert.True(game.Driver.Quit);
			}
		}

		[Fact]
		public void NewCampaignResetsProgressAndAsksFirstWhenThereIsSome()
		{
			using (Game game = new Game().Start())
			{
				game.Click("Singleplayer");
				Assert.False(game.Shows("Continue"));
				game.Click("New Campaign");
				Assert.Equal("CampaignMap", game.Scene);
				// A fresh campaign stores grade 0 for level 1, 6 for the later levels checked
				// here, and 1 as the level to load.
				Assert.Equal(0, PlayerPrefs.GetInt("Level1Grade"));
				Assert.Equal(6, PlayerPrefs.GetInt("Level12Grade"));
				Assert.Equal(1, PlayerPrefs.GetInt("LevelToLoad"));

				// Grade 4 on level 1 counts as progress, so New Campaign now asks first.
				PlayerPrefs.SetInt("Level1Grade", 4);
				PlayerPrefs.SetInt("Level2Grade", 0);
				game.Key(KeyCode.Escape);
				game.Click("Singleplayer");
				game.Click("New Campaign");
				Assert.Contains("Do You Want To Start New Game", game.Screen);
				// NO only closes the question; grade 4 is still there when Continue opens the map.
				game.Click("NO");
				Assert.DoesNotContain("Do You Want To Start New Game", game.Screen);
				game.Click("Continue");
				Assert.Equal("CampaignMap", game.Scene);
				Assert.Equal(4, PlayerPrefs.GetInt("Level1Grade"));

				game.Key(KeyCode.Escape);
				game.Click("Singleplayer");
				game.Click("New Campaign");
				// YES resets the grades to those of a fresh campaign.
				game.Click("YES");
				Assert.Equal("CampaignMap", game.Scene);
				Assert.Equal(0, PlayerPrefs.GetInt("Level1Grade"));
				Assert.Equal(6, PlayerPrefs.GetInt("Level2Grade"));
			}
		}

		[Fact]
		public void EscapeFromTheQuestionLeavesTheMenuWorking()
		{
			using (Game game = new Game().Start())
			{
				PlayerPrefs.SetInt("Level1Grade", 3);
				game.Key(KeyCode.Escape);
				game.Click("Options");
				game.Key(KeyCode.Escape);
				// The grade is read when the menu starts, so load it again.
				Application.LoadLevel("MainMenu");
				game.Wait(0.1f);
				game.Click("Singleplayer");
				game.Click("New Campaign");
				Assert.Contains("Do You Want To Start New Game", game.Screen);
				// Escape closes the question, and the next two clicks show that the menu buttons
				// still answer.
				game.Key(KeyCode.Escape);
				game.Click("Singleplayer");
				game.Click("Skirmish");
				Assert.Equal("SkirmishMap", game.Scene);
			}
		}

		[Fact]
		public void CampaignMapStepsLevelsShowsGradesAndSendsGifts()
		{
			using (Game game = new Game().Start())
			{
				game.Click("Singleplayer");
				game.Click("New Campaign");
				Assert.Contains("Green Valley", game.Screen);
				Assert.Contains("texture grade0", game.Screen);
				Assert.True(game.Shows("Begin Quest"));
				// At level 1, "<--" stays at 1.
				game.Click("<--");
				Assert.Equal(1, PlayerPrefs.GetInt("LevelToLoad"));
				game.Click("-->");
				Assert.Equal(2, PlayerPrefs.GetInt("LevelToLoad"));
				Assert.Contains("Old Mill", game.Screen);
				Assert.Contains("texture locked", game.Screen);
				Assert.False(game.Shows("Begin Quest"));
				// Twelve steps from level 2 would reach 14 but stop at 12.
				for (int i = 0; i < 12; i++)
					game.Click("-->");
				Assert.Equal(12, PlayerPrefs.GetInt("LevelToLoad"));

				// A gift waiting blocks the quest until it is sent.
				PlayerPrefs.SetInt("gift", 1);
				PlayerPrefs.SetInt("LevelToLoad", 1);
				Application.LoadLevel("CampaignMap");
				game.Wait(0.1f);
				// With a gift waiting, Begin Quest leaves the scene on the map.
				game.Click("Begin Quest");
				Assert.Equal("CampaignMap", game.Scene);
				game.Click("Popularity");
				// The second gift shows its text, stores 0.01 as the attack speed bonus and 2 in
				// EQP, clears the waiting gift and hides its send button.
				game.Click("#2");
				Assert.Contains("Attack Speed + 1%", game.Screen);
				Assert.False(game.Shows("Send a gift"));
				Assert.Equal(0.01f, PlayerPrefs.GetFloat("AtkSpd_inc_b"), 3);
				Assert.Equal(2, PlayerPrefs.GetInt("EQP"));
				Assert.Equal(0, PlayerPrefs.GetInt("gift"));
				game.Key(KeyCode.Escape);
				Assert.True(game.Shows("Popularity"));
			}
		}

		[Fact]
		public void BeginQuestShowsATipAndLoadsTheChosenMap()
		{
			using (Game game = new Game().Start())
			{
				game.Click("Singleplayer");
				game.Click("New Campaign");
				game.Click("-->");
				// Grade 0, as level 1 has, makes level 2 playable; the map is loaded again so it
				// reads the grade.
				PlayerPrefs.SetInt("Level2Grade", 0);
				Application.LoadLevel("CampaignMap");
				game.Wait(0.1f);
				// The loading screen shows for the one frame in which it asks for the map.
				GUI.Click(game.Driver.Find("Begin Quest"));
				Engine.Frame();
				Engine.Frame();
				Assert.Contains("texture Loading_BG", game.Screen);
				Assert.Contains("label Tip: ", game.Screen);
				Assert.Equal("ca_map2", game.Scene);
			}
		}

		[Fact]
		public void SkirmishPickerStepsItsLevelsAndFightLoadsTheMap()
		{
			using (Game game = new Game().Start())
			{
				game.Click("Singleplayer");
				game.Click("Skirmish");
				Assert.Contains("Crossroads", game.Screen);
				// Starting from the first level, four steps stop at 4, the last, and one step back
				// gives 3, so FIGHT loads sk_map3.
				game.Click("-->");
				game.Click("-->");
				game.Click("-->");
				game.Click("-->");
				Assert.Contains("Last Stand", game.Screen);
				Assert.Equal(4, PlayerPrefs.GetInt("sk_LevelToLoad"));
				game.Click("<--");
				game.Click("FIGHT!!!");
				Assert.Equal("sk_map3", game.Scene);
			}
		}
	}
}
