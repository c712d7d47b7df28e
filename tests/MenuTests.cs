/*
 * Clicks through the menu scene as a player would and checks the screen dump, panel slides,
 * upgrades, videos, game starts and the live background scenes; running Host.exe twice as a child
 * process shows that progress is saved between program runs. Each test starts from a first run,
 * and a wait of 0.6 lets a panel's slide finish before the next click.
 */
using System.Diagnostics;
using System.IO;
using UnityEngine;
using Xunit;

public class MenuTests
{
	public MenuTests() { Harness.FirstRun(); }

	static float X(string panel) { return Harness.Find(panel).transform.localPosition.x; }

	[Fact]
	public void TheFirstRunShowsAnEmptyRecord()
	{
		string screen = Harness.Do("screen");
		// The trailing newline pins the whole value, so "0" cannot pass as the start of a longer
		// number.
		Assert.Contains("MainMenu/Meat: 0\n", screen);
		Assert.Contains("MainMenu/TotalMeat: 0\n", screen);
		Assert.DoesNotContain("KillsMenu", screen);
		screen = Harness.Do("click Kills", "wait 0.6", "screen");
		Assert.DoesNotContain("MainMenu", screen);
		Assert.Contains("KillsMenu/TotalKills: 0\n", screen);
		Assert.Contains("KillsMenu/Kills_Wolf: 0\n", screen);
		screen = Harness.Do("click KillsBack", "wait 0.6", "click Upgrades", "wait 0.6", "screen");
		Assert.Contains("UpgradesMenu/RewardedVideo/VideoReward: 100\n", screen);
		// One lit bar per point: only Bar_1 shows before any upgrade.
		Assert.Contains("UpgradesMenu/StrengthBars/Bar_1 [Bar]", screen);
		Assert.DoesNotContain("Bar_2", screen);
		Assert.Contains("UpgradesMenu/StaminaPrice/Price: 100\n", screen);
		screen = Harness.Do("click UpgradesBack", "wait 0.6", "click Adventures", "wait 0.6", "screen");
		Assert.Contains("LevelButton_1/Star_1 [Star_Background]", screen);
		Assert.DoesNotContain("LevelButton_1/Lock", screen);
		// Only adventure 1 is open on a first run: it shows star backgrounds and no lock, while 12
		// is locked and 2 shows no stars.
		Assert.Contains("LevelButton_12/Lock [Lock]", screen);
		Assert.DoesNotContain("LevelButton_2/Star", screen);
	}

	/// <summary>
	/// Kills and Upgrades push MainMenu out to +1280, Adventures and Battles to -1280; Back must
	/// return both panels to where they began.
	/// </summary>
	[Theory]
	[InlineData("Kills", "KillsMenu", 1280)]
	[InlineData("Upgrades", "UpgradesMenu", 1280)]
	[InlineData("Adventures", "AdventuresMenu", -1280)]
	[InlineData("Battles", "BattlesMenu", -1280)]
	public void EachPanelSlidesInAndBackOut(string button, string panel, float mainAway)
	{
		float home = X(panel);
		Harness.Do("click " + button, "wait 0.6");
		Assert.Equal(0, X(panel));
		Assert.Equal(mainAway, X("MainMenu"));
		Harness.Do("click " + button + "Back", "wait 0.6");
		Assert.Equal(home, X(panel));
		Assert.Equal(0, X("MainMenu"));
	}

	[Fact]
	public void AnUpgradePaysLightsABarAndDoublesThePrice()
	{
		Assert.Contains("no button named StrengthUpgrade on the screen", Harness.Do("click StrengthUpgrade"));
		Harness.Do("click Upgrades", "wait 0.6");
		string said = Harness.Do("click StrengthUpgrade", "screen");
		// With 0 meat against a price of 100, the upgrade shows this popup instead.
		Assert.Contains("UpgradesPopup/Message: Not enough meat\nunits to upgrade.\n\nWatch video", said);
		Harness.Do("click UpgradesBack", "wait 0.6");
		// Back leaves the panel at 0 while the popup shows; the popup goes only when clicked.
		Assert.Equal(0, X("UpgradesMenu"));
		Harness.Do("click UpgradesPopup");
		Assert.Null(Harness.Find("UpgradesMenu/UpgradesPopup"));

		// The video pays 100, exactly the first price, so the upgrade leaves 0 meat.
		Harness.Do("click RewardedVideo");
		said = Harness.Do("click StrengthUpgrade");
		Assert.Contains("sound: UpgradeSound", said);
		Assert.Equal("0", Harness.Text("MainMenu/Meat"));
		Assert.True(Harness.Find("UpgradesMenu/StrengthBars/Bar_2").activeSelf);
		Assert.Equal("200", Harness.Text("UpgradesMenu/StrengthPrice/Price"));
		Assert.Equal(26, Controller.GetStrength());

		Controller.UpdateCurrency(100000);
		// Eight more upgrades take strength points from 2 to 10, the top, which lights Bar_10 and
		// takes the price off the screen.
		for (int i = 0; i < 8; i++) Harness.Do("click StrengthUpgrade");
		Assert.True(Harness.Find("UpgradesMenu/StrengthBars/Bar_10").activeSelf);
		Assert.Null(Harness.Find("UpgradesMenu/StrengthPrice"));
	}

	[Fact]
	public void AVideoPaysItsRewardAtOnceAndTheNextGrows()
	{
		Harness.Do("click Upgrades", "wait 0.6", "click RewardedVideo");
		Assert.Equal("100", Harness.Text("MainMenu/Meat"));
		Assert.Equal("200", Harness.Text("UpgradesMenu/RewardedVideo/VideoReward"));
		Harness.Do("click RewardedVideo");
		Assert.Equal("300", Harness.Text("MainMenu/Meat"));
		Assert.Equal("300", Harness.Text("MainMenu/TotalMeat"));
		Assert.Equal("400", Harness.Text("UpgradesMenu/RewardedVideo/VideoReward"));
	}

	/// <summary>
	/// A wait of 0.3 after the click is too short and 0.6 is enough for the game scene to load, and
	/// the game type follows the button's panel.
	/// </summary>
	[Theory]
	[InlineData("MainMenu", "WildPlay", Constants.GameType.kGameTypeNormal)]
	[InlineData("Battles", "Battle6", Constants.GameType.kGameTypeBattles)]
	[InlineData("Adventures", "LevelButton_1", Constants.GameType.kGameTypeAdventures)]
	public void AGameStartsOnceThePanelsHaveSlid(string panel, string button, Constants.GameType type)
	{
		if (panel != "MainMenu") Harness.Do("click " + panel, "wait 0.6");
		Harness.Do("click " + button, "wait 0.3");
		Assert.Equal("MenuScene", Application.loadedLevelName);
		Harness.Do("wait 0.3");
		Assert.Equal("GamePlayScene", Application.loadedLevelName);
		Assert.Equal(type, Controller.GetGameType());
	}

	[Fact]
	public void BattlesAndAdventuresSetTheirAnimalAndNumber()
	{
		Harness.Do("click Battles", "wait 0.6", "click Battle5");
		Assert.Equal(Constants.EnemyType.kEnemyBear, Controller.GetBattleType());
		Harness.FirstRun();
		Controller.UnlockAdventure(12);
		Harness.Do("click Adventures", "wait 0.6", "click LevelButton_12");
		Assert.Equal(12, Controller.adventureNumber);
	}

	[Fact]
	public void ALockedAdventureLoadsNothing()
	{
		Assert.Contains("still locked 2", Harness.Do("click Adventures", "wait 0.6", "click LevelButton_2", "wait 1"));
		Assert.Equal("MenuScene", Application.loadedLevelName);
	}

	[Fact]
	public void MoreGamesDoesNothingOnADesktopAndEscapeQuits()
	{
		// The stub reports LinuxPlayer, and there MoreGames writes nothing.
		Assert.Equal(string.Empty, Harness.Do("click MoreGames"));
		// Execute returns false once Escape has asked the game to quit.
		Assert.False(Program.Execute("key Escape"));
	}

	[Fact]
	public void TheMenuScenePlaysItsChaseCombinationsRainAndCamera()
	{
		Assert.NotNull(Harness.Find("Objects3D/LiveScenes/LiveScene_1"));
		Assert.Null(Harness.Find("Objects3D/LiveScenes/LiveScene_2"));
		// The hunter's path starts only after 0.6, the animal's later, and by 3.6 the menu camera
		// is following.
		Assert.False(Harness.Find("Objects3D/MenuHunter").GetComponent<hoMove>().enabled);
		Harness.Do("wait 0.6");
		Assert.True(Harness.Find("Objects3D/MenuHunter").GetComponent<hoMove>().enabled);
		Assert.False(Harness.Find("Objects3D/MenuAnimal").GetComponent<hoMove>().enabled);
		string seen = Harness.Do("wait 3", "look");
		Assert.True(Harness.Find("MenuCamera").GetComponent<SmoothFollow>().enabled);
		Assert.True(Harness.Find("Objects3D/MenuAnimal").GetComponent<hoMove>().enabled);
		Assert.Contains("MenuHunter  bearing", seen);
		Assert.Contains("MenuAnimal  bearing", seen);
		Assert.Contains("LiveScene_1  bearing", seen);

		// Each NewProgram is another visit: LiveScene_2 on even visits, LiveScene_1 on odd ones,
		// and rain only on the sixth.
		for (int visit = 2; visit <= 6; visit++) {
			Harness.NewProgram();
			seen = Harness.Do("wait 1.1", "look");
			Assert.Equal(visit % 2 == 0, seen.Contains("LiveScene_2  bearing"));
			Assert.Equal(visit % 2 == 1, seen.Contains("LiveScene_1  bearing"));
			Assert.Equal(visit == 6, seen.Contains("Rain  bearing"));
		}
	}

	[Fact]
	public void ProgressSurvivesARestartOfTheProgram()
	{
		// Set in this process; the child hosts read the same prefs file, and the second screen
		// dump must show these values.
		Controller.UpdateKills(9, 2);
		Controller.UnlockAdventure(2);
		// First host: a video pays 100 and the speed upgrade spends it, leaving price 200, total
		// meat 100 and reward 200 for the second host to show.
		Assert.Contains("sound: UpgradeSound", RunHost("click Upgrades\nwait 1\nclick RewardedVideo\nclick SpeedUpgrade\nquit\n"));
		string screen = RunHost("screen\nclick Kills\nwait 0.6\nscreen\nclick KillsBack\nwait 0.6\nclick Adventures\nwait 0.6\nscreen\n"
			+ "click AdventuresBack\nwait 0.6\nclick Upgrades\nwait 0.6\nquit\n");
		Assert.Contains("UpgradesMenu/SpeedBars/Bar_2 [Bar]", screen);
		Assert.Contains("UpgradesMenu/SpeedPrice/Price: 200", screen);
		Assert.Contains("MainMenu/TotalMeat: 100", screen);
		Assert.Contains("UpgradesMenu/RewardedVideo/VideoReward: 200", screen);
		Assert.Contains("KillsMenu/Kills_Wolf: 2", screen);
		Assert.Contains("LevelButton_2/Star_1 [Star_Background]", screen);
		Assert.DoesNotContain("LevelButton_2/Lock", screen);
	}

	static string RunHost(string input)
	{
		// Host.exe from the test output folder runs under mono, with its standard input and output
		// redirected and the tests' prefs file passed in.
		ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "Host.exe") + "\"") {
			UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true
		};
		start.EnvironmentVariables["PLAYERPREFS_FILE"] = Harness.PrefsFile;
		using (Process host = Process.Start(start)) {
			// Each quit gets a screen first, so the final state is printed; closing the stream
			// gives the host the end of its input.
			host.StandardInput.Write(input.Replace("quit", "screen\nquit"));
			host.StandardInput.Close();
			// Output is read to the end before WaitForExit, so a full pipe cannot leave the child
			// blocked on writing.
			string output = host.StandardOutput.ReadToEnd();
			host.WaitForExit();
			return output;
		}
	}
}
