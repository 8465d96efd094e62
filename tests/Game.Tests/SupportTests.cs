/*
 * Exercises the support tower and the skirmish maps through the harness. Skirmish opens the first
 * skirmish map and closes its first window. Support finds the one support tower and returns its
 * component whose type name is the object's name without "(Clone)". Get reads a public field of
 * that component by reflection, so prices, boosts and sell values are checked against the tower's
 * own numbers. Effects are read from creep speed and armour and from the ca_tower_accesor on each
 * boosted tower.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class SupportTests
	{


		static Game Skirmish()
		{
			Game game = new Game().Start();
			game.Click("Singleplayer");
			game.Click("Skirmish");
			game.Click("FIGHT!!!");
			game.Click("OK");
			return game;
		}

		static MonoBehaviour Support(Game game)
		{
			// Single throws unless exactly one support tower stands;
			// ca_h_support_tower_lv2(Clone), for instance, is read through its
			// ca_h_support_tower_lv2 component.
			return Engine.Objects.Where(o => o.name.Contains("support_tower_lv")).Select(o => o.GetComponent(o.name.Replace("(Clone)", "")) as MonoBehaviour).Single();
		}

		/// <summary>
		/// GetField finds only public fields; an unknown name yields null and so an exception, and
		/// the cast throws on a field of another type.
		/// </summary>
		static T Get<T>(MonoBehaviour tower, string field) { return (T)tower.GetType().GetField(field).GetValue(tower); }

		[Fact]
		public void SupportTowersAreBuiltFromTheCampaignAndSkirmishMenusForTheirPrice()
		{
			using (Game game = Game.Map4())
			{
				game.Tap("spot1");
				// On the campaign spot the support tower is icon 6; the skirmish spot opens on it
				// with no icon click.
				game.ClickIcon(6);
				Assert.Contains("Support Tower I", game.Screen);
				int gold = ca_GameCore.gold;
				game.Click("BUILD");
				MonoBehaviour tower = Support(game);
				Assert.Equal("ca_h_support_tower_lv1(Clone)", tower.name);
				Assert.Equal(gold - Get<int>(tower, "price_lv1"), ca_GameCore.gold);
			}
			using (Game game = Skirmish())
			{
				Assert.Equal("sk_map1", game.Scene);
				game.Tap("spot1");
				Assert.Contains("Support Tower I", game.Screen);
				game.Click("BUILD");
				MonoBehaviour tower = Support(game);
				Assert.Equal("sk_h_support_tower_lv1(Clone)", tower.name);
				Assert.Equal(100 - Get<int>(tower, "price_lv1"), ca_GameCore.gold);
			}
		}

		[Fact]
		public void ThePulseSlowsAndUnarmoursCreepsInRangeForFourSecondsAndAStrongerTowerTakesOver()
		{
			using (Game game = Game.Map4())
			{
				game.Tap("spot1");
				game.ClickIcon(6);
				game.Click("BUILD");
				ca_creep_params creep = game.Creep("Golem", Game.Near);
				// A speed of 2 keeps the factors plain: one level-1 pulse leaves 1.8 and one point
				// less armour.
				creep.moveSpeed = 2;
				float armor = creep.armor;
				game.Wait(0.7f);
				Assert.Equal(2 * 0.9f, creep.moveSpeed, 3);
				Assert.Equal(armor - 1, creep.armor, 3);
				Assert.NotEmpty(game.Objects("slow_effect(Clone)"));

				game.Tap("spot4");
				game.ClickIcon(6);
				game.Click("BUILD");
				// Upgrading the first tower lets the stronger pulse take over rather than stack: 2
				// * 0.85 = 1.7, not 2 * 0.9 * 0.85 = 1.53, and two points of armour come off.
				game.Tap("ca_h_support_tower_lv1(Clone)");
				game.Click("UPGRADE");
				game.Click("CLOSE");
				Assert.True(game.WaitFor(() => creep.GetComponent<ca_skill_st_slow>().slow > 0.11f, 3));
				Assert.Equal(2 * 0.85f, creep.moveSpeed, 3);
				Assert.Equal(armor - 2, creep.armor, 3);

				foreach (string tower in new[] { "ca_h_support_tower_lv1(Clone)", "ca_h_support_tower_lv2(Clone)" })
				{
					game.Tap(tower);
					game.Click("SELL");
				}
				// With both towers sold, 4.1 s passes the four seconds the effect lasts, so speed
				// and armour are restored and the slow component and its effect object are gone.
				game.Wait(4.1f);
				Assert.Equal(2, creep.moveSpeed, 3);
				Assert.Equal(armor, creep.armor, 3);
				Assert.Null(creep.GetComponent<ca_skill_st_slow>());
				Assert.Empty(game.Objects("slow_effect(Clone)"));
			}
		}

		[Fact]
		public void TowersInRangeShootHarderAndFaster()
		{
			using (Game game = Game.Map4())
			{
				game.Tap("spot1");
				// Without an icon click the campaign spot builds an arrow tower.
				game.Click("BUILD");
				ca_h_arrow_tower_lv1 arrow = game.Find<ca_h_arrow_tower_lv1>();
				ca_tower_accesor boost = arrow.GetComponent<ca_tower_accesor>();
				Assert.Equal(arrow.damage, boost.Damage);
				game.BuildSupport("spot2");
				// Damage rises by a tenth and is rounded, so 13 would become 14.3 and then 14,
				// while reload time becomes 0.9 of the tower's own.
				Assert.Equal(Mathf.RoundToInt(arrow.damage * 1.1f), boost.Damage);
				Assert.Equal(arrow.AttackCD * 0.9f, boost.AttackCD, 3);
				ca_creep_params creep = game.Creep("Goblin", Game.Near);
				Assert.True(game.WaitFor(() => creep.curHP < creep.maxHP, 3));
				Assert.Equal(boost.Damage, creep.maxHP - creep.curHP);
			}
			// A sold support tower takes its boosts back from every tower in its range.
			using (Game game = Game.Map4())
			{
				foreach (string spot in new[] { "spot2", "spot3" })
				{
					game.Tap(spot);
					game.Click("BUILD");
				}
				game.BuildSupport("spot1");
				// Both arrow towers carry an accessor and stand in the support tower's range.
				ca_tower_accesor[] boosted = Engine.Objects.Select(o => o.GetComponent<ca_tower_accesor>()).Where(c => c != null).ToArray();
				Assert.Equal(2, boosted.Length);
				Assert.All(boosted, b => Assert.True(b.Damage > b.towerDamage && b.AttackCD < b.tower_AttackCD));
				game.Tap(Support(game).name);
				game.Click("SELL");
				game.Wait(1.5f);
				Assert.All(boosted, b => Assert.True(b.Damage == b.towerDamage && b.AttackCD == b.tower_AttackCD));
			}
		}

		[Fact]
		public void GiftsFromThePopularityWindowStrengthenTheCampaignSupportTower()
		{
			using (Game game = Game.Map4())
			{
				// What the first gift of the popularity window saves (sent in MenuTests).
				PlayerPrefs.SetFloat("Damage_inc_b", 0.01f);
				game.Tap("spot1");
				game.Click("BUILD");
				game.Tap("spot2");
				game.ClickIcon(6);
				game.Click("BUILD");
				MonoBehaviour tower = Support(game);
				// The tower's own 0.1 plus the stored 0.01 gives 0.11, so after a pulse the arrow
				// tower's damage is multiplied by 1.11.
				Assert.Equal(0.11f, Get<float>(tower, "Damage_inc"), 3);
				game.Wait(0.7f);
				Assert.Equal(Mathf.RoundToInt(game.Find<ca_h_arrow_tower_lv1>().damage * 1.11f), game.Find<ca_tower_accesor>().Damage);
			}
		}

		[Fact]
		public void SupportTowersUpgradeToLevelFourAndSellInCampaignAndSkirmish()
		{
			using (Game game = Game.Map4())
			{
				game.Tap("spot1");
				game.ClickIcon(6);
				game.Click("BUILD");
				game.Tap("ca_h_support_tower_lv1(Clone)");
				for (int level = 2; level <= 4; level++)
				{
					game.Click("UPGRADE");
					Assert.Equal("ca_h_support_tower_lv" + level + "(Clone)", Support(game).name);
				}
				int gold = ca_GameCore.gold;
				// The sell price is read before SELL; the spot returns as one ca_h_tf(Clone).
				int sell = Get<int>(Support(game), "sellprice");
				game.Click("SELL");
				Assert.Equal(gold + sell, ca_GameCore.gold);
				Assert.Single(game.Objects("ca_h_tf(Clone)"));
			}
			using (Game game = Skirmish())
			{
				// Enough gold for every step; each upgrade costs the price field of the level
				// being left, read before the click.
				ca_GameCore.gold = 100000;
				game.Tap("spot1");
				game.Click("BUILD");
				game.Tap("sk_h_support_tower_lv1(Clone)");
				for (int level = 2; level <= 4; level++)
				{
					int gold = ca_GameCore.gold, price = Get<int>(Support(game), "price");
					game.Click("UPGRADE");
					Assert.Equal("sk_h_support_tower_lv" + level + "(Clone)", Support(game).name);
					Assert.Equal(gold - price, ca_GameCore.gold);
				}
				game.Click("SELL");
				Assert.Single(game.Objects("sk_h_tf(Clone)"));
			}
		}

		[Fact]
		public void OnASkirmishMapCloseAndSellGiveBackASpotThatOpensTheSkirmishMenus()
		{
			using (Game game = Skirmish())
			{
				ca_GameCore.gold = 1000;
				game.Tap("spot1");
				game.ClickIcon(0);
				Assert.Contains("Arrow Tower I", game.Screen);
				// CLOSE gives back the spot as sk_h_tf(Clone), which opens the skirmish menu on
				// the support tower again.
				game.Click("CLOSE");
				game.Tap("sk_h_tf(Clone)");
				Assert.Contains("Support Tower I", game.Screen);
				game.ClickIcon(0);
				game.Click("BUILD");
				// The arrow tower keeps its campaign name on the skirmish map.
				game.Tap("ca_h_arrow_tower_lv1(Clone)");
				game.Click("SELL");
				game.Tap("sk_h_tf(Clone)");
				game.ClickIcon(0);
				game.ClickIcon(6);
				Assert.Single(game.Objects("sk_h_support_tower_g(Clone)"));
			}
		}

		[Fact]
		public void SkirmishRunsWavesAndReturnsToTheMenuAfterTheSixtieth()
		{
			using (Game game = new Game().Start())
			{
				game.Click("Singleplayer");
				game.Click("Skirmish");
				game.Click("-->");
				game.Click("FIGHT!!!");
				Assert.Equal("sk_map2", game.Scene);
				Assert.Contains("Name: Goblin", game.Screen);
				game.Click("OK");
				Assert.Contains("Wave: 0/60", game.Screen);
				game.Click("Start");
				game.Wait(2);
				Assert.NotEmpty(game.Objects("ca_Creep1(Clone)"));
				// Jumping to wave 60, zeroing the enemy count and destroying the live creeps ends
				// the last wave, after which the game must reach the main menu within 10 s.
				Camera.main.GetComponent<ca_GameCore>().Wave = 60;
				ca_GameCore.enemycounter = 0;
				foreach (GameObject creep in game.Objects("ca_Creep1(Clone)"))
					UnityEngine.Object.Destroy(creep);
				Assert.True(game.WaitFor(() => game.Scene == "MainMenu", 10));
			}
		}
	}
}
