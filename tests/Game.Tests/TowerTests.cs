/*
 * Builds, upgrades, sells and fights each tower kind on campaign map 4, naming kinds in the order
 * of Kinds, which is also their icon order in the build menu. The helpers share one spot: Build
 * taps spot1, Tower expects exactly one tower standing, Sell renames the freed spot to spot1
 * again, and Upgrade and Learn work on whatever Tower finds, so a tower is sold before the next
 * one is built. Field reads numeric fields by reflection. Damage checks compare a creep's lost
 * health with the tower's damage less the armour share, times the element multiplier.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>Cannon and the elemental towers on map 4, whose spots open the full build menus.</summary>
	public class TowerTests
	{
		/// <summary>
		/// A kind's index is its icon number, so earth is icon 4 and support is icon 6.
		/// </summary>
		static readonly string[] Kinds = { "arrow", "cannon", "fire", "water", "earth", "air", "support" };


		/// <summary>Builds the kind on spot1 through its menu icon; the new tower's window is closed.</summary>
		static MonoBehaviour Build(Game game, string kind)
		{
			game.Tap("spot1");
			game.ClickIcon(Array.IndexOf(Kinds, kind));
			game.Click("BUILD");
			return Tower(game);
		}

		/// <summary>Sells the tower through its window; the spot it leaves is named spot1 again for the next Build.</summary>
		static void Sell(Game game, MonoBehaviour tower)
		{
			game.Tap(tower.name);
			game.Click("SELL");
			game.Objects("ca_h_tf(Clone)")[0].name = "spot1";
		}

		static MonoBehaviour Tower(Game game)
		{
			// Single throws unless exactly one object's name holds "_tower_lv", a support tower
			// included; the component is found by the clone name without "(Clone)".
			return Engine.Objects.Where(o => o.name.Contains("_tower_lv")).Select(o => o.GetComponent(o.name.Replace("(Clone)", "")) as MonoBehaviour).Single();
		}

		/// <summary>From level 1 up the line ("", "b1" or "b2") to the level, 4 unless given; the window is closed.</summary>
		static MonoBehaviour Upgrade(Game game, string kind, string line, int level = 4)
		{
			game.Tap(Tower(game).name);
			game.Click("UPGRADE");
			// Arrow and cannon reach level 2 on the first UPGRADE; the other kinds open the branch
			// window, where blank 1 picks b1, blank 2 the main line and blank 3 b2. The loop then
			// clicks once per level from 3 on: twice for level 4, not at all for level 2.
			if (kind != "arrow" && kind != "cannon")
			{
				game.ClickBlank(line == "b1" ? 1 : line == "" ? 2 : 3);
				game.Click("Upgrade");
			}
			for (int next = 3; next <= level; next++)
				game.Click("UPGRADE");
			game.Click("CLOSE");
			return Tower(game);
		}

		/// <summary>
		/// Convert.ToInt32 takes int and float fields alike and rounds a float to the nearest whole
		/// number.
		/// </summary>
		static int Field(MonoBehaviour tower, string name) { return Convert.ToInt32(tower.GetType().GetField(name).GetValue(tower)); }

		[Fact]
		public void EveryIconSwitchesToItsTowerOnEveryMap()
		{
			// Row map - 1 lists, in icon order, the towers that map offers.
			string[][] sets =
			{
				new[] { "Arrow", "Cannon", "Fire", "Support" },
				new[] { "Arrow", "Cannon", "Fire", "Water", "Support" },
				new[] { "Arrow", "Cannon", "Fire", "Water", "Earth", "Support" },
				new[] { "Arrow", "Cannon", "Fire", "Water", "Earth", "Air", "Support" },
			};
			for (int map = 1; map <= 4; map++)
				using (Game game = new Game().Start().Campaign(map))
				{
					// Map 1 starts with the tutorial, the others with a window closed by OK; one
					// more OK follows on every map.
					if (map == 1)
						game.Tutorial();
					else
						game.Click("OK");
					game.Click("OK");
					string[] set = sets[map - 1];
					// Every ordered pair of icons is tried, including each icon with itself.
					for (int from = 0; from < set.Length; from++)
						for (int to = 0; to < set.Length; to++)
						{
							// After the first CLOSE, when no spot2 remains, the spot is tapped as
							// ca_h_tf(Clone).
							game.Tap(game.Objects("spot2").Length > 0 ? "spot2" : "ca_h_tf(Clone)");
							game.ClickIcon(from);
							game.ClickIcon(to);
							// Newlines on the screen become a backslash and n, matching the
							// backslash-n in the expected text, so "Tower I" must end its line and
							// "Tower II" cannot match.
							Assert.Contains(set[to] + " Tower I\\n", game.Screen.Replace("\n", "\\n"));
							game.Click("CLOSE");
						}
				}
		}

		[Fact]
		public void EachTypeIsBuiltForItsPrice()
		{
			// Skip and Take leave cannon through air.
			using (Game game = Game.Map4())
				foreach (string kind in Kinds.Skip(1).Take(5))
				{
					int gold = ca_GameCore.gold;
					MonoBehaviour tower = Build(game, kind);
					Assert.Equal("ca_h_" + kind + "_tower_lv1(Clone)", tower.name);
					Assert.Equal(gold - Field(tower, "price_lv1"), ca_GameCore.gold);
					Sell(game, tower);
					game.Wait(0.1f);
				}
		}

		[Fact]
		public void EachElementDealsItsTableAgainstTheArmourLessTheArmoursShare()
		{
			// kind, creep, multiplier: fire x2 on earth armour and x0.5 on water, water x2 on fire,
			// earth x2 on air, air x2 on water, cannon x1.
			object[][] cases =
			{
				new object[] { "fire", "Golem", 2f }, new object[] { "fire", "Elementess", 0.5f }, new object[] { "water", "Hellhound", 2f },
				new object[] { "earth", "Harpy", 2f }, new object[] { "air", "Elementess", 2f }, new object[] { "cannon", "Goblin", 1f },
			};
			using (Game game = Game.Map4())
				foreach (object[] c in cases)
				{
					MonoBehaviour tower = Build(game, (string)c[0]);
					ca_creep_params creep = game.Creep((string)c[1], Game.Near);
					Assert.True(game.WaitFor(() => creep.curHP < creep.maxHP, 5));
					int damage = Field(tower, "damage");
					// With damage 20, armor_p 0.25 and a multiplier of 2, the creep must lose (20
					// - 5) * 2 = 30.
					Assert.Equal(Mathf.RoundToInt((damage - damage * creep.armor_p) * (float)c[2]), creep.maxHP - creep.curHP);
					Sell(game, tower);
					// The creep is removed so the next case waits on a new one.
					UnityEngine.Object.Destroy(creep.gameObject);
					game.Wait(0.1f);
				}
		}

		[Fact]
		public void AtSpeedTwoEachShotAndShellHitsOnce()
		{
			using (Game game = Game.Map4())
			{
				game.Click("Speed: 1");
				// Take(6) covers arrow through air; arrow and cannon are tried on the main line
				// only, the other kinds also on b2 at level 2.
				foreach (string kind in Kinds.Take(6))
					foreach (string line in kind == "arrow" || kind == "cannon" ? new[] { "" } : new[] { "", "b2" })
					{
						MonoBehaviour tower = Build(game, kind);
						if (line == "b2")
							tower = Upgrade(game, kind, line, 2);
						// A Goblin has no armour, so one hit takes the tower's damage. Among the three
						// places, each shot lands in a frame's first step and in its second.
						foreach (float x in new[] { 0, 0.3f, 0.6f })
						{
							ca_creep_params creep = game.Creep("Goblin", Game.Near + new Vector3(x, 0, 0));
							Assert.True(game.WaitFor(() => creep.curHP < creep.maxHP, 5, 0.02f));
							Assert.True(Field(tower, "damage") == creep.maxHP - creep.curHP, tower.name);
							// Exactly one hit's worth of health may go and at most one b2 blast
							// object may stand, so no shot or shell counts twice at this speed.
							Assert.True(game.Objects("ca_h_" + kind + "_p_b2_boom").Length <= 1, tower.name);
							UnityEngine.Object.Destroy(creep.gameObject);
							game.Wait(3);
						}
						Sell(game, tower);
					}
			}
		}

		[Fact]
		public void EarthTowersThatAnswerAFingerAtRestOpenAgainWhenTapped()
		{
			using (Game game = Game.Map4())
				foreach (string line in new[] { "", "b1", "b2" })
				{
					Build(game, "earth");
					// The main line goes to level 3 and each branch to level 2.
					MonoBehaviour tower = Upgrade(game, "earth", line, line == "" ? 3 : 2);
					Assert.Equal("ca_h_earth_tower_" + (line == "" ? "lv3" : "lv2_" + line) + "(Clone)", tower.name);
					Sell(game, tower);
				}
		}

		[Fact]
		public void UpgradeOpensTheBranchWindowWhoseChoicesBuildTheirLines()
		{
			using (Game game = Game.Map4())
			{
				MonoBehaviour tower = Build(game, "water");
				game.Tap(tower.name);
				game.Click("UPGRADE");
				Assert.Contains("texture icon_water_b1", game.Screen);
				// CANCEL returns to the level-1 window; blank 3 then buys b2 for the level-1
				// tower's price field and shows its shells.
				game.Click("CANCEL");
				Assert.Contains("Water Tower I\n", game.Screen);
				game.Click("UPGRADE");
				int gold = ca_GameCore.gold;
				game.ClickBlank(3);
				game.Click("Upgrade");
				Assert.Equal(gold - Field(tower, "price"), ca_GameCore.gold);
				Assert.Single(game.Objects("ca_h_water_tower_lv2_b2(Clone)"));
				Assert.Contains("(Shells)", game.Screen);
			}
		}

		[Fact]
		public void ABeamBurnsItsTargetWhileInRangeAndStopsWithoutOne()
		{
			using (Game game = Game.Map4())
			{
				Build(game, "fire");
				MonoBehaviour tower = Upgrade(game, "fire", "b1");
				Assert.Equal("ca_h_fire_tower_lv4_b1(Clone)", tower.name);
				ca_creep_params creep = game.Creep("Goblin", Game.Near);
				game.Wait(1);
				float hp = creep.curHP;
				// With the creep in range the beam emits, plays its sound and points along +x
				// toward it; 0.2 s after the creep is destroyed, both emission and sound have
				// stopped.
				Assert.True(tower.GetComponentInChildren<h_tower_place>().particleSystem.enableEmission);
				Assert.True(tower.audio.isPlaying);
				Vector3 beam = tower.GetComponentInChildren<h_tower_place_2>().transform.forward;
				Assert.True(beam.x > 0.1f && Math.Abs(beam.z) < 0.05f, "the beam turns at the creep");
				game.Wait(1);
				Assert.True(creep.curHP < hp);
				UnityEngine.Object.Destroy(creep.gameObject);
				game.Wait(0.2f);
				Assert.False(tower.GetComponentInChildren<h_tower_place>().particleSystem.enableEmission);
				Assert.False(tower.audio.isPlaying);
			}
		}

		[Fact]
		public void AShellsBlastHitsEveryLiveCreepWithinItsRange()
		{
			using (Game game = Game.Map4())
			{
				Build(game, "earth");
				Upgrade(game, "earth", "b2");
				// The earth quake lands at the tower on spot1 (0, 0, 3); these creeps stand on the path.
				ca_creep_params first = game.Creep("Goblin", new Vector3(0, 0, 0));
				ca_creep_params beside = game.Creep("Goblin", new Vector3(2, 0, 6));
				ca_creep_params far = game.Creep("Goblin", new Vector3(-6, 0, 0));
				// From (0, 0, 3) the three creeps stand 3, about 3.6 and about 6.7 away, so the
				// checks put the blast's reach between 3.6 and 6.7.
				Assert.True(game.WaitFor(() => first.curHP < first.maxHP, 5));
				game.Wait(0.1f);
				Assert.True(beside.curHP < beside.maxHP);
				Assert.Equal(far.maxHP, far.curHP);
			}
		}

		[Fact]
		public void EveryLineUpgradesToLevelFourAndSells()
		{
			// Cannon has only its main line; the others are taken up all three.
			using (Game game = Game.Map4())
				foreach (string kind in Kinds.Skip(1).Take(5))
					foreach (string line in kind == "cannon" ? new[] { "" } : new[] { "", "b1", "b2" })
					{
						Build(game, kind);
						MonoBehaviour top = Upgrade(game, kind, line);
						Assert.Equal("ca_h_" + kind + "_tower_lv4" + (line == "" ? "" : "_" + line) + "(Clone)", top.name);
						int gold = ca_GameCore.gold;
						Sell(game, top);
						// Gold must rise by exactly the top tower's sellprice.
						Assert.Equal(gold + Field(top, "sellprice"), ca_GameCore.gold);
					}
		}
	
		/// <summary>A level-4 tower of the line built on spot1 that has learnt the skill.</summary>
		static MonoBehaviour Skilled(Game game, string kind, string line, int skill)
		{
			Build(game, kind);
			MonoBehaviour tower = Upgrade(game, kind, line);
			Learn(game, tower, skill);
			return tower;
		}

		/// <summary>Full experience, then Learn Skill, the skill's icon, Learn.</summary>
		static void Learn(Game game, MonoBehaviour tower, int skill)
		{
			// Experience is set to exp_max so the Learn button is offered.
			tower.GetType().GetField("exp").SetValue(tower, Field(tower, "exp_max"));
			game.Tap(tower.name);
			game.Click("Learn");
			// The skill buttons come first in the window, blank or showing their icon.
			game.Click("#" + GUI.LastPass.Where(e => e.Clickable && e.Window == 0).ElementAt(skill - 1).Number);
			game.Click("Learn");
			Assert.Equal(skill, Field(tower, "skill"));
			game.Click("CLOSE");
		}

		[Fact]
		public void EachLinesFirstSkillPutsItsDebuffOnTheTargetAndTheDebuffEnds()
		{
			object[][] cases =
			{
				new object[] { "cannon", "", typeof(ca_skill_ct_slowing) },
				new object[] { "fire", "", typeof(ca_skill_ft_ignite) }, new object[] { "fire", "b1", typeof(ca_skill_ft_melt_armor) },
				new object[] { "fire", "b2", typeof(ca_skill_ft_blind) },
				new object[] { "water", "", typeof(ca_skill_wt_spin) }, new object[] { "water", "b1", typeof(ca_skill_wt_spiner) },
				new object[] { "water", "b2", typeof(ca_skill_wt_hurl) },
				new object[] { "earth", "", typeof(ca_skill_et_petrifaction) }, new object[] { "earth", "b1", typeof(ca_skill_et_slow) },
				new object[] { "earth", "b2", typeof(ca_skill_et_fracture) },
				new object[] { "air", "", null }, new object[] { "air", "b1", null }, new object[] { "air", "b2", null },
			};
			using (Game game = Game.Map4())
			{
				foreach (object[] c in cases)
				{
					MonoBehaviour tower = Skilled(game, (string)c[0], (string)c[1], 1);
					ca_creep_params creep = game.Creep("Goblin", Game.Near);
					Type debuff = (Type)c[2];
					// The air lines leave no debuff component, so their hit is the first knockback
					// flag.
					Func<bool> hit = () => debuff == null ? creep.knockback[0] : creep.GetComponent(debuff) != null;
					// The skill gets up to 60 s to fire; after the sale its debuff must end within
					// 5 s.
					Assert.True(game.WaitFor(hit, 60), tower.name);
					Sell(game, tower);
					Assert.True(game.WaitFor(() => !hit(), 5), tower.name);
					UnityEngine.Object.Destroy(creep.gameObject);
				}

				// A creep killed while the earth beam slows it stays still when the slow ends.
				Skilled(game, "earth", "b1", 1);
				ca_creep_params slowed = game.Creep("Goblin", Game.Near);
				slowed.moveSpeed = 2;
				Assert.True(game.WaitFor(() => slowed.GetComponent<ca_skill_et_slow>() != null, 5, 0.02f));
				// The creep's whole current health goes to AdjustCurrentHealth; 2.5 s later the
				// slow has ended, yet the speed stays 0 instead of returning to 2.
				slowed.AdjustCurrentHealth((int)slowed.curHP);
				game.Wait(2.5f);
				Assert.Null(slowed.GetComponent<ca_skill_et_slow>());
				Assert.Equal(0, slowed.moveSpeed);
			}
		}

		[Fact]
		public void ASupportTowerRaisesABeamsDamageButNotItsReloadTime()
		{
			foreach (string kind in new[] { "fire", "water", "earth" })
				using (Game game = Game.Map4())
				{
					MonoBehaviour beam = Skilled(game, kind, "b1", 1);
					game.BuildSupport("spot2");
					ca_tower_accesor boost = beam.GetComponent<ca_tower_accesor>();
					// Through its accessor the beam deals more than its own damage, and one hit
					// takes that boosted damage less the Goblin's armour share.
					Assert.True(boost.Damage > Field(beam, "damage"));
					ca_creep_params creep = game.Creep("Goblin", Game.Near);
					Assert.True(game.WaitFor(() => creep.curHP < creep.maxHP, 3, 0.02f));
					Assert.Equal(Mathf.RoundToInt(boost.Damage - boost.Damage * creep.armor_p), creep.maxHP - creep.curHP);
				}
			using (Game game = Game.Map4())
			{
				Build(game, "air");
				ca_h_air_tower_lv3_b1 air = (ca_h_air_tower_lv3_b1)Upgrade(game, "air", "b1", 3);
				game.BuildSupport("spot2");
				// The accessor's reload is lower, yet the window shows the tower's own AttackCD
				// both before and inside the brackets.
				Assert.True(air.GetComponent<ca_tower_accesor>().AttackCD < air.AttackCD);
				game.Tap(air.name);
				Assert.Contains("Reload Time: " + air.AttackCD + "(" + air.AttackCD + ")", game.Screen);
			}
		}

		[Fact]
		public void FragmentationSlowsTheBlastAndHurtsTheTargetWithItsOwnArmour()
		{
			using (Game game = Game.Map4())
			{
				MonoBehaviour cannon = Skilled(game, "cannon", "", 1);
				ca_creep_params golem = game.Creep("Golem", Game.Near);
				// The goblin stands 1.5 further along z. At the first hit the golem loses the
				// cannon's damage less its armour share and the goblin loses nothing, yet both
				// carry the slowing component.
				ca_creep_params goblin = game.Creep("Goblin", Game.Near + new Vector3(0, 0, 1.5f));
				Assert.True(game.WaitFor(() => golem.curHP < golem.maxHP || goblin.curHP < goblin.maxHP, 5));
				int damage = Field(cannon, "damage");
				Assert.Equal(Mathf.RoundToInt(damage - damage * golem.armor_p), golem.maxHP - golem.curHP);
				Assert.Equal(goblin.maxHP, goblin.curHP);
				Assert.NotNull(golem.GetComponent<ca_skill_ct_slowing>());
				Assert.NotNull(goblin.GetComponent<ca_skill_ct_slowing>());
			}
		}

		[Fact]
		public void ARepeatedIgniteKeepsTheCreepBurning()
		{
			using (Game game = Game.Map4())
			{
				Skilled(game, "fire", "", 1);
				ca_creep_params creep = game.Creep("Goblin", Game.Near);
				// Shells are tracked until Unity reports them destroyed; a gone shell with a roll
				// of 10 or less counts as an ignite, and one within 4.3 s of the last ignite
				// counts as a refresh.
				var shells = new System.Collections.Generic.HashSet<ca_h_fire_p>();
				float lastIgnite = -100;
				int refreshed = 0;
				for (int frame = 0; frame < 2500; frame++)
				{
					game.Driver.Frames(1);
					foreach (ca_h_fire_p shell in shells.Where(p => p == null).ToList())
					{
						shells.Remove(shell);
						if (shell.roll <= 10)
						{
							if (Time.time - lastIgnite < 4.3f)
								refreshed++;
							lastIgnite = Time.time;
						}
					}
					shells.UnionWith(game.Objects("ca_h_fire_p(Clone)").Select(o => o.GetComponent<ca_h_fire_p>()));
					float since = Time.time - lastIgnite;
					bool burning = creep.GetComponent<ca_skill_ft_ignite>() != null;
					// Ignites at 10 s and 13 s, say, require burning from 13.1 s to 17.4 s and
					// none after 17.7 s.
					if (since > 0.1f && since < 4.4f)
						Assert.True(burning, "burning " + since + " s after the last ignite");
					if (since > 4.7f)
						Assert.False(burning);
				}
				// At least one refresh must occur within the 2500 frames.
				Assert.True(refreshed > 0);
			}
		}
	}
}
