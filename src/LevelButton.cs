/*
 * Sets up one level-select button: its number, a lock icon when locked, and star sprites.
 */
using UnityEngine;

public class LevelButton : MonoBehaviour {

	public UISprite[] starSprites;
	public UISprite lockSprite;
	public UILabel numberLabel;

	// Use this for initialization
	void Start () {
	
	}

	public void Init(int levelNumber, bool isUnlocked, int stars){
		numberLabel.text = levelNumber.ToString ();
		lockSprite.gameObject.SetActive (!isUnlocked);
		if (isUnlocked) {
			for(int i = 0; i < starSprites.Length; i++){
				string spriteName = starSprites[i].spriteName;
				// Unearned stars switch to the _Background sprite; 1 star of 3 changes sprites 2
				// and 3.
				if(i + 1 > stars && !spriteName.Contains("Background")){
					spriteName += "_Background";
				}
				starSprites[i].spriteName = spriteName;
			}
		} else {
			for(int i = 0; i < starSprites.Length; i++){
				starSprites[i].gameObject.SetActive(false);
			}
		}
	}
	
}
