// Stand-in for the Unity 4 engine (host code, not rebuilt): time, application, screen, input,
// saved preferences and the settings the scripts touch.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale = 1;
		public static float time { get; internal set; }
		public static float fixedTime { get; internal set; }
		public static float fixedDeltaTime { get { return Engine.FrameSeconds; } }
		public static int frameCount { get; internal set; }
		internal static bool inFixedStep;
		/// <summary>Inside FixedUpdate the fixed step; elsewhere the frame's game time.</summary>
		public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : Engine.FrameSeconds * timeScale; } }

		internal static void Reset()
		{
			timeScale = 1;
			time = fixedTime = 0;
			frameCount = 0;
		}
	}

	public static class Application
	{
		public static int loadedLevel { get; internal set; }
		public static string loadedLevelName { get; internal set; }
		public static void LoadLevel(string name) { Engine.RequestLoad(name); }
		public static void LoadLevel(int index) { Engine.RequestLoad(index); }
		public static void Quit() { Engine.QuitRequested = true; }
	}

	public static class Screen
	{
		public static int width { get { return 800; } }
		public static int height { get { return 480; } }
		public static int sleepTimeout;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class QualitySettings
	{
		public static void SetQualityLevel(int index, bool applyExpensiveChanges) { }
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	/// <summary>An inspector slider's bounds for a field; it changes nothing at run time.</summary>
	[AttributeUsage(AttributeTargets.Field)]
	public class RangeAttribute : Attribute
	{
		public RangeAttribute(float min, float max) { }
	}

	public enum KeyCode
	{
		Escape = 27, UpArrow = 273, DownArrow, RightArrow, LeftArrow,
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended }

	public struct Touch
	{
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;
	}

	/// <summary>Touches and keys as the start feeds them: a touch lasts one frame, a key is held until released.</summary>
	public static class Input
	{
		static readonly List<Touch> touches = new List<Touch>();
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), wasHeld = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> released = new HashSet<KeyCode>();

		public static int touchCount { get { return touches.Count; } }
		public static Touch GetTouch(int index) { return touches[index]; }
		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return released.Contains(key); }
		public static bool anyKey { get { return held.Count > 0; } }

		/// <summary>For the start: a touch in the next frame.</summary>
		public static void AddTouch(Touch touch) { touches.Add(touch); }
		/// <summary>For the start: a key pressed or released from the next frame on.</summary>
		public static void SetKey(KeyCode key, bool down)
		{
			if (down)
				held.Add(key);
			else
				held.Remove(key);
		}

		internal static void BeginFrame()
		{
			released.Clear();
			released.UnionWith(wasHeld.Where(k => !held.Contains(k)));
		}

		internal static void EndFrame()
		{
			touches.Clear();
			wasHeld.Clear();
			wasHeld.UnionWith(held);
		}

		internal static void Reset()
		{
			touches.Clear();
			held.Clear();
			wasHeld.Clear();
			released.Clear();
		}
	}

	/// <summary>Saved values, kept in a file as a phone keeps them: PLAYERPREFS_FILE, else ~/.towerdefence-prefs.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values;
		static bool dirty;
		static string path;

		/// <summary>The file the values live in; setting it reads that file.</summary>
		public static string Path
		{
			get
			{
				return path ?? Environment.GetEnvironmentVariable("PLAYERPREFS_FILE")
					?? System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".towerdefence-prefs");
			}
			set { path = value; values = null; }
		}

		static Dictionary<string, object> Values
		{
			get
			{
				if (values == null)
				{
					values = new Dictionary<string, object>();
					if (File.Exists(Path))
						foreach (string line in File.ReadAllLines(Path))
						{
							string[] p = line.Split('\t');
							if (p.Length == 3)
								values[p[0]] = p[1] == "i" ? (object)int.Parse(p[2], CultureInfo.InvariantCulture) : float.Parse(p[2], CultureInfo.InvariantCulture);
						}
				}
				return values;
			}
		}

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
		}
		public static float GetFloat(string key) { return GetFloat(key, 0); }
		public static float GetFloat(string key, float defaultValue)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
		}
		public static void SetInt(string key, int value) { Values[key] = value; dirty = true; }
		public static void SetFloat(string key, float value) { Values[key] = value; dirty = true; }

		internal static void Flush()
		{
			if (!dirty)
				return;
			dirty = false;
			File.WriteAllLines(Path, Values.Select(p => p.Key + "\t" + (p.Value is int ? "i" : "f") + "\t"
				+ Convert.ToString(p.Value, CultureInfo.InvariantCulture)));
		}
	}
}
