// Stand-in for the Unity 4 engine (host code, not rebuilt): objects, game objects, components and
// transforms, with Instantiate copying a prefab's hierarchy and Destroy done at the end of a frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b))
				return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object o) { return o is Object && this == (Object)o || o == null && destroyed; }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name; }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Engine.Instantiate(original, position, rotation);
		}

		public static void Destroy(Object o)
		{
			if (!IsNull(o))
				Engine.MarkDestroy(o);
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool isPrefab;
		public string tag = "Untagged";
		public int layer;
		public readonly Transform transform;
		public GameObject gameObject { get { return this; } }

		/// <summary>A new object in the loaded scene.</summary>
		public GameObject(string name) : this(name, false) { }

		GameObject(string name, bool prefab)
		{
			this.name = name;
			isPrefab = prefab;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			if (!prefab)
				Engine.objects.Add(this);
		}

		/// <summary>An object outside the scene, for Instantiate to copy (what a prefab asset is in Unity).</summary>
		public static GameObject Prefab(string name) { return new GameObject(name, true); }

		public static GameObject FindWithTag(string tag)
		{
			return Engine.objects.FirstOrDefault(o => !o.destroyed && o.tag == tag);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			if (!isPrefab)
				Engine.Added(c);
			return c;
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component GetComponent(Type type) { return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c)); }
		public Component GetComponent(string type) { return components.FirstOrDefault(c => !c.destroyed && c.GetType().Name == type); }
		public T GetComponentInChildren<T>() where T : Component { return (T)GetComponentInChildren(typeof(T)); }
		public Component GetComponentInChildren(Type type)
		{
			Component c = GetComponent(type);
			if (c != null)
				return c;
			foreach (Transform child in transform.children)
			{
				c = child.gameObject.GetComponentInChildren(type);
				if (c != null)
					return c;
			}
			return null;
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public new string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public Component GetComponent(string type) { return gameObject.GetComponent(type); }
		public T GetComponentInChildren<T>() where T : Component { return gameObject.GetComponentInChildren<T>(); }
		public Component GetComponentInChildren(Type type) { return gameObject.GetComponentInChildren(type); }

		public Renderer renderer { get { return gameObject.renderer; } }
		public AudioSource audio { get { return gameObject.audio; } }
		public Collider collider { get { return gameObject.collider; } }
		public Animation animation { get { return gameObject.animation; } }
		public ParticleSystem particleSystem { get { return gameObject.particleSystem; } }

		/// <summary>Copies what Instantiate copies: for the engine's own components their whole state,
		/// for scripts their public fields (the ones Unity serializes). References are remapped after.</summary>
		internal virtual void CopyFrom(Component source)
		{
			bool script = this is MonoBehaviour;
			for (Type t = GetType(); t != typeof(Component) && t != typeof(MonoBehaviour) && t != typeof(Behaviour); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!script || f.IsPublic)
					{
						object v = f.GetValue(source);
						f.SetValue(this, v is Array ? ((Array)v).Clone() : v);
					}
			if (this is Behaviour)
				((Behaviour)this).enabled = ((Behaviour)source).enabled;
		}
	}

	public class Transform : Component, IEnumerable
	{
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		static Vector3 Divide(Vector3 a, Vector3 b)
		{
			return new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
		}

		public Vector3 lossyScale { get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); } }

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation * Vector3.Scale(parentTransform.lossyScale, localPosition); }
			set { localPosition = parentTransform == null ? value : Divide(Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position), parentTransform.lossyScale); }
		}

		public Quaternion rotation
		{
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		/// <summary>Setting the parent keeps the world position, rotation and scale.</summary>
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 p = position, s = lossyScale;
				Quaternion r = rotation;
				if (parentTransform != null)
					parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null)
					value.children.Add(this);
				position = p;
				rotation = r;
				localScale = value == null ? s : Divide(s, value.lossyScale);
			}
		}

		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }
		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			if ((worldPosition - position).sqrMagnitude > 1e-10f)
				rotation = Quaternion.LookRotation(worldPosition - position, worldUp);
		}

		public void Rotate(Vector3 eulerAngles) { localRotation = localRotation * Quaternion.Euler(eulerAngles); }
		public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }

		internal override void CopyFrom(Component source)
		{
			Transform t = (Transform)source;
			localPosition = t.localPosition;
			localRotation = t.localRotation;
			localScale = t.localScale;
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}
}
