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

		[Fact]
		public void CentaurRegeneratesAndShamanHealsHimself()
		{
			using (Game game = Map5())
			{
				ca_creep_params centaur = game.Creep("Centaur", Vector3.zero, false), shaman = game.Creep("Shaman", Vector3.zero, false);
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
				ca_creep_params genie = game.Creep("Genie", Vector3.zero, false), velo = game.Creep("Velociraptor", Vector3.zero, false);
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
				ca_creep_params harpy = game.Creep("Harpy", Vector3.zero, false);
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
				ca_creep_params salamander = game.Creep("Salamander", Vector3.zero, false);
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
				ca_creep_params[] skeletons = Enumerable.Range(0, 8).Select(i => game.Creep("Skeleton", Vector3.zero, false)).ToArray();
				ca_creep_params elementess = game.Creep("Elementess", Vector3.zero, false);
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
