/*
 * Builds every tower prefab once and keeps them in static fields across scene loads. Build first
 * makes the shared effects and shells, then the two build spots, then each tower line from level 4
 * down to level 1, so every level can point at the levels it upgrades into. Each line's level 1 is
 * wrapped in a build menu; the menus of one map set are handed the whole set and its icons, and
 * the spots receive their menus. Each level's stats come from the kind's base values times the
 * per-level factor tables.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using static Play.Prefabs;

namespace Play
{
	/// <summary>
	/// The tower prefabs: build spots, build menus for every map set, every tower level and branch,
	/// and their shells and effects, with the stats Unity's inspector held.
	/// </summary>
	static class Towers
	{
		/// <summary>
		/// Null until Build runs; CampaignSpot also marks that Build has already run.
		/// </summary>
		public static GameObject CampaignSpot, SkirmishSpot;

		/// <summary>Icon order of every build menu.</summary>
		static readonly string[] Kinds = { "arrow", "cannon", "fire", "water", "earth", "air", "support" };
		/// <summary>
		/// The campaign's build sets, paired by index with Variants.
		/// </summary>
		static readonly string[][] Sets =
		{
			new[] { "arrow", "cannon", "fire", "support" },
			new[] { "arrow", "cannon", "fire", "water", "support" },
			new[] { "arrow", "cannon", "fire", "water", "earth", "support" },
			Kinds,
		};
		/// <summary>
		/// Suffix of each set's menu names, e.g. ca_h_arrow_tower_g_map1 for set 0; the full set
		/// has none.
		/// </summary>
		static readonly string[] Variants = { "_map1", "_map2", "_map3", "" };

		struct Kind
		{
			public string Title, Attack, Description;
			public int Damage, Cost, AttackType;
			public float Cooldown, Range;
		}

		static readonly Dictionary<string, Kind> Stats = new Dictionary<string, Kind>
		{
			{ "arrow", new Kind { Title = "Arrow Tower", Attack = "Normal", Damage = 20, Cooldown = 0.8f, Range = 4, Cost = 40, Description = "Quick arrows at one creep." } },
			{ "cannon", new Kind { Title = "Cannon Tower", Attack = "Siege", Damage = 50, Cooldown = 2f, Range = 4, Cost = 60, Description = "Heavy cannonballs at one creep.", AttackType = 0 } },
			{ "fire", new Kind { Title = "Fire Tower", Attack = "Fire", Damage = 30, Cooldown = 1.2f, Range = 4, Cost = 60, Description = "Fire is good against Earth armour.", AttackType = 1 } },
			{ "water", new Kind { Title = "Water Tower", Attack = "Water", Damage = 30, Cooldown = 1.2f, Range = 4, Cost = 60, Description = "Water is good against Fire armour.", AttackType = 4 } },
			{ "earth", new Kind { Title = "Earth Tower", Attack = "Earth", Damage = 30, Cooldown = 1.2f, Range = 4, Cost = 60, Description = "Earth is good against Air armour.", AttackType = 2 } },
			{ "air", new Kind { Title = "Air Tower", Attack = "Air", Damage = 30, Cooldown = 1.2f, Range = 4, Cost = 60, Description = "Air is good against Water armour.", AttackType = 3 } },
			{ "support", new Kind { Title = "Support Tower", Attack = "None", Range = 4, Cost = 50, Description = "Slows creeps and strengthens towers nearby." } },
		};

		/// <summary>
		/// Indexed by level 1 to 4, entry 0 unused: a level 3 fire tower does 30 * 2.8 = 84 damage
		/// every 1.2 * 0.8 = 0.96 seconds at range 4 + 1 = 5.
		/// </summary>
		static readonly float[] DamageFactor = { 0, 1, 1.7f, 2.8f, 4.5f };
		static readonly float[] CooldownFactor = { 0, 1, 0.9f, 0.8f, 0.7f };
		static readonly float[] RangeBonus = { 0, 0, 0.5f, 1, 1 };
		/// <summary>What the upgrade from each level costs, as a multiple of the build cost.</summary>
		static readonly float[] UpgradeFactor = { 0, 1.5f, 2.25f, 3.5f, 0 };

		/// <summary>
		/// Filled by BuildShells before any tower is made; Tower assigns each shell to every field
		/// of its exact type.
		/// </summary>
		static readonly Dictionary<string, MonoBehaviour> shells = new Dictionary<string, MonoBehaviour>();
		static GameObject upgradeEffect, slowEffect;
		static readonly GUISkin skin = Scenes.Skin("VGS64");

		static Type Script(string name) { return typeof(ca_GameCore).Assembly.GetType(name, true); }

		/// <summary>Builds every tower prefab once; they outlive scene loads as assets do.</summary>
		public static void Build()
		{
			if (CampaignSpot != null)
				return;
			upgradeEffect = Effect("Tower_up", typeof(Tower_up_destroy));
			slowEffect = Effect("slow_effect", typeof(ca_skill_st_slow_debuff));
			BuildShells();

			CampaignSpot = Spot("ca_h_tf");
			SkirmishSpot = Spot("sk_h_tf");
			// One level 1 campaign tower per kind, shared by all four campaign menus.
			Dictionary<string, GameObject> first = Kinds.ToDictionary(k => k, k => Line("ca_h_", k, CampaignSpot));

			// The campaign's four sets, then the skirmish map's own full set, whose towers give its spot back.
			GameObject[][] menus = new GameObject[Sets.Length + 1][];
			for (int v = 0; v < Sets.Length; v++)
				menus[v] = Sets[v].Select(k => Menu("ca_h_" + k + "_tower_g" + Variants[v], k, first[k], CampaignSpot)).ToArray();
			// The skirmish lines are built anew against SkirmishSpot; only support takes sk_h_
			// names, the rest reuse the campaign names.
			menus[Sets.Length] = Kinds.Select(k => k == "support"
				? Menu("sk_h_support_tower_g", k, Line("sk_h_", k, SkirmishSpot), SkirmishSpot)
				: Menu("ca_h_" + k + "_tower_g", k, Line("ca_h_", k, SkirmishSpot), SkirmishSpot)).ToArray();
			for (int v = 0; v < menus.Length; v++)
				foreach (GameObject m in menus[v])
				{
					// GetComponent(m.name) finds the script Menu added, whose type is named like
					// its object; each menu gets its whole set, and the icons in the same order.
					Set(m.GetComponent(m.name), "towersG", menus[v]);
					Set(m.GetComponent(m.name), "icons", (v < Sets.Length ? Sets[v] : Kinds).Select(k => Scenes.Tex("icon_" + k)).ToArray());
				}

			// The campaign spot gets the first menu of each of its four sets, arrow in each; the
			// skirmish spot gets only the support menu, index 6 of Kinds.
			CampaignSpot.GetComponent<ca_h_tf>().towerG = menus.Take(Sets.Length).Select(set => set[0]).ToArray();
			SkirmishSpot.GetComponent<sk_h_tf>().towerG = new[] { menus[Sets.Length][6] };
		}

		static GameObject Spot(string name)
		{
			GameObject spot = GameObject.Prefab(name);
			BoxCollider box = spot.AddComponent<BoxCollider>();
			box.size = new Vector3(1.5f, 0.2f, 1.5f);
			// The spot's script gets the spot itself, in a field named after the script with a
			// leading underscore.
			Set(spot.AddComponent(Script(name)), "_" + name, spot);
			return spot;
		}

		static GameObject RangeCircle(GameObject parent)
		{
			GameObject circle = Child(parent, "Range_Circle", Vector3.zero);
			circle.AddComponent<range_circle>();
			circle.AddComponent<Renderer>();
			return circle;
		}

		static GameObject Menu(string name, string kind, GameObject firstLevel, GameObject spot)
		{
			GameObject menu = GameObject.Prefab(name);
			Component script = menu.AddComponent(Script(name));
			Set(script, "_ca_h_tf", spot);
			Set(script, "Range_Circle", RangeCircle(menu));
			// Set skips fields the script lacks, so only the field for this kind is filled.
			Set(script, "_ca_h_" + kind + "_tower", firstLevel);
			Set(script, "VGS64", skin);
			return menu;
		}

		/// <summary>A tower's whole line, built from the top level down; returns level 1.</summary>
		static GameObject Line(string prefix, string kind, GameObject spot)
		{
			// Only fire, water, earth and air split into two branches after level 1.
			bool branches = kind != "arrow" && kind != "cannon" && kind != "support";
			GameObject lv4 = Tower(prefix, kind, 4, "", spot);
			GameObject lv3 = Tower(prefix, kind, 3, "", spot, lv4);
			GameObject lv2 = Tower(prefix, kind, 2, "", spot, lv3);
			if (!branches)
				return Tower(prefix, kind, 1, "", spot, lv2);
			// Slots 1 and 2 hold each branch's level 2; slot 0 stays empty. A fire line's level 1
			// ends up with towers [spot, lv1, lv2, b1 lv2, b2 lv2].
			GameObject[] b = new GameObject[3];
			for (int i = 1; i <= 2; i++)
			{
				string branch = "_b" + i;
				GameObject top = Tower(prefix, kind, 4, branch, spot);
				b[i] = Tower(prefix, kind, 2, branch, spot, Tower(prefix, kind, 3, branch, spot, top));
			}
			GameObject lv1 = Tower(prefix, kind, 1, "", spot, lv2, b[1], b[2]);
			// For fire the icons are icon_fire, icon_fire_b1, icon_fire_lv2 and icon_fire_b2.
			Set(lv1.GetComponent(lv1.name), "towericons", new[] { "", "_b1", "", "_b2" }.Select((s, i) => Scenes.Tex("icon_" + kind + (i == 2 ? "_lv2" : s))).ToArray());
			return lv1;
		}

		static GameObject Tower(string prefix, string kind, int level, string branch, GameObject spot, params GameObject[] next)
		{
			// E.g. ca_h_fire_tower_lv3_b2; Script then looks up a type of exactly this name.
			string name = prefix + kind + "_tower_lv" + level + branch;
			Kind k = Stats[kind];
			GameObject t = GameObject.Prefab(name);
			bool support = kind == "support";
			t.layer = support ? 0 : 10;
			BoxCollider box = t.AddComponent<BoxCollider>();
			box.center = new Vector3(0, 1.5f, 0);
			box.size = new Vector3(1.2f, 3, 1.2f);
			t.AddComponent<AudioSource>();
			if (!support)
				t.AddComponent<ca_tower_accesor>();
			GameObject circle = RangeCircle(t);
			if (level == 4)
			{
				GameObject up = Child(t, "level_up", new Vector3(0, 3.5f, 0));
				up.AddComponent<level_up>();
				up.AddComponent<Renderer>();
			}
			if (branch == "_b1")
			{
				GameObject place = Child(t, "h_tower_place", new Vector3(0, 2.5f, 0));
				place.AddComponent<h_tower_place>();
				place.AddComponent<ParticleSystem>();
				Child(place, "h_tower_place_2", new Vector3(0, 2.5f, 0)).AddComponent<h_tower_place_2>();
			}
			Component s = t.AddComponent(Script(name));

			// The beam branch trades damage for speed: a level 4 fire beam does 30 * 4.5 / 4 =
			// 33.75, stored as 34, every 0.3 seconds.
			float damage = k.Damage * DamageFactor[level], cooldown = (float)Math.Round(k.Cooldown * CooldownFactor[level], 2);
			if (branch == "_b1")
			{
				damage /= 4;
				cooldown = 0.3f;
			}
			// Build cost plus every upgrade paid to reach this level: arrow level 3 is 40 + 60 +
			// 90 = 190, so it sells for 95.
			int spent = k.Cost;
			for (int l = 1; l < level; l++)
				spent += Mathf.RoundToInt(k.Cost * UpgradeFactor[l]);
			Set(s, "VGS64", skin);
			// Level 4 shows IV, lower levels repeat I, as in Fire Tower III (Shells).
			Set(s, "tname", k.Title + " " + (level == 4 ? "IV" : new string('I', level)) + (branch == "_b1" ? " (Beam)" : branch == "_b2" ? " (Shells)" : ""));
			Set(s, "attack_type_str", k.Attack);
			Set(s, "targets_av", "Ground");
			Set(s, "AoE", branch == "_b2" || kind == "cannon" && level == 4 ? "Yes" : "No");
			Set(s, "tdesc", k.Description);
			Set(s, "attack_type", k.AttackType);
			Set(s, "damage", Mathf.RoundToInt(damage));
			Set(s, "AttackCD", cooldown);
			float range = k.Range + RangeBonus[level];
			Set(s, "range", range);
			Set(s, "price_lv1", k.Cost);
			// The cost of the next upgrade; level 4 has factor 0, so its price is 0.
			Set(s, "price", Mathf.RoundToInt(k.Cost * UpgradeFactor[level]));
			Set(s, "sellprice", spent / 2);
			// The earth quake lands at the tower, so it reaches as far as the tower aims; other blasts land at the creep.
			Set(s, "boom_range", kind == "earth" ? (int)Math.Ceiling(range) : 2);
			Set(s, "exp_max", 10);
			Set(s, "Range_Circle", circle);
			// The spot first, then the tower itself, then the levels it upgrades into.
			Set(s, "towers", new[] { spot, t }.Concat(next).ToArray());
			Set(s, "fx", new[] { upgradeEffect.GetComponent<ParticleEmitter>() });
			Set(s, "skillicons", Enumerable.Range(0, 4).Select(i => Scenes.Tex("skill_" + kind + i)).ToArray());
			Set(s, "slow_effect", slowEffect);
			// What a support tower's Start shows, without the gifts: 10% more damage, speed and slowing
			// a level from 10%, and one more point of armour reduced.
			foreach (string percent in new[] { "damage_inc_string", "AtkSpd_inc_string", "slowing_string" })
				Set(s, percent, 5 + 5 * level);
			// At level 3 each percentage above is 20 and this is 3.
			Set(s, "armor_reduce_string", level);
			// SetBySuffix sets only fields whose type accepts the value, so the clip pair and the
			// single clip land in different fields.
			SetBySuffix(s, "_sounds", new[] { Clip(kind + "_shot"), Clip(kind + "_upgrade") });
			SetBySuffix(s, "_shoot", Clip(kind + "_shot"));
			foreach (KeyValuePair<string, MonoBehaviour> shell in shells)
				SetByType(s, shell.Value.GetType(), shell.Value);
			return t;
		}

		static void BuildShells()
		{
			// Support has no shell; arrow and cannon get only their plain shell, while the four
			// elements also get a b2 shell linked to its boom, both with boom_range 2.
			foreach (string kind in Kinds.Take(6))
			{
				MonoBehaviour p = Shell("ca_h_" + kind + "_p");
				if (kind == "fire")
					Set(p, "ignite_effect", Effect("ignite_effect", typeof(ca_skill_ft_ignite_debuff)));
				if (kind == "arrow" || kind == "cannon")
					continue;
				MonoBehaviour boom = Shell("ca_h_" + kind + "_p_b2_boom");
				MonoBehaviour b2 = Shell("ca_h_" + kind + "_p_b2");
				Set(b2, "boom", boom);
				Set(b2, "boom_range", 2);
				Set(boom, "boom_range", 2);
			}
		}

		static MonoBehaviour Shell(string name)
		{
			GameObject p = GameObject.Prefab(name);
			p.AddComponent<Renderer>();
			MonoBehaviour s = (MonoBehaviour)p.AddComponent(Script(name));
			// A later shell of the same name replaces the earlier entry.
			shells[name] = s;
			return s;
		}
	}
}
