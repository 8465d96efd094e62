/*
 * Registers the sixteen level scenes and builds each one from the same layout when it loads: a
 * camera carrying the game core, eight tagged waypoints, a spawner fed the wave prefabs, eight
 * build spots and the scenery. Campaign map n lasts 5n waves and takes its checker script by name;
 * every skirmish map lasts 60 waves with sk_map1_checker.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using static Play.Prefabs;

namespace Play
{
	/// <summary>The level scenes: campaign maps ca_map1..12 and skirmish maps sk_map1..4, built from one layout.</summary>
	public static partial class Scenes
	{
		/// <summary>The path's eight waypoints; the spawner stands before the first.</summary>
		static readonly Vector3[] Path =
		{
			new Vector3(-6, 0, 0), new Vector3(6, 0, 0), new Vector3(6, 0, 6), new Vector3(-6, 0, 6),
			new Vector3(-6, 0, 12), new Vector3(6, 0, 12), new Vector3(6, 0, 18), new Vector3(0, 0, 18),
		};
		/// <summary>
		/// The spawner stands here, turned toward the first waypoint.
		/// </summary>
		static readonly Vector3 SpawnPoint = new Vector3(-10, 0, 0);
		static readonly Vector3[] Spots =
		{
			new Vector3(0, 0, 3), new Vector3(-3, 0, 3), new Vector3(3, 0, 3), new Vector3(0, 0, 9),
			new Vector3(-3, 0, 9), new Vector3(3, 0, 9), new Vector3(0, 0, 15), new Vector3(3, 0, 15),
		};

		static void RegisterLevels()
		{
			for (int i = 1; i <= 12; i++)
			{
				// A copy per iteration: otherwise the lambda would capture the shared loop
				// variable and see 13 when the scene loads.
				int n = i;
				Engine.AddScene("ca_map" + n, () => Level(typeof(ca_GameCore).Assembly.GetType("ca_map" + n + "_checker"), 5 * n, false));
			}
			for (int i = 1; i <= 4; i++)
				Engine.AddScene("sk_map" + i, () => Level(typeof(sk_map1_checker), 60, true));
		}

		static void Level(Type checker, int maxWaves, bool skirmish)
		{
			// Only the first call builds; later levels reuse the same prefabs.
			Towers.Build();
			GameObject spot = skirmish ? Towers.SkirmishSpot : Towers.CampaignSpot;
			GameObject cam = new GameObject("Main Camera");
			cam.tag = "MainCamera";
			cam.transform.position = new Vector3(0, 10, -3);
			cam.transform.rotation = Quaternion.Euler(63, 0, 0);
			cam.AddComponent<Camera>();
			ca_GameCore core = cam.AddComponent<ca_GameCore>();
			core.cross = Tex("cross");
			core.VGS = Skin("VGS");
			core.WC = Tex("WC");
			core.WCS = new[] { Clip("WCS") };
			core.borderx_min = -8;
			core.borderx_max = 8;
			core.bordery_min = -6;
			core.bordery_max = 14;
			cam.AddComponent<ca_preloaded_waypoints>();
			cam.AddComponent<AudioSource>();

			for (int i = 0; i < Path.Length; i++)
			{
				// Named and tagged Waypoint01 to Waypoint08.
				GameObject wp = new GameObject("Waypoint0" + (i + 1));
				wp.tag = wp.name;
				wp.transform.position = Path[i];
			}

			GameObject spawn = new GameObject("Spawner");
			spawn.transform.position = SpawnPoint;
			spawn.transform.rotation = Quaternion.LookRotation(Path[0] - SpawnPoint);
			// Map 3 with 15 waves takes 17 entries: index 0 unused, waves 1 to 15, and index 16
			// for the wave info to read; a skirmish map takes all 62.
			spawn.AddComponent<ca_Spawner>().ca_Spawns = Creeps.Waves.Take(maxWaves + 2).ToArray();
			spawn.AddComponent<ca_wave_info>().VGS = Skin("VGS");
			Component check = spawn.AddComponent(checker);
			Set(check, "VGS", Skin("VGS"));
			Set(check, "advisor", Tex("advisor"));

			for (int i = 0; i < Spots.Length; i++)
				((GameObject)UnityEngine.Object.Instantiate(spot, Spots[i], Quaternion.identity)).name = "spot" + (i + 1);

			new GameObject("Windmill").AddComponent<Windmill>().transform.position = new Vector3(-9, 0, 16);
			new GameObject("Crystal").AddComponent<Crystal>().transform.position = new Vector3(9, 0, 8);
			GameObject grass = new GameObject("Grass");
			grass.AddComponent<Renderer>();
			grass.AddComponent<Show_Grass>();
		}
	}
}
