/*
 * Receives in-game UI button presses and forwards them to the shared GameController, the main
 * camera's KTCamera or AdManager.
 */
using UnityEngine;

public class GameplayClickHandler : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	public void AttackClicked() {
		
		GameController.SharedController().gunHandle.Fire();
	}
	
	public void PauseClicked() {

		// Pause is allowed only while play is interactive and started. Resume below requires the
		// opposite, not interactive, so each button works only in its own state.
		if (GameController.SharedController().CanInteract && GameController.SharedController().HasGameStarted == true) {
			GameController.SharedController().PauseGame(true);	
		}
	}
	
	public void HomeClicked() {

		GameController.SharedController().HomePressed();
	}
	
	public void RestartClicked() {
		// The persisted count drives ads. Restarts 2, 4, 6 and so on show an interstitial before
		// the restart proceeds.
		int restartCount = Controller.UpdateRestartCount();
		if (restartCount % 2 == 0 && restartCount > 1)
		{
			AdManager.ShowInterstitial();
		}
		GameController.SharedController().RestartPressed();
	}
	
	public void ResumeClicked() {
		if (!GameController.SharedController().CanInteract && GameController.SharedController().HasGameStarted == true) {
			GameController.SharedController().PauseGame(false);	
		}
	}
	
	public void AdventuresPlayClicked() {
		GameController.SharedController().AdventuresPlayClicked();
	}
	
	public void UpgradesClicked() {
		
		GameController.SharedController().UpgradesPressed();
	}
	
	public void CameraClicked() {
		Camera.main.GetComponent<KTCamera>().SwitchCamera();
	}
	
	public void MoreGamesPressed() {
		
		AdManager.ShowMoreApps();
	}
}
