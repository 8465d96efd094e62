// Stand-in for the Unity 4 engine (host code, not rebuilt): the scene, the frame loop, Instantiate
// and Destroy. Engine is what the start (play) drives: it registers scenes, loads the first one and
// runs frames of 0.02 s.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public const float FrameSeconds = 0.02f;

		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<Object> pendingDestroy = new List<Object>();
		static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
		static List<MonoBehaviour> awaiting;
		static int pendingLoad = -1;

		/// <summary>Exceptions thrown by script callbacks, as Unity's console lists them.</summary>
		public static readonly List<Exception> Errors = new List<Exception>();
		public static bool QuitRequested { get; internal set; }
		/// <summary>The frame at whose end the current scene was loaded.</summary>
		public static int LoadedAtFrame { get; private set; }
		public static IEnumerable<GameObject> Objects { get { return objects.Where(o => !o.destroyed); } }

		/// <summary>Forgets every scene and object and sets the clock back (for a fresh start in tests).</summary>
		public static void Reset()
		{
			objects.Clear();
			behaviours.Clear();
			pendingDestroy.Clear();
			scenes.Clear();
			Errors.Clear();
			pendingLoad = -1;
			QuitRequested = false;
			Application.loadedLevel = -1;
			Application.loadedLevelName = null;
			Time.Reset();
			Input.Reset();
			GUI.Reset();
		}

		/// <summary>Registers a scene; the first one registered has build index 0.</summary>
		public static void AddScene(string name, Action build)
		{
			scenes.Add(new KeyValuePair<string, Action>(name, build));
		}

		public static void LoadFirstScene() { Load(0); }

		internal static void RequestLoad(string name)
		{
			int i = scenes.FindIndex(s => s.Key == name);
			if (i < 0)
				Console.WriteLine("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
			else
				pendingLoad = i;
		}

		internal static void RequestLoad(int index)
		{
			if (index < 0 || index >= scenes.Count)
				Console.WriteLine("Level " + index + " couldn't be loaded because it has not been added to the build settings.");
			else
				pendingLoad = index;
		}

		static void Load(int index)
		{
			// The old scene goes with its OnDestroy calls; what those create goes with it.
			while (objects.Any(o => !o.destroyed))
			{
				// Every root is destroyed, so nothing survives the load the way Unity's
				// DontDestroyOnLoad objects do.
				foreach (GameObject o in objects.Where(o => !o.destroyed && o.transform.parent == null).ToList())
					MarkDestroy(o);
				DestroyPending();
			}
			objects.Clear();
			behaviours.Clear();
			LoadedAtFrame = Time.frameCount;
			Application.loadedLevel = index;
			Application.loadedLevelName = scenes[index].Key;
			awaiting = new List<MonoBehaviour>();
			scenes[index].Value();
			List<MonoBehaviour> awake = awaiting;
			awaiting = null;
			foreach (MonoBehaviour b in awake)
				Awake(b);
		}

		internal static void Added(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b == null)
				return;
			behaviours.Add(b);
			if (awaiting != null)
				awaiting.Add(b);
			else
				Awake(b);
		}

		static void Awake(MonoBehaviour b)
		{
			if (b.awoken || b.destroyed)
				return;
			b.awoken = true;
			Call(b, "Awake");
		}

		static void Call(MonoBehaviour b, string message)
		{
			Action a = b.Message(message);
			if (a == null)
				return;
			try
			{
				a();
			}
			catch (Exception e)
			{
				Report(e, b);
			}
		}

		internal static void Report(Exception e, MonoBehaviour b)
		{
			if (e is TargetInvocationException && e.InnerException != null)
				e = e.InnerException;
			Errors.Add(e);
			Console.WriteLine(e.GetType().Name + ": " + e.Message + " (in " + b.GetType().Name + ")\n" + e.StackTrace);
		}

		static bool Alive(MonoBehaviour b) { return !b.destroyed && !b.gameObject.destroyed && b.awoken; }

		/// <summary>Start runs once, before the first FixedUpdate or Update, once the script is enabled.</summary>
		static bool Ready(MonoBehaviour b)
		{
			if (!Alive(b) || !b.enabled)
				return false;
			if (!b.started)
			{
				b.started = true;
				Call(b, "Start");
			}
			return Alive(b) && b.enabled;
		}

		/// <summary>One frame: fixed steps, Update, coroutines, OnGUI, then deferred destroys and a pending load.</summary>
		public static void Frame()
		{
			if (QuitRequested)
				return;
			Time.frameCount++;
			Input.BeginFrame();
			Time.time += FrameSeconds * Time.timeScale;
			// Game time moves by exactly 0.02 s times timeScale each frame, while a Unity frame
			// lasts as long as it takes. At scale 1 each frame runs one fixed step, at scale 2 it
			// runs two, and at scale 0 it runs none.
			while (Time.fixedTime + Time.fixedDeltaTime <= Time.time + 1e-5)
			{
				Time.fixedTime += Time.fixedDeltaTime;
				Time.inFixedStep = true;
				foreach (MonoBehaviour b in behaviours.ToList())
					if (Ready(b))
						Call(b, "FixedUpdate");
				Time.inFixedStep = false;
			}
			foreach (MonoBehaviour b in behaviours.ToList())
				if (Ready(b))
					Call(b, "Update");
			foreach (MonoBehaviour b in behaviours.ToList())
				foreach (Coroutine c in b.coroutines.ToList())
					if (Alive(b) && !c.done && Time.frameCount >= c.resumeFrame && Time.time + 1e-5 >= c.resumeAt)
						b.Step(c);
			GUI.BeginPass();
			// OnGUI runs once per frame here, while Unity calls it several times per frame, for
			// layout and for each event and repaint.
			foreach (MonoBehaviour b in behaviours.ToList())
				if (b.Message("OnGUI") != null && Ready(b))
				{
					GUI.BeginScript();
					Call(b, "OnGUI");
					GUI.EndScript(b);
				}
			GUI.EndPass();
			DestroyPending();
			Input.EndFrame();
			// Saved values reach the file at the end of each frame that changed one, while Unity
			// writes them on quit or when PlayerPrefs.Save is called.
			PlayerPrefs.Flush();
			if (pendingLoad >= 0)
			{
				int i = pendingLoad;
				pendingLoad = -1;
				Load(i);
			}
		}

		internal static void MarkDestroy(Object o)
		{
			if (!pendingDestroy.Contains(o))
				pendingDestroy.Add(o);
		}

		static void DestroyPending()
		{
			while (pendingDestroy.Count > 0)
			{
				Object o = pendingDestroy[0];
				pendingDestroy.RemoveAt(0);
				if (o.destroyed)
					continue;
				if (o is GameObject)
					DestroyObject((GameObject)o);
				else
					DestroyComponent((Component)o);
			}
		}

		static void DestroyObject(GameObject g)
		{
			foreach (Transform child in g.transform.children.ToList())
				DestroyObject(child.gameObject);
			foreach (Component c in g.components.ToList())
				DestroyComponent(c);
			g.destroyed = true;
			if (g.transform.parent != null)
				g.transform.parent.children.Remove(g.transform);
			objects.Remove(g);
		}

		static void DestroyComponent(Component c)
		{
			if (c.destroyed)
				return;
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null && b.awoken)
				Call(b, "OnDestroy");
			c.destroyed = true;
			if (b != null)
			{
				b.StopAllCoroutines();
				behaviours.Remove(b);
			}
			if (!(c is Transform))
				c.gameObject.components.Remove(c);
		}

		/// <summary>Copies the object's hierarchy, points references inside it at the copies, and wakes the copies.</summary>
		internal static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			if (ReferenceEquals(original, null) || original.destroyed)
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original is GameObject ? (GameObject)original : ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<GameObject> sources = new List<GameObject>();
			Collect(source, sources);
			foreach (GameObject s in sources)
			{
				GameObject copy = GameObject.Prefab(s == source ? s.name + "(Clone)" : s.name);
				copy.tag = s.tag;
				copy.layer = s.layer;
				map[s] = copy;
				map[s.transform] = copy.transform;
				foreach (Component c in s.components)
					if (!(c is Transform) && !c.destroyed)
					{
						Component n = (Component)Activator.CreateInstance(c.GetType());
						n.gameObject = copy;
						copy.components.Add(n);
						map[c] = n;
					}
			}
			foreach (KeyValuePair<Object, Object> pair in map.ToList())
				if (pair.Key is Component)
				{
					Component n = (Component)pair.Value;
					n.CopyFrom((Component)pair.Key);
					Remap(n, map);
				}
			foreach (GameObject s in sources)
				if (s != source)
					((GameObject)map[s]).transform.parent = ((GameObject)map[s.transform.parent.gameObject]).transform;
			GameObject root = (GameObject)map[source];
			foreach (GameObject s in sources)
			{
				GameObject copy = (GameObject)map[s];
				copy.isPrefab = false;
				objects.Add(copy);
			}
			Transform rt = root.transform;
			rt.localPosition = position;
			rt.localRotation = rotation;
			List<MonoBehaviour> woken = sources.SelectMany(s => ((GameObject)map[s]).components).OfType<MonoBehaviour>().ToList();
			foreach (MonoBehaviour b in woken)
				behaviours.Add(b);
			foreach (MonoBehaviour b in woken)
				if (awaiting != null)
					awaiting.Add(b);
				else
					Awake(b);
			return map[original];
		}

		static void Collect(GameObject g, List<GameObject> into)
		{
			into.Add(g);
			foreach (Transform child in g.transform.children)
				Collect(child.gameObject, into);
		}

		static void Remap(Component c, Dictionary<Object, Object> map)
		{
			for (Type t = c.GetType(); t != typeof(Object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.Name == "gameObject" || f.IsInitOnly)
						continue;
					object v = f.GetValue(c);
					Object o = v as Object;
					Object n;
					if (o != null && map.TryGetValue(o, out n))
						f.SetValue(c, n);
					else if (v is Object[])
					{
						Object[] a = (Object[])v;
						for (int i = 0; i < a.Length; i++)
							if (!ReferenceEquals(a[i], null) && map.TryGetValue(a[i], out n))
								a[i] = n;
					}
				}
		}
	}
}
