/*
 * Checks Controller's static progress rules directly, without clicks: starting stats and prices,
 * what one upgrade does, the video reward ladder, adventure unlocks and stars, kill counts, and an
 * int that KTPlayerPrefs keeps across a restart. xUnit makes a new instance for each test, so
 * every test starts from its own Harness.FirstRun, with no saved prefs and freshly reset statics.
 */
using UnityEngine;
using Xunit;

public class ControllerTests
{
	public ControllerTests() { Harness.FirstRun(); }

	[Fact]
	public void FirstRunGivesTheStartingStatsPricesAndReward()
	{
		Assert.Equal(new[] { 20, 30, 120 }, new[] { Controller.GetStrength(), Controller.GetSpeed(), Controller.GetStamina() });
		Assert.Equal(new[] { 100, 100, 100 }, new[] { Controller.GetStrengthUpgradePrice(), Controller.GetSpeedUpgradePrice(), Controller.GetStaminaUpgradePrice() });
		Assert.Equal(100, Controller.GetRewardVideoValue());
		Assert.Equal(0, Controller.GetCurrency());
	}

	[Fact]
	public void AnUpgradeRaisesTheStatDoublesThePriceAndPointsStopAtTen()
	{
		Controller.UpdateStrength();
		Controller.UpdateSpeed();
		Controller.UpdateStamina();
		// From 20, 30 and 120, one upgrade each adds 6 to strength, adds 2 to speed and doubles
		// stamina.
		Assert.Equal(new[] { 26, 32, 240 }, new[] { Controller.GetStrength(), Controller.GetSpeed(), Controller.GetStamina() });
		Assert.Equal(new[] { 200, 200, 200 }, new[] { Controller.GetStrengthUpgradePrice(), Controller.GetSpeedUpgradePrice(), Controller.GetStaminaUpgradePrice() });
		Assert.Equal(2, Controller.GetStrengthPoints());
		// Twelve more upgrades would take points from 2 to 14; the assertion needs them held at
		// 10.
		for (int i = 0; i < 12; i++) Controller.UpdateStrength();
		Assert.Equal(10, Controller.GetStrengthPoints());
	}

	[Fact]
	public void TheRewardLadderClimbsToAThousand()
	{
		int[] ladder = new int[7];
		for (int i = 0; i < ladder.Length; i++) {
			ladder[i] = Controller.GetRewardVideoValue();
			Controller.UpdateRewardVideoValue();
		}
		Assert.Equal(new[] { 100, 200, 400, 600, 800, 1000, 1000 }, ladder);
	}

	[Fact]
	public void OnlyTheFirstAdventureIsOpenUntilOthersAreUnlocked()
	{
		Assert.True(Controller.IsAdventureUnlocked(1));
		Assert.False(Controller.IsAdventureUnlocked(2));
		Controller.UnlockAdventure(2);
		Assert.True(Controller.IsAdventureUnlocked(2));
		// -1 marks an open adventure with no stars yet; unlocking it again must not wipe the 3 set
		// next.
		Assert.Equal(-1, Controller.GetLevelStars(2));
		Controller.SetAdventureStars(2, 3);
		Controller.UnlockAdventure(2);
		Assert.Equal(3, Controller.GetLevelStars(2));
		Assert.False(Controller.IsAdventureUnlocked(3));
	}

	[Fact]
	public void KillsAreCountedPerAnimalAndInAll()
	{
		Controller.UpdateKills(1, 1);
		Controller.UpdateKills(1, 1);
		Controller.UpdateKills(9, 1);
		Controller.UpdateKills(10, 1);
		Assert.Equal(2, Controller.GetKills(1));
		Assert.Equal(1, Controller.GetKills(9));
		Assert.Equal(4, Controller.GetTotalKills());
	}

	[Fact]
	public void ASavedIntIsReadBackFromThePrefsFile()
	{
		KTPlayerPrefs.SetInt("meat", 345);
		// DeleteAll only empties the stub's in-memory entries and writes nothing, so the 345 read
		// after NewProgram has to come from the prefs file.
		PlayerPrefs.DeleteAll();
		Assert.Equal(0, KTPlayerPrefs.GetInt("meat"));
		Harness.NewProgram();
		Assert.Equal(345, KTPlayerPrefs.GetInt("meat"));
		Assert.Equal(0, KTPlayerPrefs.GetInt("never set"));
	}
}
