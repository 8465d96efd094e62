/*
 * Maps each scene name to a builder that the engine runs when that scene loads; each builder
 * creates the scene's objects and fills their inspector fields, using empty textures and skins
 * named after their field. Driver.Start calls Register before loading the first scene, and
 * Register also adds the level scenes through RegisterLevels.
 */
using System;
using System.Linq;
using UnityEngine;

namespace Play
{
	/// <summary>
	/// The scenes the scripts load by name, built in code with what Unity's scene files held:
	/// the objects, their components and the inspector values. Art is a blank placeholder named
	/// after its field.
	/// </summary>
	public static partial class Scenes
	{
		public static void Register()
		{
			Engine.AddScene("Splash", Splash);
			Engine.AddScene("MainMenu", MainMenu);
			Engine.AddScene("CampaignMap", CampaignMap);
			Engine.AddScene("LoadingScreen", LoadingScreen);
			Engine.AddScene("SkirmishMap", SkirmishMap);
			Engine.AddScene("sk_LoadingScreen", SkirmishLoadingScreen);
			Engine.AddScene("ca_results", Results);
			RegisterLevels();
		}

		internal static Texture2D Tex(string name) { return new Texture2D { name = name }; }
		/// <summary>
		/// Placeholders numbered from 0: Texs("LevelImage", 13) gives LevelImage0 to LevelImage12.
		/// </summary>
		internal static Texture2D[] Texs(string name, int count) { return Enumerable.Range(0, count).Select(i => Tex(name + i)).ToArray(); }
		internal static GUISkin Skin(string name) { return new GUISkin { name = name }; }

		/// <summary>
		/// Shared by both loading screens.
		/// </summary>
		static readonly string[] LoadingTips =
		{
			"",
			"Tip: towers of every element do more damage to some armour types than to others.",
			"Tip: a boss comes every fifth wave.",
			"Tip: level 4 towers learn a skill when their experience is full.",
			"Tip: support towers slow creeps and make nearby towers stronger.",
			"Tip: selling a tower gives back part of its price.",
		};

		static void Splash()
		{
			new GameObject("Advertisement").AddComponent<Advertisement>().VGS = Tex("VGS");
		}

		static void MainMenu()
		{
			GameObject menu = new GameObject("MainMenu");
			TD_MainMenu main = menu.AddComponent<TD_MainMenu>();
			main.vardamir = Skin("vardamir");
			main.menu_bg = Tex("menu_bg");
			AchievementWindow achievements = menu.AddComponent<AchievementWindow>();
			achievements.VGS = Skin("VGS");
			achievements.AchievementIndex = new int[17];
			// Seventeen images to match the seventeen index slots: locked at 0, then achievement1
			// to achievement16.
			achievements.AchievementImages = new[] { Tex("locked") }.Concat(Enumerable.Range(1, 16).Select(i => Tex("achievement" + i))).ToArray();
			CreditWindow credits = menu.AddComponent<CreditWindow>();
			credits.VGS = Skin("VGS");
			credits.Logo = Tex("Logo");
		}

		static void CampaignMap()
		{
			GameObject map = new GameObject("CampaignMap");
			CampaignMap campaign = map.AddComponent<CampaignMap>();
			// Thirteen slots so map numbers 1 to 12 index them directly; slot 0 keeps its default.
			campaign.LevelGrade = new int[13];
			campaign.CurLevelName = new string[13];
			campaign.CurLevelDesc = new string[13];
			for (int i = 1; i <= 12; i++)
			{
				campaign.CurLevelName[i] = LevelNames[i];
				// Matches the 5 * n waves the level scene gives map n.
				campaign.CurLevelDesc[i] = "Hold the road for " + 5 * i + " waves.";
			}
			campaign.LevelImage = Texs("LevelImage", 13);
			// Seven grades: grade0 to grade5, then locked at index 6.
			campaign.Grades = new[] { "grade0", "grade1", "grade2", "grade3", "grade4", "grade5", "locked" }.Select(Tex).ToArray();
			campaign.Pointer = Tex("Pointer");
			campaign.VGS = Skin("VGS");
			map.AddComponent<ca_popularity_window>().LeaderPortraits = Texs("LeaderPortrait", 4);
		}

		/// <summary>
		/// Entry 0 is blank so map n reads LevelNames[n].
		/// </summary>
		internal static readonly string[] LevelNames =
		{
			"", "Green Valley", "Old Mill", "River Ford", "Stone Bridge", "Dark Forest", "Crystal Lake",
			"Windy Hills", "Burnt Fields", "Frozen Pass", "Desert Road", "Volcano Gate", "Gods' Citadel",
		};

		static void LoadingScreen()
		{
			Level_Loading loading = new GameObject("LoadingScreen").AddComponent<Level_Loading>();
			loading.VGS = Skin("VGS");
			loading.Loading_BG = Tex("Loading_BG");
			loading.Tips = LoadingTips;
		}

		static void SkirmishMap()
		{
			SkirmishMap skirmish = new GameObject("SkirmishMap").AddComponent<SkirmishMap>();
			skirmish.VGS = Skin("VGS");
			// Five entries: index 0 plus the four skirmish maps, as in the name and description
			// arrays.
			skirmish.LevelImage = Texs("LevelImage", 5);
			skirmish.CurLevelName = new[] { "", "Crossroads", "Twin Rivers", "Mountain Path", "Last Stand" };
			skirmish.CurLevelDesc = new[] { "", "Sixty waves on an open road.", "Sixty waves between two rivers.",
				"Sixty waves up a winding path.", "Sixty waves at the walls." };
		}

		static void SkirmishLoadingScreen()
		{
			sk_Level_Loading loading = new GameObject("sk_LoadingScreen").AddComponent<sk_Level_Loading>();
			loading.VGS = Skin("VGS");
			loading.Loading_BG = Tex("Loading_BG");
			loading.Tips = LoadingTips;
		}

		static void Results()
		{
			ca_results results = new GameObject("ca_results").AddComponent<ca_results>();
			results.windowBG = Tex("windowBG");
			results.VGS = Skin("VGS");
			// The same six grades as the campaign map, without the locked one.
			results.Grades = new[] { "grade0", "grade1", "grade2", "grade3", "grade4", "grade5" }.Select(Tex).ToArray();
		}
	}
}
