/*
 * Menu-scene enemy: its run speed is set at start, and Run starts the animation and its hoMove.
 */
using UnityEngine;

public class MenuEnemy : MonoBehaviour {

	public string runAnimName;
	public float runAnimSpeed = 1f;

	// Use this for initialization
	void Start () {
		animation [runAnimName].speed = runAnimSpeed;
	}
	
	public void Run () {
		animation.CrossFade (runAnimName);
		gameObject.GetComponent<hoMove> ().StartMove ();
	}
}
