using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class LevelTests
	{
		static ca_GameCore Core { get { return Camera.main.GetComponent<ca_GameCore>(); } }

		[Fact]
		public void Map1TutorialLeadsToTheFirstWave()
		{
			using (Game game = new Game().Start().Campaign(1))
			{
				Assert.Equal("ca_map1", game.Scene);
				Assert.Contains("Touch the Special Square", game.Screen);
				game.Tutorial();
				Assert.Contains("Name: Goblin", game.Screen);
				Assert.Contains("Health: 40", game.Screen);
				Assert.Contains("Gold Reward: 1", game.Screen);
				game.Click("OK");
				game.Click("Start");
				game.Wait(1.5f);
				Assert.Contains("Wave: 1/5", game.Screen);
				Assert.NotEmpty(game.Objects("ca_Creep1(Clone)"));
			}
		}

		[Fact]
		public void OtherMapsShowOneAdvisorWindowThenTheWaveInfo()
		{
			using (Game game = new Game().Start().Campaign(2))
			{
				Assert.Contains("Elves are concerned", game.Screen);
				game.Click("OK");
				Assert.Contains("Wave Informer", game.Screen);
				Assert.Contains("Name: Goblin", game.Screen);
			}
		}

		[Fact]
		public void EachCreepAtThePathsEndCostsALifeAndNoLivesLeftEndsTheGame()
		{
			// At Speed 2 a frame runs two steps. Set on an even or an odd frame, the first creep reaches
			// the end in a frame's first step or its second; it costs one life either way.
			foreach (float delay in new[] { 1, 1.02f })
				using (Game game = new Game().Start().Level(2))
				{
					game.Click("Start");
					game.Wait(delay);
					game.Click("Speed: 1");
					Assert.True(game.WaitFor(() => ca_GameCore.Lives < 10, 60, 0.02f));
					Assert.Equal(9, ca_GameCore.Lives);
					Assert.Equal(ca_GameCore.spawned_creeps - 1, game.Objects("ca_Creep1(Clone)").Length);
					Assert.True(game.WaitFor(() => game.Scene == "MainMenu", 30));
					Assert.Equal(0, ca_GameCore.Lives);
				}
		}

		[Fact]
		public void TowersKillMostOfAWaveAndTheNextWaveInfoFollows()
		{
			using (Game game = new Game().Start().Level(1))
			{
				game.Tap("spot4");
				game.Click("BUILD");
				game.Click("Start");
				Assert.True(game.WaitFor(() => ca_GameCore.enemycounter <= 0, 120));
				int escaped = 10 - ca_GameCore.Lives;
				Assert.Equal(30, ca_GameCore.killed_creeps + escaped);
				Assert.True(ca_GameCore.killed_creeps > 20);
				Assert.Equal(100 - 80 + ca_GameCore.killed_creeps + 10, ca_GameCore.gold);
				Assert.Equal(ca_GameCore.killed_creeps, ca_GameCore.goldEarned);
				Assert.Equal(ca_GameCore.killed_creeps, PlayerPrefs.GetInt("KilledGoblins"));
				Assert.Equal(ca_GameCore.killed_creeps, AchievementWindow.KilledCreeps[1]);
				Assert.Contains("texture WC", game.Screen);
				game.Wait(4.5f);
				Assert.Contains("Name: Elementess", game.Screen);

				// A wave whose creeps are all gone before its spawning stops: the banner still hides.
				game.Click("OK");
				game.Click("Start");
				Assert.True(game.WaitFor(() => ca_GameCore.spawned_creeps == 60, 40, 0.02f));
				foreach (GameObject creep in game.Objects("ca_Creep2(Clone)"))
					Object.Destroy(creep);
				game.Wait(1);
				Assert.True(ca_GameCore.enemycounter <= 0 && !ca_Spawner.isActive);
				game.Wait(4);
				Assert.Contains("Name: Hellhound", game.Screen);
			}
		}

		[Fact]
		public void EveryFifthWaveIsOneBoss()
		{
			using (Game game = new Game().Start().Campaign(2))
			{
				game.Click("OK");
				Core.Wave = 4;
				Core.ind = 5;
				game.Wait(0.1f);
				Assert.Contains("Name: Goblin (Boss)", game.Screen);
				game.Click("OK");
				game.Click("Start");
				game.Wait(3);
				Assert.Single(game.Objects("ca_Creep5(Clone)"));
				Assert.True(game.WaitFor(() => ca_GameCore.enemycounter <= 0, 120));
				Assert.Equal(1, ca_GameCore.spawned_creeps);
				Assert.Equal(9, ca_GameCore.Lives);
			}
		}

		[Fact]
		public void TheHudChangesSpeedZoomsPansPausesAndHidesTheBanner()
		{
			using (Game game = new Game().Start().Level(2))
			{
				Assert.Contains("Gold: 100\t\t\tLives: 10\t\t\tWave: 0/10", game.Screen);
				game.Click("Speed: 1");
				Assert.Equal(2, Time.timeScale);
				game.Click("Speed: 2");
				Assert.Equal(0, Time.timeScale);
				Assert.True(ca_GameCore.buildmenu);
				game.Click("Speed: 0");
				Assert.Equal(1, Time.timeScale);

				Transform cam = Camera.main.transform;
				for (int i = 0; i < 6; i++)
					game.Click("Zoom in");
				Assert.Equal(6, cam.position.y);
				for (int i = 0; i < 8; i++)
					game.Click("Zoom Out");
				Assert.Equal(12, cam.position.y);

				float x = cam.position.x;
				game.Key(KeyCode.RightArrow, 1);
				Assert.Equal(x + 6, cam.position.x, 0);
				game.Key(KeyCode.RightArrow, 5);
				Assert.InRange(cam.position.x, 8, 8.2f);
				float z = cam.position.z;
				game.Driver.Drag(0, -100);
				Assert.Equal(z + 8, cam.position.z, 1);
				game.Click("Speed: 1");
				game.Driver.Drag(0, -100);
				Assert.Equal(z + 16, cam.position.z, 1);
				game.Click("Speed: 2");
				game.Click("Speed: 0");

				game.Key(KeyCode.Escape);
				Assert.Equal(0, Time.timeScale);
				game.Click("Return");
				Assert.Equal(1, Time.timeScale);

				game.Click("cross");
				Assert.False(game.Shows("cross"));
				game.Wait(90);
				Assert.True(game.Shows("cross"));

				ca_GameCore.gold = 5;
				game.Key(KeyCode.Escape);
				game.Click("Restart");
				Assert.Equal("ca_map2", game.Scene);
				Assert.Equal(100, ca_GameCore.gold);
				Assert.Equal(1, Time.timeScale);

				game.Click("OK");
				game.Click("OK");
				game.Key(KeyCode.Escape);
				game.Click("Exit to Menu");
				Assert.Equal("MainMenu", game.Scene);
				Assert.Equal(1, Time.timeScale);
				game.Click("Quit");
				game.Wait(3.1f);
				Assert.True(game.Driver.Quit);
			}
		}

		[Fact]
		public void BuildingSpendsThePriceOnlyWithEnoughGoldAndCloseGivesTheSpotBack()
		{
			using (Game game = new Game().Start().Level(2))
			{
				game.Tap("spot3");
				Assert.Contains("Arrow Tower I", game.Screen);
				Assert.Contains("Cost: 40", game.Screen);
				game.Click("CLOSE");
				Assert.Single(game.Objects("ca_h_tf(Clone)"));
				Assert.Empty(game.Objects("spot3"));

				game.Tap("ca_h_tf(Clone)");
				game.Click("BUILD");
				Assert.Equal(60, ca_GameCore.gold);
				Assert.Equal(1, ca_GameCore.towersBuilt);
				Assert.Equal(1, PlayerPrefs.GetInt("TowersBuilt"));
				Assert.Single(game.Objects("ca_h_arrow_tower_lv1(Clone)"));

				ca_GameCore.gold = 30;
				game.Tap("spot1");
				game.Click("BUILD");
				Assert.Equal(30, ca_GameCore.gold);
				Assert.Single(game.Objects("ca_h_arrow_tower_lv1(Clone)"));
				Assert.Contains("Cost: 40", game.Screen);
			}
		}

		[Fact]
		public void ASelectedArrowTowerUpgradesSellsAndAtLevelFourLearnsASkill()
		{
			using (Game game = new Game().Start().Level(2))
			{
				game.Tap("spot1");
				game.Click("BUILD");
				ca_GameCore.gold = 1000;
				game.Tap("ca_h_arrow_tower_lv1(Clone)");
				Assert.Contains("Arrow Tower I", game.Screen);
				game.Click("UPGRADE");
				Assert.Equal(940, ca_GameCore.gold);
				Assert.Single(game.Objects("ca_h_arrow_tower_lv2(Clone)"));
				Assert.Equal(1, PlayerPrefs.GetInt("TowersUpgraded"));
				game.Click("UPGRADE");
				game.Click("UPGRADE");
				ca_h_arrow_tower_lv4 top = game.Find<ca_h_arrow_tower_lv4>();
				Assert.NotNull(top);
				Assert.Equal(1000 - 60 - 90 - 140, ca_GameCore.gold);
				Assert.Contains("Arrow Tower IV\n", game.Screen);
				Assert.Contains("Experience: 0/10", game.Screen);
				game.Click("CLOSE");
				Assert.False(ca_GameCore.buildmenu);

				game.Click("Start");
				Assert.True(game.WaitFor(() => top.exp >= 10, 60));
				game.Tap("ca_h_arrow_tower_lv4(Clone)");
				game.Click("Learn");
				Assert.Contains("CANCEL", game.Screen);
				game.ClickBlank(2);
				Assert.Contains("Spectral Arrows", game.Screen);
				game.Click("Learn");
				Assert.Equal(2, top.skill);
				game.Click("CLOSE");
				Assert.True(game.WaitFor(() => game.Objects("ca_h_arrow_p(Clone)").Length > 0, 10));
				Assert.Equal(2, game.Objects("ca_h_arrow_p(Clone)")[0].GetComponent<ca_h_arrow_p>().skill);

				game.Tap("ca_h_arrow_tower_lv4(Clone)");
				int gold = ca_GameCore.gold;
				game.Click("SELL");
				Assert.Equal(gold + top.sellprice, ca_GameCore.gold);
				Assert.Empty(game.Objects("ca_h_arrow_tower_lv4"));
				Assert.Single(game.Objects("ca_h_tf(Clone)"));
				Assert.Equal(1, ca_GameCore.towersSold);
			}
		}
	
		[Fact]
		public void AClearedLevelIsGradedOpensTheNextWithAGiftAndShowsTheResults()
		{
			using (Game game = new Game().Start().Level(1))
			{
				ca_GameCore.gold = 2000;
				foreach (string spot in new[] { "spot2", "spot3", "spot4", "spot5", "spot6", "spot7", "spot8" })
				{
					game.Tap(spot);
					game.Click("BUILD");
				}
				for (int wave = 1; wave <= 5; wave++)
					game.PlayWave();
				Assert.Equal("ca_results", game.Scene);
				int grade = PlayerPrefs.GetInt("Level1Grade");
				Assert.InRange(grade, 1, 5);
				Assert.Equal(0, PlayerPrefs.GetInt("Level2Grade"));
				Assert.Equal(1, PlayerPrefs.GetInt("gift"));
				Assert.Equal(2, PlayerPrefs.GetInt("LevelToLoad"));
				Assert.Contains("Towers Built: 8", game.Screen);
				Assert.Contains("texture grade" + grade, game.Screen);
				game.Click("Okay");
				Assert.Equal("CampaignMap", game.Scene);
				Assert.Contains("Old Mill", game.Screen);
			}
		}

		[Fact]
		public void APlayerWinsMap2ByBuildingAndUpgradingArrowTowersAtSpeedTwo()
		{
			using (Game game = new Game().Start().Level(2))
			{
				int spot = 1;
				while (game.Scene == "ca_map2")
				{
					// Between waves the gold goes on a tower for the next spot, then on upgrades.
					if (game.Shows("OK"))
						game.Click("OK");
					while (spot <= 8 && ca_GameCore.gold >= 40)
					{
						game.Tap("spot" + spot++);
						game.Click("BUILD");
					}
					for (int level = 1; spot > 8 && level < 4; level++)
						while (game.Objects("ca_h_arrow_tower_lv" + level).Length > 0 && ca_GameCore.gold >= 60 * level)
						{
							game.Tap("ca_h_arrow_tower_lv" + level + "(Clone)");
							game.Click("UPGRADE");
							game.Click("CLOSE");
						}
					game.Click("Start");
					game.Click("Speed: 1");
					Assert.True(game.WaitFor(() => ca_GameCore.enemycounter <= 0, 100));
					game.Wait(5);
				}
				Assert.Equal("ca_results", game.Scene);
				Assert.True(ca_GameCore.Lives > 0);
				Assert.Contains("texture grade" + PlayerPrefs.GetInt("Level2Grade"), game.Screen);
				Assert.Contains("Killed: " + ca_GameCore.killed_creeps + "/" + ca_GameCore.spawned_creeps, game.Screen);
				Assert.Equal(3, PlayerPrefs.GetInt("LevelToLoad"));
			}
		}

		/// <summary>The last wave ends with the given escapes; the checker then grades the level.</summary>
		static void EndLastWave(Game game, int escaped)
		{
			ca_GameCore core = Core;
			core.Wave = core.max_waves;
			ca_GameCore.enemycounter = 0;
			ca_GameCore.spawned_creeps = 50;
			ca_GameCore.killed_creeps = 50 - escaped;
			game.Wait(0.1f);
		}

		[Fact]
		public void GradesFollowTheEscapesAndAWorseRunKeepsTheBetterGrade()
		{
			foreach (int[] c in new[] { new[] { 0, 5 }, new[] { 2, 4 }, new[] { 3, 3 }, new[] { 6, 2 }, new[] { 9, 1 }, new[] { 10, 0 } })
				using (Game game = new Game().Start().Level(3))
				{
					EndLastWave(game, c[0]);
					Assert.Equal("ca_results", game.Scene);
					Assert.Equal(c[1], PlayerPrefs.GetInt("Level3Grade"));
					Assert.Contains("texture grade" + c[1] + "\n", game.Screen + "\n");
				}
			using (Game game = new Game().Start().Campaign(3))
			{
				PlayerPrefs.SetInt("Level3Grade", 4);
				PlayerPrefs.SetInt("Level4Grade", 3);
				game.Click("OK");
				game.Click("OK");
				game.Key(KeyCode.Escape);
				game.Click("Restart");
				game.Click("OK");
				game.Click("OK");
				EndLastWave(game, 5);
				Assert.Contains("texture grade2", game.Screen);
				Assert.Equal(4, PlayerPrefs.GetInt("Level3Grade"));
				Assert.Equal(3, PlayerPrefs.GetInt("Level4Grade"));
				Assert.Equal(0, PlayerPrefs.GetInt("gift"));
			}
		}

		[Fact]
		public void TheLastLevelEndsTheCampaignWithCongratulations()
		{
			using (Game game = new Game().Start().Level(12))
			{
				EndLastWave(game, 0);
				Assert.Equal(1, PlayerPrefs.GetInt("EndGame"));
				Assert.Equal(5, PlayerPrefs.GetInt("Level12Grade"));
				game.Click("Okay");
				Assert.Contains("window 1 \"Congratulations\"", game.Screen);
				game.Click("Okay");
				Assert.DoesNotContain("Congratulations", game.Screen);
				Assert.Equal(0, PlayerPrefs.GetInt("EndGame"));
			}
		}

		[Fact]
		public void OptionsReachTheLevel()
		{
			// The first start's defaults (all ON, nothing clicked), then each setting OFF and ON.
			using (Game game = new Game().Start())
				foreach (string state in new[] { "", " OFF", " ON" })
				{
					bool on = state != " OFF";
					if (state != "")
					{
						game.Click("Options");
						foreach (string option in new[] { "Sound", "Grass", "Shadows" })
							game.Click(option + state);
						game.Key(KeyCode.Escape);
					}
					game.Campaign(2);
					game.Click("OK");
					game.Click("OK");
					game.Click("Start");
					game.Wait(1.1f);
					Assert.Equal(on ? 1 : 0, AudioListener.volume);
					Assert.Equal(on, game.Objects("Grass")[0].renderer.enabled);
					Assert.Equal(on, game.Objects("ca_Creep1(Clone)")[0].GetComponent<ca_creep_params>().BlobShadow.renderer.enabled);
					game.Key(KeyCode.Escape);
					game.Click("Exit to Menu");
				}
		}
	}
}
