using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

namespace Play
{
	/// <summary>The start's commands: what a finger, the keys and the clock do, and what the screen shows.</summary>
	public class Driver
	{
		public bool Quit { get { return Engine.QuitRequested; } }

		/// <summary>Registers every scene and loads the first one, the splash.</summary>
		public void Start()
		{
			Engine.Reset();
			Scenes.Register();
			Engine.LoadFirstScene();
			Frames(1);
		}

		public void Frames(int count)
		{
			for (int i = 0; i < count && !Quit; i++)
				Engine.Frame();
			// A scene loaded at the end of the last frame shows itself in the next one.
			while (Time.frameCount - Engine.LoadedAtFrame < 2 && !Quit)
				Engine.Frame();
		}

		public void Wait(float seconds) { Frames(Math.Max(1, (int)Math.Round(seconds / Engine.FrameSeconds))); }

		/// <summary>Runs one command line and returns what it prints.</summary>
		public string Run(string line)
		{
			string[] words = line.Trim().Split(new[] { ' ', '\t' }, 2, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
				return "";
			string arg = words.Length > 1 ? words[1].Trim() : "";
			try
			{
				switch (words[0])
				{
					case "screen": return Screen();
					case "world": return World();
					case "click": Click(arg); return "";
					case "tap": Tap(arg); return "";
					case "wait": Wait(Number(arg)); return "";
					case "quit": Engine.Frame(); Application.Quit(); return "";
					case "key":
						string[] k = arg.Split(' ');
						Key((KeyCode)Enum.Parse(typeof(KeyCode), k[0], true), k.Length > 1 ? Number(k[1]) : 0);
						return "";
					case "drag":
						string[] d = arg.Split(' ');
						Drag(Number(d[0]), Number(d[1]));
						return "";
				}
				return "unknown command: " + words[0] + " (screen, click, tap, drag, key, wait, world, quit)";
			}
			catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException)
			{
				return "error: " + e.Message;
			}
		}

		static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

		/// <summary>The scene's name and what the last OnGUI pass drew.</summary>
		public string Screen()
		{
			StringBuilder b = new StringBuilder("scene " + Application.loadedLevelName + "\n");
			foreach (GUIElement e in GUI.LastPass)
			{
				string indent = e.Window != null && e.Kind != "window" ? "    " : "";
				string text = e.Text.Replace("\n", "\n" + indent + "      ");
				if (e.Kind == "window")
					b.Append("window " + e.Window + (text.Length > 0 ? " \"" + text + "\"" : "") + "\n");
				else if (e.Clickable)
					b.Append(indent + e.Kind + " #" + e.Number + (e.Selected ? " [selected]" : "") + " " + text + "\n");
				else
					b.Append(indent + e.Kind + " " + text + "\n");
			}
			return b.ToString().TrimEnd();
		}

		/// <summary>The buttons and toolbar segments of the last screen whose text (or first line) is the given one.</summary>
		public GUIElement Find(string text)
		{
			List<GUIElement> all = GUI.LastPass.Where(e => e.Clickable).ToList();
			if (text.StartsWith("#"))
				return all.FirstOrDefault(e => "#" + e.Number == text);
			return all.LastOrDefault(e => e.Text == text) ?? all.LastOrDefault(e => e.Text.Split('\n')[0].Trim() == text);
		}

		/// <summary>A click on a button or toolbar segment of the last screen; it reaches the next OnGUI pass.</summary>
		public void Click(string text)
		{
			GUIElement e = Find(text);
			if (e == null)
				throw new ArgumentException("nothing to click named " + text);
			GUI.Click(e);
			Frames(2);
		}

		/// <summary>A key held for that long (one frame at least), then released.</summary>
		public void Key(KeyCode key, float seconds)
		{
			Input.SetKey(key, true);
			Wait(Math.Max(Engine.FrameSeconds, seconds));
			Input.SetKey(key, false);
			Frames(2);
		}

		/// <summary>A finger tap on the point of the screen where the named object is seen: it rests there a frame.</summary>
		public void Tap(string name)
		{
			GameObject o = Engine.Objects.LastOrDefault(g => g.name == name);
			if (o == null)
				throw new ArgumentException("no object named " + name);
			if (Camera.main == null)
				throw new ArgumentException("no camera");
			Collider c = o.GetComponent<Collider>();
			Vector3 p = Camera.main.WorldToScreenPoint(c != null ? c.bounds.center : o.transform.position);
			Touch(new Vector2(p.x, p.y), new Vector2(0, 0), TouchPhase.Began);
			Touch(new Vector2(p.x, p.y), new Vector2(0, 0), TouchPhase.Stationary);
			Touch(new Vector2(p.x, p.y), new Vector2(0, 0), TouchPhase.Ended);
			Frames(2);
		}

		/// <summary>A finger moved by dx, dy pixels over a few frames, then lifted.</summary>
		public void Drag(float dx, float dy)
		{
			Vector2 at = new Vector2(400, 240);
			Touch(at, new Vector2(0, 0), TouchPhase.Began);
			const int steps = 5;
			for (int i = 0; i < steps; i++)
			{
				at = new Vector2(at.x + dx / steps, at.y + dy / steps);
				Touch(at, new Vector2(dx / steps, dy / steps), TouchPhase.Moved);
			}
			Touch(at, new Vector2(0, 0), TouchPhase.Ended);
			Frames(2);
		}

		void Touch(Vector2 at, Vector2 delta, TouchPhase phase)
		{
			Input.AddTouch(new Touch { position = at, deltaPosition = delta, phase = phase });
			Frames(1);
		}

		/// <summary>The scene's objects with their positions, scales and hidden renderers, and the volume: what a renderer would show.</summary>
		public string World()
		{
			StringBuilder b = new StringBuilder("scene " + Application.loadedLevelName + " volume " + AudioListener.volume + "\n");
			foreach (GameObject o in Engine.Objects.Where(o => o.transform.parent == null))
				Describe(o, "", b);
			return b.ToString().TrimEnd();
		}

		static void Describe(GameObject o, string indent, StringBuilder b)
		{
			Renderer r = o.GetComponent<Renderer>();
			b.Append(indent + o.name + " " + o.transform.position + (o.transform.localScale != Vector3.one ? " scale " + o.transform.localScale : "")
				+ (r != null && !r.enabled ? " hidden" : "") + "\n");
			foreach (Transform child in o.transform)
				Describe(child.gameObject, indent + "  ", b);
		}
	}
}
