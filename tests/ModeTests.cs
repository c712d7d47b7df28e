/*
 * Plays whole rounds of the three game types, wild, battle and adventure, through Harness commands
 * and checks how they start, use up stamina and are won, lost or failed, and what pause, restart,
 * the upgrades button after a game and the camera do. Each test begins from a first run, with 120
 * stamina.
 */
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class ModeTests
{
	public ModeTests() { Harness.FirstRun(); }

	static float StaminaOnScreen()
	{
		// Reads the value after "HUD/Stamina: " in the screen dump, parsed with the invariant
		// culture so a point reads as the decimal mark on any locale.
		return float.Parse(Regex.Match(Harness.Do("screen"), @"HUD/Stamina: (\S+)").Groups[1].Value, CultureInfo.InvariantCulture);
	}

	[Fact]
	public void AWildRoundSpawnsAnimalsUntilStaminaRunsOut()
	{
		Harness.Do("click WildPlay", "wait 1");
		// The loading panel is still up after 1 second and gone by 1.6.
		Assert.NotNull(Harness.Find("LoadingPanel"));
		Harness.Do("wait 0.6");
		Assert.Null(Harness.Find("LoadingPanel"));
		Assert.InRange(Hunter.Animals().Length, 3, 5);
		int first = Hunter.Animals().Length;
		float stamina = StaminaOnScreen();
		Harness.Do("wait 10");
		Assert.True(Hunter.Animals().Length > first);
		// Ten seconds drain about 10 of 120 stamina, within 0.011 of the bar's width.
		Assert.InRange(stamina - StaminaOnScreen(), 10f / 120 - 0.011f, 10f / 120 + 0.011f);
		Transform radar = Harness.Find("Radar").transform, player = GameController.SharedController().player.transform;
		// The radar's turn relative to the player, kept in 0 to 360; turning with the mouse must
		// leave it unchanged to one decimal place, while the radar stays 100 above the player.
		float turn = (radar.eulerAngles.y - player.eulerAngles.y + 360) % 360;
		Harness.Do("mouse 3 0");
		Assert.Equal(turn, (radar.eulerAngles.y - player.eulerAngles.y + 360) % 360, 1);
		Assert.Equal(new Vector3(0, 100, 0), radar.position - player.position);

		// 1 + 0.6 + 10 + 110 = 121.6 seconds, past 120 stamina at about one a second, so the round
		// ends.
		Assert.Contains("gameOverCount= 1", Harness.Do("wait 110"));
		Assert.Equal(Constants.PlayerState.kPlayerDead, GameController.SharedController().player.State);
		Assert.Equal("Game Over", Harness.Text("GameOverPanel/GameOverSprite/Title"));
		Assert.NotNull(Harness.Find("GameOverPanel/ExtraItems"));
		Assert.Null(Harness.Find("HUD/CrossHair"));
		Assert.Equal(33, Harness.Find("EnemyPool").transform.childCount);
	}

	[Fact]
	public void ThreeKillsWinABattle()
	{
		Harness.Do("click Battles", "wait 0.6", "click Battle1", "wait 7");
		Assert.Equal(3, Hunter.Animals().Count(a => a.name == "Puma(Clone)" && !a.CanProvoke()));
		// The hunter turns to face each puma that attacks him: the shots need no aiming.
		for (int i = 0; i < 100 && Harness.Find("GameOverPanel") == null; i++) Harness.Do("click Attack", "wait 0.2");
		Assert.Equal("You Won!", Harness.Text("GameOverPanel/GameOverSprite/Title"));
		Assert.Contains("sound: Win", Harness.Output);
	}

	[Fact]
	public void EmptyStaminaLosesABattle()
	{
		// Forty seconds among the bears of Battle5 empty the stamina.
		string said = Harness.Do("click Battles", "wait 0.6", "click Battle5", "wait 40");
		Assert.Equal("You Lost, Try Again", Harness.Text("GameOverPanel/GameOverSprite/Title"));
		Assert.Contains("sound: Lose", said);
	}

	[Fact]
	public void AnAdventureIsPlayedWonAndGoesOnToTheNext()
	{
		Harness.Do("click Adventures", "wait 0.6", "click LevelButton_1", "wait 6");
		Assert.Equal("Adventure 1", Harness.Text("AdventuresPanel/Title"));
		Assert.Equal("Chicken Run", Harness.Text("AdventuresPanel/Heading"));
		Assert.Equal("Kill 2 Chickens", Harness.Text("AdventuresPanel/Description"));
		Assert.Empty(Hunter.Animals());
		Harness.Do("click AdventuresPlay", "wait 1");
		Assert.Equal(3, Hunter.Animals().Count(a => a.name == "Chicken(Clone)"));
		Hunter.Kill(Hunter.Nearest());
		Hunter.Kill(Hunter.Nearest());
		Assert.Equal("Adventure Complete", Harness.Text("AdventuresPanel/Title"));
		Assert.Equal("That was Easy!", Harness.Text("AdventuresPanel/Description"));
		Assert.Equal("Star", Harness.SpriteName("AdventuresPanel/Star_3"));
		// Two kills at 60 each plus 200 on completion.
		Assert.Equal(2 * 60 + 200, Controller.GetCurrency());

		KTEnemy left = Hunter.Nearest();
		Hunter.Kill(left);
		// A chicken killed after the adventure is complete ends with its bar at 80 and pays
		// nothing.
		Assert.Equal(80, left.energyBar.valueCurrent);
		Assert.Equal(2 * 60 + 200, Controller.GetCurrency());

		Harness.Do("click AdventuresPlay", "wait 2");
		Assert.Equal("Adventure 2", Harness.Text("AdventuresPanel/Title"));
		Assert.Equal("Rabbit Hunt", Harness.Text("AdventuresPanel/Heading"));
		// After a restart the menu shows 3 stars on adventure 1, adventure 2 unlocked and 3 still
		// locked.
		Harness.NewProgram();
		Assert.Equal("Star", Harness.SpriteName("AdventuresMenu/LevelButtons/LevelButton_1/Star_3"));
		Assert.Null(Harness.Find("AdventuresMenu/LevelButtons/LevelButton_2/Lock"));
		Assert.NotNull(Harness.Find("AdventuresMenu/LevelButtons/LevelButton_3/Lock"));
	}

	[Fact]
	public void EmptyStaminaFailsAnAdventure()
	{
		// 121 seconds of play outlast the 120 stamina.
		Harness.Do("click Adventures", "wait 0.6", "click LevelButton_1", "wait 2", "click AdventuresPlay", "wait 121");
		Assert.Equal("Adventure Failed", Harness.Text("AdventuresPanel/Title"));
		Assert.Equal("Star_Background", Harness.SpriteName("AdventuresPanel/Star_1"));
		Assert.Null(Harness.Find("AdventuresPanel/AdventuresPlay"));
		Assert.Contains("sound: Lose", Harness.Output);
	}

	[Fact]
	public void PauseResumeRestartAndHome()
	{
		Harness.Do("click WildPlay", "wait 3", "click Pause");
		float stamina = Hunter.Stamina();
		Harness.Do("wait 2");
		// A timeScale of 0 freezes the stamina drain.
		Assert.Equal(stamina, Hunter.Stamina());
		Assert.Equal(0, Time.timeScale);
		Harness.Do("click Resume", "wait 2");
		Assert.True(Hunter.Stamina() < stamina);

		GameController first = GameController.SharedController();
		Harness.Do("click Pause", "click Restart", "wait 3");
		Assert.Equal(1, Time.timeScale);
		// Restart builds a new GameController and keeps the wild game type.
		Assert.NotSame(first, GameController.SharedController());
		Assert.Equal(Constants.GameType.kGameTypeNormal, Controller.GetGameType());
		Assert.InRange(Hunter.Animals().Length, 3, 5);
		Assert.True(Hunter.Stamina() < 1);

		Harness.Do("click Pause", "click Home", "wait 0.1");
		Assert.Equal("MenuScene", Application.loadedLevelName);
	}

	[Fact]
	public void UpgradesAfterAGameOpensTheMenuOnItsUpgradesPanel()
	{
		// Harness clears Controller.shouldSwitchToUpgrades on each new program; here Upgrades
		// after a lost battle must open the menu with UpgradesMenu at x 0.
		Harness.Do("click Battles", "wait 0.6", "click Battle5", "wait 40", "click Upgrades", "wait 0.1");
		Assert.Equal("MenuScene", Application.loadedLevelName);
		Assert.Equal(0, Harness.Find("UpgradesMenu").transform.localPosition.x);
	}

	[Fact]
	public void TheCameraFliesInSwitchesViewAndSwingsBackAfterADrag()
	{
		Harness.Do("click WildPlay", "wait 8");
		KTCamera view = Camera.main.GetComponent<KTCamera>();
		// After 8 seconds the fly-in has ended at targetPos; Camera toggles to topTargetPos and
		// back, and a drag moves the view off targetPos, which it eases back to within 0.1 in 3
		// seconds.
		Assert.Equal(view.targetPos, view.transform.localPosition);
		Harness.Do("click Camera", "wait 1");
		Assert.Equal(view.topTargetPos, view.transform.localPosition);
		Harness.Do("click Camera", "wait 1");
		Assert.Equal(view.targetPos, view.transform.localPosition);
		Harness.Do("drag 4 0");
		Assert.True(Vector3.Distance(view.targetPos, view.transform.localPosition) > 1);
		Harness.Do("wait 3");
		Assert.True(Vector3.Distance(view.targetPos, view.transform.localPosition) < 0.1f);
	}
}
