/*
 * Plays hunts through Harness commands and checks what a shot, a kill, an attacking animal, an
 * escape and a death far off do to health, sounds, kills, meat and the animal pool.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class HuntTests
{
	public HuntTests() { Harness.FirstRun(); }

	[Fact]
	public void ShotsHurtAnAnimalInTheCrosshairAndAKillIsCountedAndPaid()
	{
		Harness.Do("click WildPlay", "wait 7");
		KTEnemy animal = Hunter.Nearest();
		Hunter.AimAt(animal);
		// Each shot takes 20 of 80 health: one leaves 60, two more leave 20, and the fourth kills,
		// so Kill needs just one shot.
		Assert.Contains("health 60/80 green", Harness.Do("click Attack", "look"));
		Assert.Contains("health 20/80 red", Harness.Do("click Attack", "click Attack", "look"));
		Assert.Equal(1, Hunter.Kill(animal));
		Assert.Contains("sound: Kill", Harness.Do("wait 1.1"));
		// The death sound is the clone's name with "(Clone)" replaced, so "Wolf(Clone)" would play
		// "WolfDeath".
		Assert.Contains("sound: " + animal.name.Replace("(Clone)", "Death"), Harness.Output);
		Assert.Equal(1, Controller.GetKills(GameController.SharedController().GetEnemyTypeNumber(animal.Type)));
		Assert.Equal(60, Controller.GetCurrency());
		Assert.Equal("60", Harness.Text("HUD/Meat"));
	}

	[Fact]
	public void AProvokedHunterRunsAtThePlayerAttacksAndCostsStamina()
	{
		Harness.Do("click Battles", "wait 0.6", "click Battle5", "wait 12");
		KTPlayer player = GameController.SharedController().player;
		Assert.Contains("sound: BearAttack", Harness.Output);
		Assert.Contains("sound: Hit", Harness.Output);
		// Twelve seconds must cost more than 12 of the 120 stamina, more than the drain alone, so
		// the bear's hits count on top.
		Assert.True(Hunter.Stamina() < 1 - 12f / 120);
		Assert.Contains(Hunter.Animals(), bear => Vector3.Dot(player.transform.forward, Vector3.Normalize(bear.transform.position - player.transform.position)) > 0.99f);
	}

	[Fact]
	public void AHunterThatThePlayerEscapesBecomesSafe()
	{
		Harness.Do("click Battles", "wait 0.6", "click Battle5", "wait 12");
		KTPlayer player = GameController.SharedController().player;
		player.transform.position = player.transform.position + new Vector3(0, 0, 200);
		Harness.Do("wait 1");
		float stamina = Hunter.Stamina();
		Assert.DoesNotContain("sound: Hit", Harness.Do("wait 2"));
		Assert.Contains(Hunter.Animals(), a => a.CanProvoke());
		// Two seconds out of reach may cost no more than 2.1 of 120, about the plain drain with no
		// hit.
		Assert.InRange(stamina - Hunter.Stamina(), 0f, 2.1f / 120);
	}

	[Fact]
	public void ADeadAnimalThatLeavesTheViewGoesBackToThePool()
	{
		Harness.Do("click WildPlay", "wait 7");
		KTEnemy animal = Hunter.Nearest();
		Hunter.Kill(animal);
		Harness.Do("wait 0.5");
		Assert.True(animal.gameObject.activeSelf);
		// Turning away with the mouse takes the dead animal out of view, and only then does it
		// return to the pool.
		Harness.Do("mouse 12 0");
		Assert.False(animal.gameObject.activeSelf);
		Assert.True(animal.IsFree());
	}

	[Fact]
	public void AnAnimalBeyondTheTerrainDiesUnseenAndPaysNothing()
	{
		Harness.Do("click WildPlay", "wait 2");
		KTEnemy animal = Hunter.Animals()[0];
		// x 510 lies beyond the terrain.
		animal.transform.position = new Vector3(510, 0, 0);
		Harness.Do("wait 2.1");
		Assert.True(Hunter.IsDead(animal));
		Assert.DoesNotContain("Death", Harness.Output);
		Assert.Equal(0, Controller.GetTotalKills());
	}
}
