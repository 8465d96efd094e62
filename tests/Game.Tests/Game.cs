using System;
using System.IO;
using System.Linq;
using Play;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	/// <summary>A run of the game from the splash, with its own saved preferences; it fails the test if a script threw.</summary>
	public sealed class Game : IDisposable
	{
		public readonly Driver Driver = new Driver();
		public readonly string PrefsFile;

		public Game()
		{
			PrefsFile = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N"));
			PlayerPrefs.Path = PrefsFile;
			UnityEngine.Random.seed = 7;
		}

		/// <summary>From the main menu, a new campaign whose chosen level is open, then Begin Quest.</summary>
		public Game Campaign(int level)
		{
			Click("Singleplayer");
			Click("New Campaign");
			PlayerPrefs.SetInt("LevelToLoad", level);
			PlayerPrefs.SetInt("Level" + level + "Grade", 0);
			Application.LoadLevel("CampaignMap");
			Wait(0.1f);
			Click("Begin Quest");
			return this;
		}

		/// <summary>Campaign(level) with its advisor and wave info closed (map 1: after the tutorial's tower).</summary>
		public Game Level(int level)
		{
			Campaign(level);
			if (level == 1)
				Tutorial();
			else
				Click("OK");
			Click("OK");
			return this;
		}

		/// <summary>Map 1's advisor: OK, an arrow tower on spot1, OK, OK; the wave info is open then.</summary>
		public Game Tutorial()
		{
			Click("OK");
			Tap("spot1");
			Click("BUILD");
			Click("OK");
			Click("OK");
			return this;
		}

		/// <summary>The live objects whose name starts so.</summary>
		public GameObject[] Objects(string name) { return Engine.Objects.Where(o => o.name.StartsWith(name)).ToArray(); }
		public T Find<T>() where T : Component { return Engine.Objects.Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null); }

		/// <summary>Waits (in steps of that many seconds) until the condition holds; false if it never did.</summary>
		public bool WaitFor(Func<bool> condition, float seconds, float step = 0.5f)
		{
			for (float t = 0; t < seconds; t += step)
			{
				if (condition())
					return true;
				Wait(step);
			}
			return condition();
		}

		/// <summary>Starts the next wave (closing the wave info first) and waits for its end.</summary>
		public void PlayWave()
		{
			if (Shows("OK"))
				Click("OK");
			Click("Start");
			Assert.True(WaitFor(() => ca_GameCore.enemycounter <= 0, 200));
			Wait(5);
		}

		/// <summary>The program started again: what was saved is read back from the file.</summary>
		public Game Restart()
		{
			PlayerPrefs.Path = PrefsFile;
			return Start();
		}

		/// <summary>Starts at the splash; with menu, waits for the main menu.</summary>
		public Game Start(bool menu = true)
		{
			Driver.Start();
			if (menu)
				Driver.Wait(3);
			return this;
		}

		public string Screen { get { return Driver.Screen(); } }
		public string Scene { get { return Application.loadedLevelName; } }
		public void Click(string text) { Driver.Click(text); }
		/// <summary>A click on the nth button without text (an icon's button) in the topmost window.</summary>
		public void ClickBlank(int n)
		{
			GUIElement[] blank = GUI.LastPass.Where(e => e.Clickable && e.Text == "" && e.Window != null).ToArray();
			Click("#" + blank.Where(e => e.Window == blank.Last().Window).ElementAt(n - 1).Number);
		}

		/// <summary>A click on the nth icon of a build menu's bottom row (0 is the first).</summary>
		public void ClickIcon(int n)
		{
			Click("#" + GUI.LastPass.Where(e => e.Clickable && e.Text == "" && e.Window == null).OrderBy(e => e.Rect.x).ElementAt(n).Number);
		}

		/// <summary>A support tower built on the spot from its build menu; its first pulse has reached the towers around it.</summary>
		public void BuildSupport(string spot)
		{
			Tap(spot);
			ClickIcon(6);
			Click("BUILD");
			Wait(0.7f);
		}

		/// <summary>A point beside spot1, within the range of a tower built there.</summary>
		public static readonly Vector3 Near = new Vector3(1, 0, 3);

		/// <summary>Map 4, whose spots open the full build menus, with gold for everything.</summary>
		public static Game Map4()
		{
			Game game = new Game().Start().Level(4);
			ca_GameCore.gold = 100000;
			return game;
		}

		/// <summary>A creep of the map's wave list at the point; a still one stands there with a million hit points.</summary>
		public ca_creep_params Creep(string name, Vector3 at, bool still = true)
		{
			GameObject prefab = Find<ca_Spawner>().ca_Spawns.First(p => p.GetComponent<ca_creep_params>().creepname == name);
			ca_creep_params creep = ((GameObject)UnityEngine.Object.Instantiate(prefab, at, Quaternion.identity)).GetComponent<ca_creep_params>();
			if (still)
				creep.maxHP = creep.curHP = 1000000;
			Driver.Frames(1);
			if (still)
				creep.moveSpeed = creep.rotationSpeed = 0;
			return creep;
		}

		public bool Shows(string text) { return Driver.Find(text) != null; }
		public void Key(KeyCode key, float seconds = 0) { Driver.Key(key, seconds); }
		public void Wait(float seconds) { Driver.Wait(seconds); }
		public void Tap(string name) { Driver.Tap(name); }

		public void Dispose()
		{
			File.Delete(PrefsFile);
			Assert.Empty(Engine.Errors.Select(e => e.ToString()));
		}
	}
}
