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
