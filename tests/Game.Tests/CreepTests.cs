using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The creeps' abilities, on creeps put on map 5's road from its wave list.</summary>
	public class CreepTests
	{
		static Game Map5()
		{
			return new Game().Start().Level(5);
		}

		static ca_creep_params Spawn(Game game, string name)
		{
			ca_Spawner spawner = game.Find<ca_Spawner>();
			GameObject prefab = spawner.ca_Spawns.First(p => p.GetComponent<ca_creep_params>().creepname == name);
			GameObject creep = (GameObject)Object.Instantiate(prefab, spawner.transform.position, spawner.transform.rotation);
			game.Wait(0.1f);
			return creep.GetComponent<ca_creep_params>();
		}

		[Fact]
		public void CentaurRegeneratesAndShamanHealsHimself()
		{
			using (Game game = Map5())
			{
				ca_creep_params centaur = Spawn(game, "Centaur"), shaman = Spawn(game, "Shaman");
				centaur.AdjustCurrentHealth(50);
				shaman.AdjustCurrentHealth(50);
				float hurtCentaur = centaur.curHP, hurtShaman = shaman.curHP;
				game.Wait(1.1f);
				Assert.Equal(hurtCentaur + centaur.maxHP * 0.002f, centaur.curHP, 3);
				Assert.Equal(hurtShaman, shaman.curHP);
				game.Wait(5);
				Assert.Equal(hurtShaman + shaman.maxHP * 0.012f, shaman.curHP, 3);
				Assert.True(shaman.GetComponent<ca_creep_shaman>().heal.isPlaying);
			}
		}

		[Fact]
		public void GenieAndVelociraptorCastTheirSpellsForAWhile()
		{
			using (Game game = Map5())
			{
				ca_creep_params genie = Spawn(game, "Genie"), velo = Spawn(game, "Velociraptor");
				float genieSpeed = genie.moveSpeed, genieArmor = genie.armor, veloSpeed = velo.moveSpeed;
				game.Wait(6.1f);
				Assert.True(genie.moveSpeed == genieSpeed * 1.2f || genie.armor == genieArmor + 1.6f);
				Assert.Equal(veloSpeed * 1.6f, velo.moveSpeed, 3);
				game.Wait(6.1f);
				Assert.Equal(veloSpeed, velo.moveSpeed, 3);
				Assert.Equal(genieSpeed, genie.moveSpeed, 3);
				Assert.Equal(genieArmor, genie.armor, 3);
			}
		}

		[Fact]
		public void HarpyEvadesSomeHits()
		{
			using (Game game = Map5())
			{
				ca_creep_params harpy = Spawn(game, "Harpy");
				for (int i = 0; i < 40; i++)
				{
					harpy.AdjustCurrentHealth(1);
					game.Driver.Frames(1);
				}
				Assert.InRange(harpy.curHP, harpy.maxHP - 39, harpy.maxHP - 20);
				Assert.True(harpy.GetComponent<ca_creep_harpy>().evasion.isPlaying);
			}
		}

		[Fact]
		public void SalamanderChangesItsSkinAndArmourEveryThreeSeconds()
		{
			using (Game game = Map5())
			{
				ca_creep_params salamander = Spawn(game, "Salamander");
				Assert.Equal(1, salamander.armor_type);
				game.Wait(3.1f);
				Assert.Equal(2, salamander.armor_type);
				Assert.Equal("salamander_Earth", salamander.GetComponentInChildren<ca_creep_access>().renderer.sharedMaterial.name);
				game.Wait(9);
				Assert.Equal(1, salamander.armor_type);
			}
		}

		[Fact]
		public void SkeletonsSometimesRiseAgainAndElementessBurstsWhenShesKilled()
		{
			using (Game game = Map5())
			{
				ca_creep_params[] skeletons = Enumerable.Range(0, 8).Select(i => Spawn(game, "Skeleton")).ToArray();
				ca_creep_params elementess = Spawn(game, "Elementess");
				foreach (ca_creep_params c in skeletons.Concat(new[] { elementess }))
					c.AdjustCurrentHealth(1000);
				game.Wait(0.1f);
				Assert.NotEmpty(game.Objects("elementess_death(Clone)"));
				Assert.True(elementess == null);
				game.Wait(3.2f);
				int risen = game.Objects("ca_creep_skeleton_ress(Clone)").Length;
				Assert.InRange(risen, 1, 7);
				Assert.Equal(1 + 8 - risen, ca_GameCore.killed_creeps);
				Assert.NotEmpty(game.Objects("ress_effect(Clone)"));
			}
		}
	}
}
