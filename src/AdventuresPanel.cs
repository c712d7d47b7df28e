/*
 * Shows the adventure start, failed or completed panel. It sets the labels and switches the
 * buttons, heading and star sprites on or off according to the panel type.
 */
using UnityEngine;

public class AdventuresPanel : MonoBehaviour {

	public UILabel titleLabel;
	public UILabel headingLabel;
	public UILabel descriptionLabel;

	public UISprite[] stars;

	public UIButton restartButton;
	public UIButton homeButton;
	public UIButton playButton;
	
	// Use this for initialization
	void Start () {
	
	}

	/// <summary>
	/// On start, the heading replaces the stars and home and restart are hidden. Other types show
	/// home, restart and the stars, and a failed panel also hides play.
	/// </summary>
	public void Init(Constants.AdventuresPanelType type, string title, string heading, string desc, 
	                 int totalStars) {
		
		gameObject.SetActive(true);
		titleLabel.text = title;
		descriptionLabel.text = desc;
		
		if (type == Constants.AdventuresPanelType.kAdventuresPanelStart) {
			homeButton.gameObject.SetActive(false);
			restartButton.gameObject.SetActive(false);
			headingLabel.gameObject.SetActive(true);
			
			for (int i = 0; i < stars.Length; i++) {
				stars[i].gameObject.SetActive(false);
			}
			
			headingLabel.text = heading;
		} else {
			
			homeButton.gameObject.SetActive(true);
			restartButton.gameObject.SetActive(true);
			if (type == Constants.AdventuresPanelType.kAdventuresPanelFailed) {
				playButton.gameObject.SetActive(false);
			}
			
			for (int i = 0; i < stars.Length; i++) {
				stars[i].gameObject.SetActive(true);
			}
			headingLabel.gameObject.SetActive(false); 
			
			// Stars beyond totalStars get the _Background suffix added to their current sprite
			// name. With three stars and totalStars 2, only index 2 switches to its background
			// sprite.
			for (int i = 0; i < stars.Length; i++) {
				string newSprite = stars[i].spriteName; 
				if (i + 1 > totalStars) {
					newSprite += "_Background";
				} 
				stars[i].spriteName = newSprite;
			}
		}		
	}
}
