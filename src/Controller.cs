/*
 * Keeps the player's progress in KTPlayerPrefs as integers under fixed keys. It stores upgrade
 * stats and their prices, currency, kills per enemy type, and adventure stars and unlock state. It
 * also keeps small counters that rotate sounds, weather, time of day and ad timing. Init seeds
 * starting stats, upgrade prices and the reward value on the first run, and it starts AdManager
 * once per process. Per-type and per-level keys are built by appending the number to a base key.
 * Game type, battle type, adventure number and the ad flags live only in memory and are shared
 * with menus and ads.
 */
using UnityEngine;
using System.Text;

public static class Controller {	
	
	public static bool isProVersion = false;
	static bool isInitialized = false;
	
	/// <summary>
	/// AdManager's interstitial listener reads and clears this flag, so one ad shows when an
	/// interstitial is first fetched.
	/// </summary>
	public static bool canPlayStartingAd = false;
	
	public static int adventureNumber = 0;
	
	public static bool shouldSwitchToUpgrades = false;
	
	static Constants.GameType gameType;
	static Constants.EnemyType battleType;
	
	static string strengthKey = "Sqwedas";
	static string speedKey = "Spdddasdsadas";
	static string staminaKey = "St;sadlwpadoasp";
	static string firstRunKey = "Frjasdksajdaskjkj";
	static string killsKey = "Kkalsdklasdkasl";
	static string currencyKey = "Mlksdlasksalklk";
	static string totalCurrencyKey = "Tkasldasjdasj";
	
	static string strengthUpgradePriceKey = "Spdasl;dsalksadkl";
	static string speedUpgradePriceKey = "St;dsalksadkl";
	static string staminaUpgradePriceKey = "Sm;dsalksadkl";
	static string rainKey = "Rkawldsak";
	static string playerAttackKey = "PAalsdkasldjsa";
	static string dayTimeKey = "dKTlwadjkasjaskjd";
	
	static string levelKey = "Llaskdladaslj";
	static string combinationKey = "CKsakdlaslx;;;;";
	static string gamePlayCountKey = "GPKaldlwl;llk";
	static string rewardVideoKey = "RVKlasdpqwell;;l;l";
	static string beginSoundKey = "BSKSaldksl";
	static string hitSoundKey = "HSLdkas[pqe";
	static string killSoundKey = "KSLKDasldkas";
	static string restartCountKey = "RCKlksdlaskdlaskdlask";
	static string gameOverCountKey = "GCKasdlksdlaskdlaskdlask";
	
	public static int battleEnemyCount = 3;
	public static int maxAdventures = 12;
	
	/// <summary>
	/// Each upgrade adds these amounts. GetPoints uses the same step sizes to turn a stat into a
	/// level from 1 to 10.
	/// </summary>
	static int strengthIncreaseValue = 6;
	static int speedIncreaseValue = 2;
	static int staminaIncreaseValue = 120;
	
	static int strengthStartingValue = 20;
	static int speedStartingValue = 30;
	static int staminaStartingValue = 120;
	
	/// <summary>
	/// The price of the first purchase of each upgrade. DoubleAmount doubles it after every
	/// purchase.
	/// </summary>
	static int upgradesStartingPrice = 100;
	
	/// <summary>
	/// Returns the stored index, then advances it, so successive calls give 0, 1, 2, 0. The hit and
	/// kill sound methods follow the same pattern.
	/// </summary>
	public static int GetBeginSoundValue() {
		
		int value = GetValue(beginSoundKey);
		UpdateBeginSoundValue();
		return value;
	}
	
	static void UpdateBeginSoundValue() {
		
		int value = GetValue(beginSoundKey);
		value++;
		if (value > 2)
		{
			value = 0;
		}
		SetValue(beginSoundKey, value);
	}
	
	public static int GetHitSoundValue() {
		
		int value = GetValue(hitSoundKey);
		UpdateHitSoundValue();
		return value;
	}
	
	static void UpdateHitSoundValue() {
		
		int value = GetValue(hitSoundKey);
		value++;
		if (value > 2)
		{
			value = 0;
		}
		SetValue(hitSoundKey, value);
	}
	
	public static int GetKillSoundValue() {
		
		int value = GetValue(killSoundKey);
		UpdateKillSoundValue();
		return value;
	}
	
	static void UpdateKillSoundValue() {
		
		int value = GetValue(killSoundKey);
		value++;
		if (value > 2)
		{
			value = 0;
		}
		SetValue(killSoundKey, value);
	}
	
	public static int GetRestartCount() {
		
		return GetValue(restartCountKey);
	}

	/// <summary>
	/// Returns the new count so callers can act on it, as the restart button does for
	/// interstitials.
	/// </summary>
	public static int UpdateRestartCount() {
		
		int value = GetRestartCount() + 1;
		SetValue(restartCountKey, value);
		return value;
	}
	
	public static int GetGameOverCount() {
		
		return GetValue(gameOverCountKey);
	}

	public static int UpdateGameOverCount() {
		
		int value = GetGameOverCount() + 1;
		SetValue(gameOverCountKey, value);
		return value;
	}
	
	public static int GetGamePlayCount() {
		
		return GetValue(gamePlayCountKey);
	}

	public static void UpdateGamePlayCount() {
		int value = GetGamePlayCount();
		value++;
		SetValue(gamePlayCountKey, value);
	}
	
	/// <summary>
	/// Toggles the stored value between 0 and 1.
	/// </summary>
	public static void UpdateCombinationValue() {
		
		int value = GetCombinationValue();
		value++;
		if (value > 1)
		{
			value = 0;
		}
		SetValue(combinationKey, value);
	}

	public static int GetCombinationValue() {
		
		return GetValue(combinationKey);
	}
	
	public static void SetGameType(Constants.GameType type) {
		
		gameType = type;
	}
	
	public static Constants.GameType GetGameType() {
		
		return gameType;
	}
	
	public static void SetBattleType(Constants.EnemyType type) {

		battleType = type;
	}
	
	public static Constants.EnemyType GetBattleType() {
		
		return battleType;
	}
	
	public static int GetDayTimeValue() {
		
		return GetValue(dayTimeKey);
	}
	
	/// <summary>
	/// Advances through 0 to 3, then wraps back to 0.
	/// </summary>
	public static void SetDayTimeValue() {
		
		int currentVal = GetDayTimeValue();
		currentVal++;
		if (currentVal > 3)
		{
			currentVal = 0;
		}
		SetValue(dayTimeKey, currentVal);
	}
	
	public static int GetPlayerAttackType() {
		
		return GetValue(playerAttackKey);
	}
	
	/// <summary>
	/// A stored 0 becomes 1, and any other value becomes 0.
	/// </summary>
	public static void SetPlayerAttackType() {
		
		int value = 0;
		int currentVal = GetValue(playerAttackKey);
		if (currentVal == 0)
		{
			value = 1;
		}
		SetValue(playerAttackKey, value);
	}
	
	public static int GetRainCount() {
		
		return GetValue(rainKey);
	}
	
	/// <summary>
	/// Increments without limit. EffectsHandler reads the value before calling this.
	/// </summary>
	public static void SetRainCount() {
		
		int count = GetValue(rainKey);
		count++;
		SetValue(rainKey, count);
	}
	
	public static int GetRewardVideoValue() {
		
		return GetValue(rewardVideoKey);
	}
	
	/// <summary>
	/// Steps the reward from 0 to 100, then 100 to 200, then adds 200 each call: 400, 600, 800,
	/// 1000. Once it reaches 1000 it stays there.
	/// </summary>
	public static void UpdateRewardVideoValue() {
		
		int value = GetRewardVideoValue();
		if (value == 0)
		{
			value = 100;
		} 
		else if (value == 100)
		{
			value = 200;
		}
		else if (value < 1000)
		{
			value += 200;
		}
		
		SetValue(rewardVideoKey, value);
	}
	
	public static int GetStrengthUpgradePrice() {
		
		return GetValue(strengthUpgradePriceKey);
	}
	
	public static int GetSpeedUpgradePrice() {
		
		return GetValue(speedUpgradePriceKey);
	}
	
	public static int GetStaminaUpgradePrice() {
		
		return GetValue(staminaUpgradePriceKey);
	}
	
	public static int GetStrengthPoints() {
		
		int currentValue = GetStrength();
		
		return GetPoints(currentValue, strengthIncreaseValue, strengthStartingValue);
	}
	
	public static int GetSpeedPoints() {
		
		int currentValue = GetSpeed();
		
		return GetPoints(currentValue, speedIncreaseValue, speedStartingValue);
	}
	
	public static int GetStaminaPoints() {
		
		int currentValue = GetStamina();
		
		return GetPoints(currentValue, staminaIncreaseValue, staminaStartingValue);
	}
	
	/// <summary>
	/// Raises the stat by its step, then doubles its price, so the price follows purchases: 100,
	/// 200, 400 and so on.
	/// </summary>
	public static void UpdateStrength() {
		
		int currentValue = GetStrength();
		SetStrength(strengthIncreaseValue + currentValue);
		UpdateStrengthUpgradePrice();
	}
	
	public static void UpdateSpeed() {
		
		int currentValue = GetSpeed();
		SetSpeed(speedIncreaseValue + currentValue);
		UpdateSpeedUpgradePrice();
	}
	
	public static void UpdateStamina() {
		
		int currentValue = GetStamina();
		SetStamina(staminaIncreaseValue + currentValue);
		UpdateStaminaUpgradePrice();
	}
	
	/// <summary>
	/// The key joins the base key, its hash, the type and the type's hash. An int's hash is the int
	/// itself, so type 3 appends 33 and type 12 appends 1212. Level keys use the same scheme.
	/// </summary>
	public static void UpdateKills(int type, int units) {
		
		string currentKey = killsKey + killsKey.GetHashCode() + type + type.GetHashCode();
		
		int killsVal = GetValue(currentKey);
		SetValue(currentKey, units + killsVal);
	}
	
	/// <summary>
	/// Overwrites the level entry. Any nonzero stars value also leaves the level unlocked, because
	/// IsAdventureUnlocked treats only 0 as locked.
	/// </summary>
	public static void SetAdventureStars(int level, int stars) {
		
		string currentKey = levelKey + levelKey.GetHashCode() + level + level.GetHashCode();
		SetValue(currentKey, stars);
	}
	
	/// <summary>
	/// Writes -1 only for a locked level, so stars already earned are never overwritten. The value
	/// -1 means unlocked with no stars.
	/// </summary>
	public static void UnlockAdventure(int level) {
		
		if (!IsAdventureUnlocked(level)) {
			string currentKey = levelKey + levelKey.GetHashCode() + level + level.GetHashCode();
			SetValue(currentKey, -1);
		}
	}
	
	/// <summary>
	/// Level 1 counts as unlocked even with no stored value. Any other level is locked only while
	/// its entry is 0.
	/// </summary>
	public static bool IsAdventureUnlocked(int level) {
		
		string currentKey = levelKey + levelKey.GetHashCode() + level + level.GetHashCode();
		int unlockValue = GetValue(currentKey);
		
		if (unlockValue == 0 && level != 1) {
			return false;
		}
		return true;
	}
	
	/// <summary>
	/// Returns -1 for a level that is unlocked but not yet scored, and 0 for a level never
	/// unlocked.
	/// </summary>
	public static int GetLevelStars(int level) {
		
		string currentKey = levelKey + levelKey.GetHashCode() + level + level.GetHashCode();
		
		return GetValue(currentKey);
	}
	
	/// <summary>
	/// Negative units spend currency. Only positive units add to the lifetime total, so spending
	/// never lowers it.
	/// </summary>
	public static void UpdateCurrency(int units) {
		
		int currentCurrency = GetCurrency();
		SetValue(currencyKey, units + currentCurrency);
		
		if (units > 0) 
		{
			SetValue(totalCurrencyKey, units + GetTotalCurrency());
		}
	}
	
	/// <summary>
	/// Sums kill types 1 to 10, which are the values of Bear through Sheep in Constants.EnemyType.
	/// </summary>
	public static int GetTotalKills() {
	
		int total = 0;
		for (int i = 1; i <= 10; i ++) {
			total += GetKills(i);
		}
		return total;
	}
	
	public static int GetCurrency() {
		
		return GetValue(currencyKey);
	}
	
	public static int GetTotalCurrency() {
		
		return GetValue(totalCurrencyKey);
	}
	
	public static int GetKills(int type) {
		
		string currentKey = killsKey + killsKey.GetHashCode() + type + type.GetHashCode();
		return GetValue(currentKey);
	}

	/// <summary>
	/// Writes a marker on the first call, so only the first call on a device returns true. A null
	/// or empty stored value counts as a first run.
	/// </summary>
	static bool IsFirstRun() {
		string firstRunVal = KTPlayerPrefs.GetString(firstRunKey);
		if (firstRunVal == null || firstRunVal.Equals(string.Empty)) {
			KTPlayerPrefs.SetString(firstRunKey,"asdlsdkasdsa");
			return true;
		} else {
			return false;
		}
	}
	
	static void UpdateStrengthUpgradePrice() {
		
		DoubleAmount(strengthUpgradePriceKey, GetStrengthUpgradePrice());
	}
	
	static void UpdateSpeedUpgradePrice() {
		
		DoubleAmount(speedUpgradePriceKey, GetSpeedUpgradePrice());
	}
	
	static void UpdateStaminaUpgradePrice() {
		
		DoubleAmount(staminaUpgradePriceKey, GetStaminaUpgradePrice());
	}
	
	/// <summary>
	/// For strength, 20 gives (0/6)+1 = 1, 32 gives 3, and 80 gives 11, which is capped to 10.
	/// Integer division drops partial steps, so 25 still gives 1.
	/// </summary>
	static int GetPoints(int currentValue, int increaseValue, int startingValue) {
		
		int points = ((currentValue - startingValue) / increaseValue) + 1;
		if (points > 10) {
			points = 10;
		}
		
		return points;
	}
	
	/// <summary>
	/// A zero price means it was never set, so the starting price is stored instead. Otherwise the
	/// price doubles, for example from 400 to 800.
	/// </summary>
	static void DoubleAmount(string key, int val) {
		if (val == 0) {
			SetValue(key, upgradesStartingPrice);
		} else {
			SetValue(key, val * 2);
		}
	}
	
	static void SetStrength(int units) {
		SetValue(strengthKey, units);
	}
	
	static void SetSpeed(int units) {
		SetValue(speedKey, units);
	}
	
	static void SetStamina(int units) {
		SetValue(staminaKey, units);
	}
	
	static void SetValue(string key, int val) {
		KTPlayerPrefs.SetInt(key, val);
	}
	
	static int GetValue(string key) {
		return KTPlayerPrefs.GetInt(key);
	}
	
	/// <summary>
	/// The guard makes repeated calls harmless. Only the first call starts ads. On a fresh install
	/// it also seeds the stats at their starting values, sets each price to 100 through
	/// DoubleAmount's zero case, and sets the reward value to 100.
	/// </summary>
	public static void Init() {
		
		if (!isInitialized) {
			isInitialized = true;
			AdManager.Init();
			if (IsFirstRun()) {
				UpdateRewardVideoValue();
				SetStrength(strengthStartingValue);
				SetSpeed(speedStartingValue);
				SetStamina(staminaStartingValue);
				UpdateSpeedUpgradePrice();
				UpdateStrengthUpgradePrice();
				UpdateStaminaUpgradePrice();
			}
		}
	}
	
	/// <summary>
	/// Game time is the stored stamina value itself.
	/// </summary>
	public static int GetGameTime() {
		
		return GetStamina();
	}

	public static int GetStrength() {
		
		return GetValue(strengthKey);
	}

	public static int GetSpeed() {
		
		return GetValue(speedKey);
	}

	public static int GetStamina() {
		
		return GetValue(staminaKey);
	}
	
	/// <summary>
	/// Builds the adventure chosen by adventureNumber, and each case fills the single slot of the
	/// one-element arrays. A number outside 1 to 12 returns empty text, zero counts and bonus, and
	/// kEnemyNone as the target, since that is the enum array's default.
	/// </summary>
	public static Constants.AdventuresData GetAdventuresData() {
		
		string heading = string.Empty;
		string description = string.Empty;
		string winMessage = string.Empty;
		int[] killCount = new int[1];
		int[] totalCount = new int[1];
		int bonusVal = 0;
		int extraCount = 0;
		Constants.EnemyType[] targetType = new Constants.EnemyType[1];
		Constants.ExtraType extraType = Constants.ExtraType.kExtraNone;
		
		switch (adventureNumber) {
		case 1:
			heading = "Chicken Run";
			description = "Kill 2 Chickens";
			killCount[0] = 2;
			totalCount[0] = 8;
			bonusVal = 200;
			targetType[0] = Constants.EnemyType.kEnemyChicken;
			winMessage = "That was Easy!";
			break;
		case 2:
			heading = "Rabbit Hunt";
			description = "Kill 2 Rabbits";
			killCount[0] = 2;
			totalCount[0] = 8;
			bonusVal = 400;
			targetType[0] = Constants.EnemyType.kEnemyRabbit;
			winMessage = "Nice Shot!";
			break;
		case 3:
			heading = "Rabbit Hunt 2";
			description = "Kill 4 Rabbits";
			killCount[0] = 4;
			totalCount[0] = 8;
			bonusVal = 400;
			targetType[0] = Constants.EnemyType.kEnemyRabbit;
			winMessage = "Great work!!";
			break;
		case 4:
			heading = "Goat Hunt";
			description = "Kill 1 Goat";
			killCount[0] = 1;
			totalCount[0] = 4;
			bonusVal = 400;
			targetType[0] = Constants.EnemyType.kEnemyGoat;
			winMessage = "Nice Shot!";
			break;
		case 5:
			heading = "Fox Hunt";
			description = "Kill 1 Fox";
			killCount[0] = 1;
			totalCount[0] = 3;
			bonusVal = 600;
			targetType[0] = Constants.EnemyType.kEnemyFox;
			winMessage = "Sharpshooter!";
			break;
		case 6:
			heading = "Owl Hunt";
			description = "Kill an Owl";
			killCount[0] = 1;
			totalCount[0] = 3;
			bonusVal = 800;
			targetType[0] = Constants.EnemyType.kEnemyOwl;
			winMessage = "Awesome!";
			break;
		case 7:
			heading = "Snake Hunt";
			description = "Kill 2 Snake";
			killCount[0] = 2;
			totalCount[0] = 6;
			bonusVal = 800;
			targetType[0] = Constants.EnemyType.kEnemySnake;
			winMessage = "Well Done Hunter!";
			break;
		case 8:
			heading = "Wolf Takedown";
			description = "Kill 2 Wolves";
			killCount[0] = 2;
			totalCount[0] = 3;
			bonusVal = 800;
			targetType[0] = Constants.EnemyType.kEnemyWolf;
			winMessage = "Well Done Hunter!";
			break;
		case 9:
			heading = "Bear Takedown";
			description = "Kill 1 Bear";
			killCount[0] = 1;
			totalCount[0] = 2;
			bonusVal = 800;
			targetType[0] = Constants.EnemyType.kEnemyBear;
			winMessage = "Well Done!";
			break;
		case 10:
			heading = "Super Hunter Takedown";
			description = "Kill 2 Pumas";
			killCount[0] = 2;
			totalCount[0] = 4;
			bonusVal = 800;
			targetType[0] = Constants.EnemyType.kEnemyPuma;
			winMessage = "Super Shot!";
			break;
		case 11:
			heading = "Fox Hunt 2";
			description = "Kill 4 Fox";
			killCount[0] = 4;
			totalCount[0] = 10;
			bonusVal = 800;
			targetType[0] = Constants.EnemyType.kEnemyFox;
			winMessage = "One more to Go!";
			break;
		case 12:
			heading = "2 Wolves";
			description = "Kill 2 Wolves";
			killCount[0] = 2;
			totalCount[0] = 4;
			bonusVal = 800;
			targetType[0] = Constants.EnemyType.kEnemyWolf;
			winMessage = "You Win The Game!";
			break;
		}
		
		return new Constants.AdventuresData(heading, description, 
		                          killCount, bonusVal, 
		                          targetType, extraType, 
		                          extraCount, totalCount, winMessage);
	}
}
