/*
 * Builds the creep prefab for every wave on the first read of Waves and keeps them in a static
 * array for later reads. Each wave index picks one entry of the twelve-type table, cycling through
 * it, and every fifth wave is a boss whose type also cycles in table order. Creep assembles one
 * prefab: its collider, animation states, health bar and shadow children, its stats scaled by
 * wave, and the type's own script with its effect fields filled through Prefabs.Set. One skeleton
 * resurrection prefab is built first and shared by every wave whose creep carries the skeleton
 * script.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using static Play.Prefabs;

namespace Play
{
	/// <summary>
	/// The creep prefabs and the wave list: wave N spawns ca_CreepN, the twelve types in turn,
	/// with a boss (one creep worth a whole wave) every fifth wave.
	/// </summary>
	static class Creeps
	{
		/// <summary>
		/// Script is joined to "ca_creep_" to find the creep's component type; ArmorType indexes
		/// ArmorNames.
		/// </summary>
		struct Type
		{
			public string Script, Name, Ability;
			public float Hp, Speed, Armor;
			public int ArmorType, Reward;
		}

		/// <summary>In the order of the achievement counters; Reward is the gold each OnDestroy adds to goldEarned.</summary>
		static readonly Type[] Types =
		{
			new Type { Script = "goblin", Name = "Goblin", Hp = 40, Speed = 3, Armor = 0, ArmorType = 0, Reward = 1, Ability = "None" },
			new Type { Script = "elementess", Name = "Elementess", Hp = 45, Speed = 2.5f, Armor = 1, ArmorType = 4, Reward = 2, Ability = "Bursts when she dies" },
			new Type { Script = "hound", Name = "Hellhound", Hp = 45, Speed = 4, Armor = 1, ArmorType = 1, Reward = 3, Ability = "None" },
			new Type { Script = "skeleton", Name = "Skeleton", Hp = 50, Speed = 2.5f, Armor = 2, ArmorType = 0, Reward = 4, Ability = "May rise again" },
			new Type { Script = "harpy", Name = "Harpy", Hp = 50, Speed = 3.5f, Armor = 1, ArmorType = 3, Reward = 5, Ability = "Evasion" },
			new Type { Script = "golem", Name = "Golem", Hp = 90, Speed = 2, Armor = 6, ArmorType = 2, Reward = 6, Ability = "None" },
			new Type { Script = "centaur", Name = "Centaur", Hp = 70, Speed = 3, Armor = 3, ArmorType = 0, Reward = 7, Ability = "Regeneration" },
			new Type { Script = "salamander", Name = "Salamander", Hp = 75, Speed = 2.5f, Armor = 3, ArmorType = 1, Reward = 8, Ability = "Changes its skin" },
			new Type { Script = "genie", Name = "Genie", Hp = 75, Speed = 3, Armor = 2, ArmorType = 3, Reward = 9, Ability = "Haste or stone skin" },
			new Type { Script = "shaman", Name = "Shaman", Hp = 80, Speed = 2.5f, Armor = 2, ArmorType = 4, Reward = 10, Ability = "Heals himself" },
			new Type { Script = "rhino", Name = "Rhino", Hp = 110, Speed = 2.5f, Armor = 5, ArmorType = 2, Reward = 11, Ability = "None" },
			new Type { Script = "velo", Name = "Velociraptor", Hp = 75, Speed = 4, Armor = 2, ArmorType = 0, Reward = 12, Ability = "Rage" },
		};

		static readonly string[] ArmorNames = { "Normal", "Fire", "Earth", "Air", "Water" };
		const int LastWave = 60;
		static GameObject[] waves;

		/// <summary>Index = wave number (0 unused, and one past the last for the wave info to read).</summary>
		public static GameObject[] Waves
		{
			get
			{
				if (waves == null)
				{
					// Built with skeleton stats as a wave 1, non-boss creep, with its script
					// passed in rather than looked up by name.
					GameObject ress = Creep("ca_creep_skeleton_ress", Types[3], 1, false, typeof(ca_creep_skeleton_ress));
					Set(ress.GetComponent<ca_creep_skeleton_ress>(), "ress_effect", Effect("ress_effect", typeof(ress_destroy)));
					waves = new GameObject[LastWave + 2];
					for (int w = 0; w < waves.Length; w++)
					{
						bool boss = w > 0 && w % 5 == 0;
						// Ordinary wave w takes type (w - 1) mod 12, so wave 7 gets Centaur and
						// wave 0 falls back to Goblin; boss wave w takes type (w / 5 - 1) mod 12,
						// so wave 10 gets Elementess and wave 20 Skeleton.
						Type t = Types[boss ? (w / 5 - 1) % 12 : Math.Max(0, w - 1) % 12];
						waves[w] = Creep("ca_Creep" + w, t, w, boss, null);
						// Any wave whose script is a skeleton, boss or not, gets the one
						// resurrection component built above.
						ca_creep_skeleton skeleton = waves[w].GetComponent<ca_creep_skeleton>();
						if (skeleton != null)
							skeleton.ca_csr = ress.GetComponent<ca_creep_skeleton_ress>();
					}
				}
				return waves;
			}
		}

		static GameObject Creep(string name, Type t, int wave, bool boss, System.Type script)
		{
			GameObject c = GameObject.Prefab(name);
			c.layer = 8;
			SphereCollider body = c.AddComponent<SphereCollider>();
			body.center = new Vector3(0, 0.5f, 0);
			body.radius = 0.5f;
			Animation anim = c.AddComponent<Animation>();
			foreach (string state in new[] { "Walk", "Death", "Death1", "Death2" })
				anim.AddState(state);
			GameObject bar = Child(c, "HPBar", new Vector3(0, 1.5f, 0));
			bar.AddComponent<Renderer>();
			GameObject shadow = Child(c, "BlobShadow", new Vector3(0, 0.01f, 0));
			shadow.AddComponent<Renderer>();

			ca_creep_params p = c.AddComponent<ca_creep_params>();
			// HP grows by 20% of the base per wave after the first, and bosses take ten times
			// that: a Goblin boss at wave 5 has 40 * 1.8 * 10 = 720, a Rhino at wave 11 has 110 *
			// 3 = 330.
			p.maxHP = p.curHP = Mathf.RoundToInt(t.Hp * (1 + 0.2f * Math.Max(0, wave - 1)) * (boss ? 10 : 1));
			p.armor_type = t.ArmorType;
			p.armor_type_str = ArmorNames[t.ArmorType];
			p.armor = t.Armor;
			// Armour 6 gives 30 / 1.3 = 23.08, stored as 23; armour 0 gives 0.
			p.armor_p_str = Mathf.RoundToInt((t.Armor * 5.0f) / (1 + 0.05f * t.Armor));
			p.moveSpeed = t.Speed;
			p.rotationSpeed = 8;
			p.Reward = name == "ca_Creep20" ? 40 : t.Reward; // the skeleton boss's script adds 40
			p.Exp_Reward = boss ? 10 : 1;
			p.creepname = t.Name + (boss ? " (Boss)" : "");
			p.ability = t.Ability;
			p.boss = boss;
			p.ec_decrese = boss ? 30 : 1;
			p.HPBar = bar;
			p.BlobShadow = shadow;
			p.death = new[] { "Death", "Death1", "Death2" };

			// Eight slots, the number of waypoints each level places.
			c.AddComponent<ca_creep_waypoints>().WPs = new GameObject[8];
			c.AddComponent<ca_creep_waypointer>();
			// With no script given, the type is looked up by name in the game's assembly, e.g.
			// ca_creep_hound; throwOnError makes an unknown name throw instead of returning null.
			Component own = c.AddComponent(script ?? typeof(ca_GameCore).Assembly.GetType("ca_creep_" + t.Script, true));
			if (own is ca_creep_elementess)
				Set(own, "Death", Effect("elementess_death", typeof(ca_particle_cleaner)).GetComponent<ParticleSystem>());
			// GetField sees public fields only, so a child particle system is made just for the
			// effects the script declares.
			foreach (string effect in new[] { "speedup", "armorup", "evasion", "heal", "rage" }.Where(e => own.GetType().GetField(e) != null))
				Set(own, effect, Child(c, effect, new Vector3(0, 1, 0)).AddComponent<ParticleSystem>());
			if (t.Script == "salamander")
			{
				// Four skins, one per armour name after Normal; Set copies the array into the
				// field's own element type if that differs.
				Set(own, "skins", ArmorNames.Skip(1).Select(n => new Material { name = "salamander_" + n }).ToArray());
				GameObject skin = Child(c, "skin", Vector3.zero);
				skin.AddComponent<ca_creep_access>();
				skin.AddComponent<Renderer>();
			}
			return c;
		}
	}
}
