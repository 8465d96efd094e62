// Stand-in for the Unity 4 engine (host code, not rebuilt): the immediate-mode GUI on an 800x480
// screen. Nothing is drawn: each OnGUI pass records what it would draw, and a click that the start
// gives reaches the topmost button or toolbar segment under it in the next pass.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class GUIStyle
	{
		public int fontSize;
	}

	public class GUISkin : Object
	{
		public GUIStyle label = new GUIStyle(), button = new GUIStyle(), box = new GUIStyle();
	}

	public sealed class GUILayoutOption
	{
		internal float height;
	}

	/// <summary>One thing an OnGUI pass drew: a label, box, texture, button, toolbar segment or window.</summary>
	public class GUIElement
	{
		public string Kind;
		public string Text;
		public Rect Rect;
		/// <summary>The window it was drawn in (null outside windows); for a window, its id.</summary>
		public int? Window;
		/// <summary>The number `click #N` uses, for buttons and toolbar segments; 0 for the rest.</summary>
		public int Number;
		public bool Selected;
		internal int order;
		public bool Clickable { get { return Number > 0; } }
	}

	public static class GUI
	{
		public delegate void WindowFunction(int id);

		static readonly GUISkin defaultSkin = new GUISkin { name = "default" };
		static GUISkin current;
		static List<GUIElement> drawing = new List<GUIElement>();
		static readonly List<Action> windows = new List<Action>();
		static Vector2 offset;
		static int? window;
		static GUIElement click;

		/// <summary>What the last complete OnGUI pass drew, in drawing order.</summary>
		public static IReadOnlyList<GUIElement> LastPass { get; private set; } = new List<GUIElement>();

		public static GUISkin skin { get { return current ?? defaultSkin; } set { current = value; } }

		/// <summary>For the start: a click on the element of the last pass; it reaches the topmost clickable element under its centre.</summary>
		public static void Click(GUIElement target)
		{
			Vector2 p = new Vector2(target.Rect.x + target.Rect.width / 2, target.Rect.y + target.Rect.height / 2);
			click = LastPass.Where(e => e.Clickable && e.Rect.Contains(p)).OrderBy(e => e.order).LastOrDefault() ?? target;
		}

		internal static void Reset()
		{
			LastPass = new List<GUIElement>();
			click = null;
			current = null;
		}

		internal static void BeginPass() { drawing = new List<GUIElement>(); }
		internal static void BeginScript() { current = null; windows.Clear(); }

		/// <summary>A script's windows come after its OnGUI returns, above what is not in a window.</summary>
		internal static void EndScript(MonoBehaviour b)
		{
			foreach (Action w in windows.ToList())
			{
				try
				{
					w();
				}
				catch (Exception e)
				{
					Engine.Report(e, b);
				}
				offset = new Vector2(0, 0);
				window = null;
			}
			windows.Clear();
		}

		internal static void EndPass()
		{
			int n = 0;
			foreach (GUIElement e in drawing)
				e.order = (e.Window != null ? 100000 : 0) + n++;
			LastPass = drawing;
			click = null;
		}

		internal static GUIElement Add(string kind, Rect r, string text)
		{
			GUIElement e = new GUIElement { Kind = kind, Text = text ?? "", Rect = new Rect(r.x + offset.x, r.y + offset.y, r.width, r.height), Window = window };
			drawing.Add(e);
			return e;
		}

		internal static bool Clicked(GUIElement e)
		{
			e.Number = drawing.Count(d => d.Clickable) + 1;
			if (click == null || click.Text != e.Text || click.Kind != e.Kind || click.Rect.ToString() != e.Rect.ToString())
				return false;
			click = null;
			return true;
		}

		static string Name(Texture t) { return t == null ? "(none)" : t.name; }

		public static void Label(Rect position, string text) { Add("label", position, text); }
		public static void Box(Rect position, string text) { Add("box", position, text); }
		public static void DrawTexture(Rect position, Texture image) { Add("texture", position, Name(image)); }
		public static bool Button(Rect position, string text) { return Clicked(Add("button", position, text)); }
		public static bool Button(Rect position, Texture image) { return Clicked(Add("button", position, Name(image))); }

		public static int Toolbar(Rect position, int selected, string[] texts)
		{
			int chosen = selected;
			float w = position.width / texts.Length;
			for (int i = 0; i < texts.Length; i++)
			{
				GUIElement e = Add("toolbar", new Rect(position.x + i * w, position.y, w, position.height), texts[i]);
				e.Selected = i == selected;
				if (Clicked(e))
					chosen = i;
			}
			return chosen;
		}

		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
		{
			windows.Add(() =>
			{
				GUIElement e = Add("window", clientRect, text);
				e.Window = id;
				offset = new Vector2(clientRect.x, clientRect.y);
				window = id;
				GUILayout.Begin(clientRect.width);
				func(id);
			});
			return clientRect;
		}

	}

	/// <summary>Automatic layout inside the current window: groups stack their elements down or across.</summary>
	public static class GUILayout
	{
		class Group
		{
			public bool across;
			public float x, y, startX, startY, extent;
		}

		const float Gap = 4;
		static readonly Stack<Group> groups = new Stack<Group>();
		static float width = Screen.width;

		internal static void Begin(float areaWidth)
		{
			groups.Clear();
			width = areaWidth;
			groups.Push(new Group { x = 6, y = 20, startX = 6, startY = 20 });
		}

		static Group Top
		{
			get
			{
				if (groups.Count == 0)
					Begin(Screen.width);
				return groups.Peek();
			}
		}

		static Rect Place(float w, float h)
		{
			Group g = Top;
			Rect r = new Rect(g.x, g.y, g.across ? w : width - 12 - (g.x - 6), h);
			if (g.across)
			{
				g.x += w + Gap;
				g.extent = Math.Max(g.extent, h);
			}
			else
			{
				g.y += h + Gap;
				g.extent = Math.Max(g.extent, r.width);
			}
			return r;
		}

		static float Height(GUILayoutOption[] options, float fallback)
		{
			GUILayoutOption h = options.LastOrDefault(o => o.height > 0);
			return h == null ? fallback : h.height;
		}

		public static GUILayoutOption Height(float height) { return new GUILayoutOption { height = height }; }

		public static void BeginVertical(params GUILayoutOption[] options) { Begin(false); }
		public static void BeginHorizontal(params GUILayoutOption[] options) { Begin(true); }
		public static void EndVertical() { End(); }
		public static void EndHorizontal() { End(); }

		static void Begin(bool across)
		{
			Group g = Top;
			groups.Push(new Group { across = across, x = g.x, y = g.y, startX = g.x, startY = g.y });
		}

		static void End()
		{
			if (groups.Count < 2)
				return;
			Group g = groups.Pop();
			Place(g.across ? g.x - g.startX : g.extent, g.across ? g.extent : g.y - g.startY);
		}

		public static void Label(string text, params GUILayoutOption[] options)
		{
			int lines = (text ?? "").Split('\n').Length;
			float size = GUI.skin.label.fontSize > 0 ? GUI.skin.label.fontSize : 14;
			GUI.Add("label", Place(Math.Max(60, (text ?? "").Length * size / 2), Height(options, lines * (size + 4))), text);
		}

		public static bool Button(string text, params GUILayoutOption[] options)
		{
			float size = GUI.skin.button.fontSize > 0 ? GUI.skin.button.fontSize : 14;
			return GUI.Clicked(GUI.Add("button", Place(Math.Max(80, text.Length * size), Height(options, size + 12)), text));
		}

		public static void Space(float pixels)
		{
			Group g = Top;
			if (g.across)
				g.x += pixels;
			else
				g.y += pixels;
		}
	}
}
