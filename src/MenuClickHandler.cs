/*
 * Maps main-menu button presses to calls on the assigned Menu, including level and battle
 * selection. The more-apps button goes to AdManager instead.
 */
using UnityEngine;

public class MenuClickHandler : MonoBehaviour {
	
	public Menu menu;
	
	// Use this for initialization
	void Start () {
		
	}
	
	public void WildPlayClicked() {
		
		menu.StartWildPlay();
	}
	
	public void AdventuresClicked() {
		
		menu.ShowAdventuresMenu();
	}
	
	public void UpgradesClicked() {
		
		menu.ShowUpgradesMenu(false);
	}
	
	public void KillsClicked() {
		
		menu.ShowKillsMenu();
	}
	
	public void BattlesClicked() {
		menu.ShowBattlesMenu();
	}
	
	public void BattlesBackClicked() {
		menu.HideBattlesMenu();
	}
	
	public void KillsBackClicked() {
		
		menu.HideKillsMenu();
	}
	
	public void AdventuresBackClicked() {
		
		menu.HideAdventuresMenu();
	}
	
	public void UpgradesBackClicked() {
		
		menu.HideUpgradesMenu();
	}
	
	public void StrengthUpgradeClicked() {
		
		menu.UpgradeStrength();
	}
	
	public void SpeedUpgradeClicked() {
		
		menu.UpgradeSpeed();
	}
	
	public void StaminaUpgradeClicked() {
		
		menu.UpgradeStamina();	
	}
	
	/// <summary>
	/// Reads the level from the pressed button's name. A 14-character name gives its last two
	/// characters, and any other length gives its last one. So a 14-character name ending in 12
	/// loads level 12, and a 13-character name ending in 7 loads level 7.
	/// </summary>
	public void LevelButtonClicked() {
		
		string name = UIButton.current.name;
		int selectedLevel = 0;
		string numberString = string.Empty;
		if (name.Length == 14) {
			numberString = name.Substring(name.Length - 2, 2);
		} else {
			numberString = name.Substring(name.Length - 1, 1);
		}
		// If parsing fails, selectedLevel stays 0 and LoadAdventure still receives it.
		int.TryParse(numberString, out selectedLevel);
		menu.LoadAdventure(selectedLevel);
	}
	
	/// <summary>
	/// Each battle button fixes one enemy type. Buttons 1 to 6 map to puma, owl, fox, goat, bear
	/// and wolf.
	/// </summary>
	public void Battle1Clicked() {
		
		menu.StartBattle(Constants.EnemyType.kEnemyPuma);
	}
	
	public void Battle2Clicked() {
		
		menu.StartBattle(Constants.EnemyType.kEnemyOwl);
	}
	
	public void Battle3Clicked() {
		
		menu.StartBattle(Constants.EnemyType.kEnemyFox);
	}
	
	public void Battle4Clicked() {
		
		menu.StartBattle(Constants.EnemyType.kEnemyGoat);
	}
	
	public void Battle5Clicked() {
		
		menu.StartBattle(Constants.EnemyType.kEnemyBear);
	}
	
	public void Battle6Clicked() {
		
		menu.StartBattle(Constants.EnemyType.kEnemyWolf);
	}
	
	public void UpgradesPopupClicked() {
		
		menu.HideUpgradesPopup();	
	}

	public void ShowRewardedVideo() {
		
		menu.ShowRewardedVideo();
	}

	public void MoreGamesPressed() {
		
		AdManager.ShowMoreApps();
	}
}
