/*
 * Runs the main menu: it shows saved progress from Controller, slides panels between screens, buys
 * stat upgrades and starts game modes. Start fills every label through UpdateData and may jump
 * straight to the upgrades panel. All navigation goes through Move, which tweens two panels with
 * iTween and blocks further moves until MovementComplete runs; a scene chosen by StartGame loads
 * only then. Upgrades deduct currency via CanUpdate, then re-run UpdateData so the bars and prices
 * match the new values.
 */
using UnityEngine;

public class Menu : MonoBehaviour
{	
	// left
	public float XNegValue;

	// right
	public float XPosValue;

	// down
	public float YNegValue;

	// up
	public float YPosValue;

	public Transform mainMenuTransform;
	public Transform killsMenuTransform;
	public Transform upgradesMenuTransform;
	public Transform adventuresMenuTransform;
	public Transform loadingMenuTransform;
	public Transform battlesMenuTransform;

	public Transform strengthBarGroup;
	public Transform speedBarGroup;
	public Transform staminaBarGroup;

	public Popup upgradesPopup;

	public Transform levelButtons;

	public UILabel totalKillsLabel;
	public UILabel strengthUpgradePriceLabel;
	public UILabel speedUpgradePriceLabel;
	public UILabel staminaUpgradePriceLabel;
	public UILabel availableCurrencyLabel;
	public UILabel totalCurrencyLabel;
	public UILabel rewardVideoLabel;
	

	public UILabel[] killCounterLabels;

	public GameObject objects3D;
	public GameObject background;

	/// <summary>
	/// Scene name set by StartGame and consumed by MovementComplete; while it is null, a move only
	/// slides panels.
	/// </summary>
	private string sceneToLoad;
	/// <summary>
	/// True from the start of a Move until the first MovementComplete; while it is set, further
	/// moves are dropped.
	/// </summary>
	private bool isMoving;

	void Start ()
	{
		Destroy (background);
		objects3D.SetActive (true);
		Controller.Init ();
		isMoving = false;
		sceneToLoad = null;
		UpdateData ();
		// The flag is cleared before use, so the instant jump to upgrades happens once per
		// request.
		if (Controller.shouldSwitchToUpgrades) {
			Controller.shouldSwitchToUpgrades = false;
			ShowUpgradesMenu (true);
		}
		// Invoke finds the method by its name string, so renaming CheckForStartingAd would quietly
		// stop the ad check.
		Invoke ("CheckForStartingAd", 1f);
	}

	private void CheckForStartingAd(){

		if (!Controller.isProVersion && Controller.canPlayStartingAd) {
			AdManager.ShowInterstitial();
		}
	}

	void Update ()
	{
		// On Android the back button registers as Escape, so it quits the app.
		if (Input.GetKeyDown (KeyCode.Escape)) {
			Application.Quit ();	
		}
	}

	private void UpdateData(){
		totalKillsLabel.text = Controller.GetTotalKills ().ToString ();
		totalCurrencyLabel.text = Controller.GetTotalCurrency ().ToString ();
		availableCurrencyLabel.text = Controller.GetCurrency().ToString ();
		rewardVideoLabel.text = Controller.GetRewardVideoValue ().ToString ();
		for (int i = 0; i < killCounterLabels.Length; i++) {
			// Kill counters are 1-based in Controller: label 0 shows GetKills(1).
			killCounterLabels [i].text = Controller.GetKills (i+1).ToString();
		}


		for (int i = 0; i < levelButtons.childCount; i++) {
			// Children must be named LevelButton_1 up to LevelButton_N for N children; a missing
			// name makes FindChild return null and this line throw.
			LevelButton levelButton = levelButtons.FindChild("LevelButton_" + (i + 1) ).gameObject.GetComponent<LevelButton>();
			bool isUnlocked = Controller.IsAdventureUnlocked (i + 1);
			int stars = Controller.GetLevelStars(i + 1);
			levelButton.Init(i + 1, isUnlocked, stars);
		}


		int strengthBars = Controller.GetStrengthPoints ();
		int speedBars = Controller.GetSpeedPoints ();
		int staminaBars = Controller.GetStaminaPoints ();
		
		UpdateBars (strengthBarGroup, strengthBars);
		UpdateBars (speedBarGroup, speedBars);
		UpdateBars (staminaBarGroup, staminaBars);
		
		// 10 points is the cap: at 10 the parent of the price label is hidden instead of showing a
		// price.
		if (strengthBars < 10) {
			strengthUpgradePriceLabel.text = Controller.GetStrengthUpgradePrice ().ToString();
		} else {
			strengthUpgradePriceLabel.transform.parent.gameObject.SetActive (false);
		}
		
		if (speedBars < 10) {
			speedUpgradePriceLabel.text = Controller.GetSpeedUpgradePrice ().ToString();
		} else {
			speedUpgradePriceLabel.transform.parent.gameObject.SetActive (false);
		}
		
		if (staminaBars < 10) {
			staminaUpgradePriceLabel.text = Controller.GetStaminaUpgradePrice ().ToString();
		} else {
			staminaUpgradePriceLabel.transform.parent.gameObject.SetActive (false);
		}
	}

	/// <summary>
	/// Shows the first currentValue bars: with 3 and ten children, Bar_1 to Bar_3 are active and
	/// Bar_4 to Bar_10 are off. Children must be named Bar_1 onward.
	/// </summary>
	private void UpdateBars(Transform barsParent, int currentValue){
		for (int i = 0; i < barsParent.childCount; i++) {
			GameObject bar = barsParent.FindChild ("Bar_" + (i + 1)).gameObject;
			if(currentValue >= i + 1){
				bar.SetActive(true);
			}
			else{
				bar.SetActive(false);
			}
		}
	}

	private void Move(Transform panel1, Transform panel2, Vector2 panel1TargetPos, Vector2 panel2TargetPos, bool isInstant = false)
	{
		// Moves are ignored entirely while the popup is visible or a slide is still running.
		if (!IsPopupShowing () && !isMoving) {

			isMoving = true;
			// The instant path calls MovementComplete directly, so isMoving is cleared within this
			// same call.
			if (isInstant) {
				panel1.transform.localPosition = panel1TargetPos;
				panel2.transform.localPosition= panel2TargetPos;
				MovementComplete();
			} else {
				// Both tweens name MovementComplete as their callback, so it runs twice per
				// animated move; the first call already clears isMoving.
				iTween.MoveTo (panel1.gameObject, iTween.Hash ("time", 0.5f, "islocal", true, "x", panel1TargetPos.x, "y", panel1TargetPos.y, "easetype", iTween.EaseType.easeInOutQuad, "onCompleteTarget", gameObject, "onComplete", "MovementComplete"));
				iTween.MoveTo (panel2.gameObject, iTween.Hash ("time", 0.5f, "islocal", true, "x", panel2TargetPos.x, "y", panel2TargetPos.y, "easetype", iTween.EaseType.easeInOutQuad, "onCompleteTarget", gameObject, "onComplete", "MovementComplete"));
			}
		}
		
	}

	private void MovementComplete(){
		isMoving = false;
		if (sceneToLoad != null) {
			// The name is copied and the field cleared before loading, so the second tween
			// callback finds null and does not load the scene again.
			string _sceneToLoad = sceneToLoad;
			sceneToLoad = null;
			Resources.UnloadUnusedAssets();
			Application.LoadLevel(_sceneToLoad);
		}
	}

	/// <summary>
	/// Deducts only when affordable: 120 against a price of 100 leaves 20 and returns true, while
	/// 80 returns false and nothing changes.
	/// </summary>
	private bool CanUpdate(int price){
		int val = Controller.GetCurrency ();
		if (val >= price) {
			Controller.UpdateCurrency(-price);
			return true;
		} else {
			return false;
		}
	}

	private void PlayUpgradeSound(){
		// Plays only if an AudioSource is attached to this object.
		if (audio) {
			audio.Play();
		}
	}

	private void ShowLowMeatPopup(){
		if (AdManager.IsRewardedVideoAvailable()) {
			upgradesPopup.Init ("Not enough meat\nunits to upgrade.\n\nWatch video to earn\nfree meat units.");
		} else {
			upgradesPopup.Init ("Not enough meat\nunits to upgrade.");
		}
	}

	/// <summary>
	/// Adds the current reward amount before Controller updates it, refreshes the labels, then
	/// unregisters so this handler does not fire for a later video.
	/// </summary>
	private void RewardedVideoComplete(){
		Controller.UpdateCurrency (Controller.GetRewardVideoValue ());
		Controller.UpdateRewardVideoValue ();

		UpdateData ();
		AdManager.UnRegisterRewardVideoCompletion ();
	}

	private bool IsPopupShowing(){
		return upgradesPopup.IsPopupActive ();
	}

	#region Button Actions

	/// <summary>
	/// The current panel slides to XNegValue and the loading panel to the center; the scene loads
	/// once that slide completes.
	/// </summary>
	private void StartGame(Transform currentMenuTransform){
		sceneToLoad = "GamePlayScene";
		Move (currentMenuTransform, loadingMenuTransform, new Vector2 (XNegValue, 0f), new Vector2 (0f, 0f));
	}

	public void ShowKillsMenu ()
	{
		Move (mainMenuTransform, killsMenuTransform, new Vector2 (XPosValue, 0f), new Vector2 (0f, 0f));
	}

	public void HideKillsMenu ()
	{
		Move (mainMenuTransform, killsMenuTransform, new Vector2 (0f, 0f), new Vector2 (XNegValue, 0f));	
	}

	public void ShowUpgradesMenu (bool isInstant = false)
	{
		// Starts caching a rewarded video before the panel opens; Start passes isInstant true to
		// skip the slide.
		AdManager.CacheRewardedVideo ();
		Move (mainMenuTransform, upgradesMenuTransform, new Vector2 (XPosValue, 0f), new Vector2 (0f, 0f), isInstant);
	}

	public void HideUpgradesMenu ()
	{
		Move (mainMenuTransform, upgradesMenuTransform, new Vector2 (0f, 0f), new Vector2 (XNegValue, 0f));
	}

	public void ShowAdventuresMenu ()
	{
		Move (mainMenuTransform, adventuresMenuTransform, new Vector2 (XNegValue, 0f), new Vector2 (0f, 0f));
	}

	public void HideAdventuresMenu ()
	{
		Move (mainMenuTransform, adventuresMenuTransform, new Vector2 (0f, 0f), new Vector2 (XPosValue, 0f));	
	}

	public void ShowBattlesMenu ()
	{
		Move (mainMenuTransform, battlesMenuTransform, new Vector2 (XNegValue, 0f), new Vector2 (0f, 0f));
	}
	
	public void HideBattlesMenu ()
	{
		Move (mainMenuTransform, battlesMenuTransform, new Vector2 (0f, 0f), new Vector2 (XPosValue, 0f));	
	}

	public void HideUpgradesPopup(){
		upgradesPopup.Hide ();
	}
	
	public void StartWildPlay ()
	{
		Controller.SetGameType (Constants.GameType.kGameTypeNormal);
		StartGame (mainMenuTransform);
	}

	public void StartBattle(Constants.EnemyType type){
		Controller.SetGameType (Constants.GameType.kGameTypeBattles);
		Controller.SetBattleType (type);
		StartGame (battlesMenuTransform);
	}

	public void UpgradeStrength(){
		if (CanUpdate (Controller.GetStrengthUpgradePrice ())) {
			Controller.UpdateStrength();
			UpdateData();
			PlayUpgradeSound ();
		} else {
			ShowLowMeatPopup();
		}
	}
	
	public void UpgradeSpeed(){
		if (CanUpdate (Controller.GetSpeedUpgradePrice ())) {
			Controller.UpdateSpeed ();
			UpdateData();
			PlayUpgradeSound ();
		} else {
			ShowLowMeatPopup();
		}
	}

	public void UpgradeStamina(){
			if (CanUpdate (Controller.GetStaminaUpgradePrice ())) {
			Controller.UpdateStamina ();
			UpdateData();
			PlayUpgradeSound ();
		} else {
			ShowLowMeatPopup();
		}
	}

	public void LoadAdventure(int num){
		bool isAdventureUnlocked = Controller.IsAdventureUnlocked (num);
		if (isAdventureUnlocked) {
			Controller.SetGameType (Constants.GameType.kGameTypeAdventures);
			// Game type and adventure number are set before StartGame, so they are in place when
			// the scene loads.
			Controller.adventureNumber = num;
			StartGame (adventuresMenuTransform);
		} else {
			// A locked adventure only logs to the console, with no popup or movement.
			print("still locked " + num);
		}
	}

	public void ShowRewardedVideo(){
		// Ignored while a popup is open, matching the guard in Move.
		if (!IsPopupShowing ()) {
			bool rewardVideoSuccess = AdManager.ShowRewardedVideo ();
			if (rewardVideoSuccess) {
				AdManager.RegisterRewardVideoCompletion (new AdManager.AdManagerDelegate (RewardedVideoComplete));
				// Outside Android and iOS the reward is granted right away, without waiting for
				// the registered callback.
				if (Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer) {
					RewardedVideoComplete ();
				}
			} else {
				upgradesPopup.Init ("Video not\navailable.\n\nTry again\nLater.");
			}
	}
	}

	#endregion
}
