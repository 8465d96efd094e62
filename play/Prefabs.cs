using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Play
{
	/// <summary>Helpers that make prefabs and fill in the inspector values of their scripts.</summary>
	static class Prefabs
	{
		/// <summary>Sets a script's public field if the script has it, converting numbers as the inspector would.</summary>
		public static void Set(object script, string field, object value)
		{
			FieldInfo f = script.GetType().GetField(field);
			if (f == null)
				return;
			if (value != null && !f.FieldType.IsInstanceOfType(value))
			{
				if (f.FieldType.IsArray && value is Array)
				{
					Array from = (Array)value;
					Array to = Array.CreateInstance(f.FieldType.GetElementType(), from.Length);
					Array.Copy(from, to, from.Length);
					value = to;
				}
				else
					value = Convert.ChangeType(value, f.FieldType);
			}
			f.SetValue(script, value);
		}

		/// <summary>Sets every public field of the script whose type is the given one.</summary>
		public static void SetByType(object script, Type type, object value)
		{
			foreach (FieldInfo f in script.GetType().GetFields().Where(f => f.FieldType == type))
				f.SetValue(script, value);
		}

		/// <summary>Sets every public field of the script whose name ends with the suffix and whose type takes the value.</summary>
		public static void SetBySuffix(object script, string suffix, object value)
		{
			foreach (FieldInfo f in script.GetType().GetFields().Where(f => f.Name.EndsWith(suffix)))
				if (f.FieldType.IsInstanceOfType(value))
					f.SetValue(script, value);
		}

		public static GameObject Child(GameObject parent, string name, Vector3 local)
		{
			GameObject c = GameObject.Prefab(name);
			c.transform.localPosition = parent.transform.position + local;
			c.transform.parent = parent.transform;
			return c;
		}

		public static AudioClip Clip(string name) { return new AudioClip { name = name }; }

		/// <summary>A short-lived effect: a particle emitter with the script that removes it.</summary>
		public static GameObject Effect(string name, Type cleaner)
		{
			GameObject e = GameObject.Prefab(name);
			e.AddComponent<ParticleEmitter>();
			e.AddComponent<ParticleSystem>();
			if (cleaner != null)
				e.AddComponent(cleaner);
			return e;
		}
	}
}
