/*
 * Message popup whose visibility is its own active flag: Init sets text and shows it, and Hide
 * deactivates it.
 */
using UnityEngine;

public class Popup : MonoBehaviour {
	
	public UILabel messageLabel;

	// Use this for initialization
	void Start () {
	
	}

	public void Init(string text){
		messageLabel.text = text;
		gameObject.SetActive (true);
	}
	
	public void Hide(){
		gameObject.SetActive (false);
	}

	public bool IsPopupActive(){
		return gameObject.activeSelf;
	}

}
