/*
 * Runs one play session. Start reads the game mode, sets up stamina and, for adventures, the kill
 * targets, then hides the loading panel after a second. Play starts after a delayed message panel,
 * straight away on desktop, or when the adventure Play button is pressed. Each path ends in
 * EnableComps, which turns on input, radar and the gun and then initialises the enemy generator.
 * Positive UpdateData calls count kills toward battle or adventure wins, and an empty stamina
 * slider ends the game. ShowGameOverItems runs only once per session because it checks and sets
 * the ended state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameController : MonoBehaviour {

	public KTPlayer player;
	
	public EnemyGenerator enemyGenerator;
	public SoundManager soundManager;
	
	public KTSlider staminaSlider;
	
	public AdventuresPanel adventuresPanel;
	
	public GameObject pausePanel;
	public GameObject gameOverPanel;
	public GameObject messagePanel;
	public GameObject gameOverExtraItems;
	public GameObject loadingPanel;
	
	public GameObject joystick;
	
	public RadarTarget radarSystem;
	
	public GunHanddle gunHandle;
	
	public UILabel currencyLabel;
	
	public UILabel gameOverLabel;
	
	public Transform gameOverSpriteTransform;
	
	public float gameOverNormalYPos = 60;
	public float gameOverSpecialYPos = 140;
	
	public float maxTerrainXPos;
	public float maxTerrainZPos;
	
	public GameObject terrain;
	
	/// <summary>
	/// Set by the first Awake only; SharedController returns it to other scripts.
	/// </summary>
	private static GameController sharedInstance;
	
	private bool isUsingControls;
	private bool canShowCrossHair;
	
	private int collectedCurrency;
	private int battleWonCount;
	private int adventuresCompleteBonus;
	private Constants.GameState state;
	private Constants.ExtraType adventuresExtra;
	private Constants.EnemyType[] adventuresEnemyTypes;
	private Constants.EnemyType[] adventuresEnemyParent;
	/// <summary>
	/// Kills still needed per adventure target; the adventure is complete when they all reach zero.
	/// </summary>
	private int[] adventuresCompleteValues;
	private int extraCount;
	
	/// <summary>
	/// Per-type adventure totals handed to EnemyGenerator.Init.
	/// </summary>
	private int[] maxEnemyCount;
	
	private string winMessage;
	
	private void Awake() {
		if(sharedInstance == null) {
			sharedInstance = this;
		}
	}
	
	private void OnEnable() {
		// Subscribing here and unsubscribing in OnDisable ties the handler to the enabled period.
		staminaSlider.SliderEmpty += SliderEmpty;
	}
	
	private void OnDisable() {
		staminaSlider.SliderEmpty -= SliderEmpty;
	}
	
	private void Start () {
		canShowCrossHair = false;
		
		Controller.Init();
		
		isUsingControls = false;
		
		int maxStaminaTime = Controller.GetGameTime();
		
		staminaSlider.Init(maxStaminaTime);
		
		collectedCurrency = 0;
		battleWonCount = 0;
		adventuresCompleteBonus = 0;
		extraCount = 0;
		
		// Passing 0 shows the starting currency without counting a kill, since UpdateData acts
		// only on positive values.
		UpdateData (0, Constants.EnemyType.kEnemyNone, Constants.ExtraType.kExtraNone);
		
		state = Constants.GameState.kGameStateNotStarted;
		Constants.ExtraType extra = Constants.ExtraType.kExtraNone;
		
		adventuresExtra = extra;
		
		if(Controller.GetGameType() != Constants.GameType.kGameTypeAdventures) {
			Controller.UpdateGamePlayCount();
			
			if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
				messagePanel.SetActive(true);
			}
		}
		else {
			Constants.AdventuresData data = Controller.GetAdventuresData();
			
			string heading = data.Heading();
			string description = data.Description();
			winMessage = data.WinMessage();
			adventuresCompleteBonus = data.BonusValue();
			extra = data.Extra();
			extraCount = data.ExtraCount();
			
			adventuresExtra = extra;
			
			maxEnemyCount = data.TotalCount();
			
			// Kill counts go into a new array, so the countdown changes only this controller's
			// copy.
			adventuresCompleteValues = new int[data.KillCount().Length];
			adventuresEnemyTypes = new Constants.EnemyType[data.TargetType().Length];
			adventuresEnemyParent = data.TargetType();
			
			for(int i=0; i<adventuresCompleteValues.Length; i++) {
				adventuresCompleteValues[i] = data.KillCount()[i];
				adventuresEnemyTypes[i] = data.TargetType()[i];
			}
			
			// Adventures wait on this panel; AdventuresPlayClicked starts play.
			adventuresPanel.Init(Constants.AdventuresPanelType.kAdventuresPanelStart, "Adventure "+Controller.adventureNumber, heading, description, -1);
		}
		
		terrain.SetActive(true);
		StartCoroutine(HideLoadingPanel());
	}
	
	/// <summary>
	/// After one second, non-adventure modes start at once on desktop or after HideMessagePanel on
	/// mobile; adventures are started by the panel button.
	/// </summary>
	private IEnumerator HideLoadingPanel() {
		yield return new WaitForSeconds(1);
		loadingPanel.SetActive(false);
		
		if(Controller.GetGameType() != Constants.GameType.kGameTypeAdventures) {
		
			if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
				messagePanel.SetActive(true);
				StartCoroutine(HideMessagePanel());
			}
			else {
				state = Constants.GameState.kGameStateStarted;
				messagePanel.SetActive(false);
				StartCoroutine(EnableComps());
			}
			
			if(Controller.GetGameType() == Constants.GameType.kGameTypeBattles) {
				soundManager.PlayBattleStartSound();
			}
		} 
		
		StartCoroutine(player.PlayStartingSound());
	}
	
	/// <summary>
	/// Every start path ends here, so the enemy generator is initialised only after the state is
	/// Started.
	/// </summary>
	private IEnumerator EnableComps() {
		yield return new WaitForSeconds(0.01f);
		player.GetComponent<FPSInputController>().enabled = true;
		
		radarSystem.enabled = true;
		canShowCrossHair = true;
		gunHandle.SwitchGun(0);
		CallEnemyGenerator();
	}
	
	private void Update() {
		// CanInteract already requires the Started state, so the slider does not tick while paused
		// or after the game ends.
		if(CanInteract && HasGameStarted) {
			staminaSlider.UpdateSlider();
		}
		
		if(Input.GetKeyDown(KeyCode.Escape) && Application.platform == RuntimePlatform.Android) {
			HomePressed();
		}
	}
	
	private void OnDestroy() {
		if(sharedInstance != null) {
			Destroy(sharedInstance);
		}
	}
	
	/// <summary>
	/// Raised when the stamina slider runs out: the player dies, battles get a loss message, and
	/// the game-over flow runs.
	/// </summary>
	private void SliderEmpty() {
		player.Die();
		
		if(Controller.GetGameType() == Constants.GameType.kGameTypeBattles) {
			gameOverLabel.text = "You Lost, Try Again";
			soundManager.PlayLoseSound();
		}
		
		ShowGameOverItems();
	}
	
	private void BattleWon() {
		ShowGameOverItems();
		gameOverLabel.text = "You Won!";
		soundManager.PlayWinSound();
	}
	
	/// <summary>
	/// Stars equal to 3 mean the adventure is complete; any other value, including the default -1,
	/// counts as failed. The ad check fires on even game-over counts from 2 up, such as 2, 4 and 6.
	/// </summary>
	private void ShowGameOverItems(int stars = -1) {
		if(state != Constants.GameState.kGameStateEnded) {
			state = Constants.GameState.kGameStateEnded;
			
			enemyGenerator.StopGeneration();
			
			if(Controller.GetGameType() == Constants.GameType.kGameTypeAdventures) {
				if(stars == 3) {
					UpdateData(adventuresCompleteBonus);
					Controller.UpdateCurrency(adventuresCompleteBonus);
					adventuresPanel.Init(Constants.AdventuresPanelType.kAdventuresPanelCompleted, "Adventure Complete", string.Empty, winMessage, 3);
					Controller.UnlockAdventure(Controller.adventureNumber + 1);
					Controller.SetAdventureStars(Controller.adventureNumber, 3);
					soundManager.PlayWinSound();
				}
				else {
					adventuresPanel.Init(Constants.AdventuresPanelType.kAdventuresPanelFailed, "Adventure Failed", string.Empty, "Try Again Hunter", 0);
					soundManager.PlayLoseSound();
				}
			}
			else {
				gameOverPanel.SetActive(true);
				UpdateGameOverUI();
			}
			
			//hide cross hair 
			gunHandle.StopZooming();
			canShowCrossHair = false;
			int gameOverCount = Controller.UpdateGameOverCount();
			print ("gameOverCount= " + gameOverCount);
			if(gameOverCount % 2 == 0 && gameOverCount > 1) {
				AdManager.ShowInterstitial();
			}
		}
	}
	
	private void UpdateGameOverUI() {
		int gamePlayCount = Controller.GetGamePlayCount();
		
		float yPos = 0;
		
		// Extra items are shown on the first play, or on plays 3 and 5 when stamina points are 3
		// or fewer; the sprite then moves to the special height.
		if(gamePlayCount == 1 || ((gamePlayCount == 3 || gamePlayCount == 5) && Controller.GetStaminaPoints() <= 3)) {
			gameOverExtraItems.SetActive(true);
			yPos = gameOverSpecialYPos;
		}
		else {
			yPos = gameOverNormalYPos;
		}
		
		gameOverSpriteTransform.transform.localPosition = new Vector3(gameOverSpriteTransform.localPosition.x, yPos, gameOverSpriteTransform.localPosition.z);
	}
	
	private void LoadLevel(string levelName) {
		// Unpausing first restores Time.timeScale to 1 before the new level loads.
		if(pausePanel.activeSelf) {
			PauseGame(false);
		}
		if(gameOverPanel.activeSelf) {
			gameOverPanel.SetActive(false);
		}
		if(adventuresPanel.gameObject.activeSelf) {
			adventuresPanel.gameObject.SetActive(false);
		}
		
		messagePanel.SetActive(true);
		
		Resources.UnloadUnusedAssets();
		
		Application.LoadLevel(levelName);
	}
	
	private IEnumerator HideMessagePanel() {
		// Mobile sessions start 4.5 seconds after the message panel appears.
		yield return new WaitForSeconds(4.5f);
		messagePanel.SetActive(false);
		state = Constants.GameState.kGameStateStarted;
		StartCoroutine(EnableComps());
	}
	
	private void CheckKeyboardControls() {
		
	}
	
	public static GameController SharedController() {
		return sharedInstance;
	}
	
	public bool UsingControls {
		get {
			return isUsingControls;
		}
	}
	
	/// <summary>
	/// Returns 0 for types not listed.
	/// </summary>
	public int GetEnemyTypeNumber(Constants.EnemyType type) {
		int toReturn = 0;
		
		switch(type) {
			case Constants.EnemyType.kEnemyBear: {
				toReturn = 8;
			} break;
			
			case Constants.EnemyType.kEnemySnake: {
				toReturn = 3;
			} break;
			
			case Constants.EnemyType.kEnemyWolf: {
				toReturn = 9;
			} break;
			
			case Constants.EnemyType.kEnemyOwl: {
				toReturn = 4;
			} break;
			
			case Constants.EnemyType.kEnemyFox: {
				toReturn = 6;
			} break;
			
			case Constants.EnemyType.kEnemyRabbit: {
				toReturn = 5;
			} break;
			
			case Constants.EnemyType.kEnemyPuma: {
				toReturn = 2;
			} break;
			
			case Constants.EnemyType.kEnemyGoat: {
				toReturn = 7;
			} break;
			
			
			case Constants.EnemyType.kEnemyChicken: {
				toReturn = 1;
			} break;
			
			case Constants.EnemyType.kEnemySheep: {
				toReturn = 10;
			} break;
		}
		
		return toReturn;
	}
	
	/// <summary>
	/// Returns an empty string for types not listed.
	/// </summary>
	public string GetEnemyTag(Constants.EnemyType type) {
		string toReturn = string.Empty;
		
		switch(type) {
			case Constants.EnemyType.kEnemyBear: {
				toReturn = "Bear";
			} break;
			
			case Constants.EnemyType.kEnemySnake: {
				toReturn = "Snake";
			} break;
			
			case Constants.EnemyType.kEnemyWolf: {
				toReturn = "Wolf";
			} break;
			
			case Constants.EnemyType.kEnemyOwl: {
				toReturn = "Owl";
			} break;
			
			case Constants.EnemyType.kEnemyFox: {
				toReturn = "Fox";
			} break;
			
			case Constants.EnemyType.kEnemyRabbit: {
				toReturn = "Rabbit";
			} break;
			
			case Constants.EnemyType.kEnemyPuma: {
				toReturn = "Puma";
			} break;
			
			case Constants.EnemyType.kEnemyGoat: {
				toReturn = "Goat";
			} break;
			
			
			case Constants.EnemyType.kEnemyChicken: {
				toReturn = "Chicken";
			} break;
			
			case Constants.EnemyType.kEnemySheep: {
				toReturn = "Sheep";
			} break;
		}
		
		return toReturn;
	}
	
	/// <summary>
	/// Adds val to the shown currency. A positive val also counts as one kill: a battle win check,
	/// or adventure progress for the given type and extra.
	/// </summary>
	public void UpdateData(int val, Constants.EnemyType type = Constants.EnemyType.kEnemyNone, Constants.ExtraType extra = Constants.ExtraType.kExtraNone) {
		collectedCurrency += val;
		currencyLabel.text = collectedCurrency.ToString();
		
		if(val > 0) {
			if(Controller.GetGameType() == Constants.GameType.kGameTypeBattles) {
				UpdateBattleWonCount();
			}
			else if(Controller.GetGameType() == Constants.GameType.kGameTypeAdventures) {
				UpdateAdventuresCount(type, extra);
			}
		}
	}
	
	public void ReduceEnemies(KTEnemy enemy) {
		enemyGenerator.ReduceEnemies(enemy);
	}
	
	/// <summary>
	/// Time.timeScale 0 freezes scaled time and deltaTime-driven updates; 1 restores them.
	/// </summary>
	public void PauseGame(bool isPaused) {
		if(isPaused) {
			state = Constants.GameState.kGameStatePaused;
			Time.timeScale = 0;
		}
		else {
			state = Constants.GameState.kGameStateStarted;
			Time.timeScale = 1;
		}
		
		pausePanel.SetActive(isPaused);
	}
	
	public void HomePressed() {
		LoadLevel("MenuScene");
	}
	
	public void RestartPressed() {
		LoadLevel(Application.loadedLevelName);
	}
	
	public bool CanInteract {
		get {
			if(state == Constants.GameState.kGameStateStarted) {
				return true;
			}
			
			return false;
		}
	}
	
	/// <summary>
	/// Also true after the game has ended, since only NotStarted returns false.
	/// </summary>
	public bool HasGameStarted {
		get {
			if(state == Constants.GameState.kGameStateNotStarted) {
				return false;
			}
			
			return true;
		}
	}
	
	public void ApplyPlayerDamage(int damageValue) {
		staminaSlider.UpdateSliderValue(damageValue);
	}
	
	private void UpdateBattleWonCount() {
		battleWonCount ++;
		
		// Equality means the win fires on the exact kill that reaches the battle count.
		if(battleWonCount == Controller.battleEnemyCount) {
			BattleWon();
		}
	}
	
	/// <summary>
	/// Only the first target whose type matches counts, and only when the kill's extra equals the
	/// adventure's extra.
	/// </summary>
	private void UpdateAdventuresCount(Constants.EnemyType type, Constants.ExtraType extra) {
		for(int i=0; i<adventuresEnemyTypes.Length; i++) {
			if(adventuresEnemyTypes[i] == type && extra == adventuresExtra) {
				RegisterAdventure(type, i);
				break;
			}
		}
	}
	
	private void RegisterAdventure(Constants.EnemyType type, int index) {
		// Counts stop at zero, so extra kills of a finished target change nothing.
		if(adventuresCompleteValues[index] > 0) {
			adventuresCompleteValues[index] --;
		}
		
		if(ShouldEndAdventure()) {
			ShowGameOverItems(3);
		}
	}
	
	/// <summary>
	/// For example, remaining {0, 2} sums to 2 and play continues; an empty array sums to 0 and
	/// ends the adventure.
	/// </summary>
	private bool ShouldEndAdventure() {
		int sum = 0;
		
		for(int i=0; i<adventuresCompleteValues.Length; i++) {
			sum += adventuresCompleteValues[i];
		}
		
		if(sum == 0) {
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Before the start it begins play; after the game has started, which covers a finished
	/// adventure, it moves to the next adventure (capped at maxAdventures) and reloads the scene.
	/// </summary>
	public void AdventuresPlayClicked() {
		if(!HasGameStarted) {
			messagePanel.SetActive(false);
			adventuresPanel.gameObject.SetActive(false);
			state = Constants.GameState.kGameStateStarted;
			StartCoroutine(EnableComps());
		}
		else {
			if(Controller.adventureNumber < Controller.maxAdventures) {
				Controller.adventureNumber ++;
			}
			RestartPressed();
		}
	}
	
	public void PlayBackgroundSound(bool isDay) {
		soundManager.PlayBackgroundSound(isDay);
	}
	
	public void CallEnemyGenerator() {
		// Outside adventures these fields keep their defaults, and EnemyGenerator.Init reads
		// parentType and maxCount only outside Normal and Battles modes.
		enemyGenerator.Init(adventuresExtra, extraCount, adventuresEnemyParent, maxEnemyCount);
	}
	
	public void UpgradesPressed() {
		// Sets the flag before loading the menu scene.
		Controller.shouldSwitchToUpgrades = true;
		HomePressed();
	}
	
	public bool ShowCrossHair {
		get {
			return canShowCrossHair;
		}
	}
}
