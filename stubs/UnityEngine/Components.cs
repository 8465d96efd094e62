// Stand-in for the Unity 4 engine (host code, not rebuilt): the engine's own components and assets.
// Sound, particles, animation and renderers keep their state only; nothing is drawn or heard.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Texture : Object { }
	public class Texture2D : Texture { }
	public class Material : Object { }
	public class AudioClip : Object { }

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		/// <summary>
		/// PlayOneShot does nothing here and leaves isPlaying as it was, while Unity plays the clip
		/// once on top of whatever the source is playing.
		/// </summary>
		public void PlayOneShot(AudioClip clip) { }

		internal override void CopyFrom(Component source)
		{
			AudioSource a = (AudioSource)source;
			clip = a.clip;
			loop = a.loop;
			volume = a.volume;
			enabled = a.enabled;
		}
	}

	public class AnimationState
	{
		public string name;
		public float speed = 1;
	}

	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		/// <summary>For the start: a clip the animation holds, as Unity's inspector lists them.</summary>
		public void AddState(string name) { states[name] = new AnimationState { name = name }; }

		public AnimationState this[string name]
		{
			get
			{
				AnimationState s;
				return states.TryGetValue(name, out s) ? s : null;
			}
		}

		/// <summary>
		/// CrossFade is empty here and changes no state, while Unity fades to the named clip.
		/// </summary>
		public void CrossFade(string name) { }
		public bool Play(string name) { return states.ContainsKey(name); }

		internal override void CopyFrom(Component source)
		{
			Animation a = (Animation)source;
			foreach (AnimationState s in a.states.Values)
				states[s.name] = new AnimationState { name = s.name, speed = s.speed };
			enabled = a.enabled;
		}
	}

	public class ParticleSystem : Component
	{
		public bool enableEmission = true;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class ParticleEmitter : Component
	{
	}

	public abstract class Collider : Component
	{
		public bool enabled = true;
		public Vector3 center;
		/// <summary>The world box around the collider.</summary>
		public abstract Bounds bounds { get; }
		internal abstract bool Raycast(Ray ray, out float distance);
		internal abstract float Distance(Vector3 point);
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;

		public override Bounds bounds
		{
			get
			{
				Quaternion r = transform.rotation;
				Vector3 e = Vector3.Scale(size, transform.lossyScale) / 2;
				Vector3 ax = r * new Vector3(e.x, 0, 0), ay = r * new Vector3(0, e.y, 0), az = r * new Vector3(0, 0, e.z);
				Vector3 ext = new Vector3(Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x), Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y), Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
				return new Bounds(transform.position + r * Vector3.Scale(center, transform.lossyScale), ext * 2);
			}
		}

		/// <summary>
		/// The ray is tested against the box's world axis-aligned bounds, so a rotated box is hit
		/// anywhere in its enclosing box, while Unity tests the oriented box. A ray starting inside
		/// gives a hit at distance 0, whereas Unity's raycasts skip colliders that contain the
		/// ray's origin.
		/// </summary>
		internal override bool Raycast(Ray ray, out float distance)
		{
			Bounds b = bounds;
			float near = 0, far = float.MaxValue;
			float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
			float[] lo = { b.min.x, b.min.y, b.min.z }, hi = { b.max.x, b.max.y, b.max.z };
			distance = 0;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-8f)
				{
					if (o[i] < lo[i] || o[i] > hi[i])
						return false;
					continue;
				}
				float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			distance = near;
			return near <= far;
		}

		internal override float Distance(Vector3 p)
		{
			Bounds b = bounds;
			Vector3 q = new Vector3(Math.Max(b.min.x, Math.Min(p.x, b.max.x)), Math.Max(b.min.y, Math.Min(p.y, b.max.y)), Math.Max(b.min.z, Math.Min(p.z, b.max.z)));
			return Vector3.Distance(p, q);
		}
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;

		float WorldRadius
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
			}
		}

		public override Bounds bounds
		{
			get { return new Bounds(transform.position + transform.rotation * Vector3.Scale(center, transform.lossyScale), Vector3.one * WorldRadius * 2); }
		}

		/// <summary>
		/// A ray starting inside the sphere counts as a hit at distance 0 here, while Unity does
		/// not detect a collider that contains the origin.
		/// </summary>
		internal override bool Raycast(Ray ray, out float distance)
		{
			Vector3 c = bounds.center;
			float r = WorldRadius;
			Vector3 oc = ray.origin - c;
			float b = Vector3.Dot(oc, ray.direction), q = oc.sqrMagnitude - r * r;
			float disc = b * b - q;
			distance = 0;
			if (disc < 0)
				return false;
			distance = Math.Max(0, -b - (float)Math.Sqrt(disc));
			return -b + Math.Sqrt(disc) >= 0;
		}

		internal override float Distance(Vector3 p) { return Math.Max(0, Vector3.Distance(p, bounds.center) - WorldRadius); }
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~(1 << 2);

		static IEnumerable<Collider> Colliders(int layerMask)
		{
			return Engine.Objects.Where(o => ((1 << o.layer) & layerMask) != 0)
				.SelectMany(o => o.components.OfType<Collider>()).Where(c => c.enabled && !c.destroyed);
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
		{
			return Colliders(layerMask).Where(c => c.Distance(position) <= radius).ToArray();
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit();
			bool found = false;
			foreach (Collider c in Colliders(DefaultRaycastLayers))
			{
				float d;
				if (c.Raycast(ray, out d) && (!found || d < hitInfo.distance))
				{
					found = true;
					hitInfo = new RaycastHit { collider = c, distance = d };
				}
			}
			return found;
		}
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
		float Aspect { get { return (float)Screen.width / Screen.height; } }
		float TanHalf { get { return (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2); } }

		/// <summary>The enabled camera tagged MainCamera.</summary>
		public static Camera main
		{
			get { return Engine.Objects.Where(o => o.tag == "MainCamera").Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled); }
		}

		/// <summary>A ray from the camera through a screen point (pixels, origin bottom-left).</summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			float nx = position.x / Screen.width * 2 - 1, ny = position.y / Screen.height * 2 - 1;
			Vector3 d = new Vector3(nx * TanHalf * Aspect, ny * TanHalf, 1);
			return new Ray(transform.position, transform.rotation * d);
		}

		/// <summary>Where a world point is seen on the screen (pixels, origin bottom-left; z is the depth).</summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			// A point level with or behind the camera gives x and y of -1 here, while Unity still
			// projects such a point.
			if (p.z <= 1e-5f)
				return new Vector3(-1, -1, p.z);
			return new Vector3((p.x / (p.z * TanHalf * Aspect) + 1) / 2 * Screen.width, (p.y / (p.z * TanHalf) + 1) / 2 * Screen.height, p.z);
		}
	}
}
