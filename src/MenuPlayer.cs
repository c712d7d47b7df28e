/*
 * Starts the menu chase: after chaseStartDelay the player runs and starts its hoMove, and
 * callEnemyDelay later the enemy runs, at 3.5 s by default.
 */
using UnityEngine;
using System.Collections;

public class MenuPlayer : MonoBehaviour {

	public MenuEnemy enemy;
	public string runAnimName;
	public float chaseStartDelay = 0.5f;
	public float callEnemyDelay = 3f;
	public float runSpeed = 1f;

	// Use this for initialization
	void Start () {
		animation [runAnimName].speed = runSpeed;
		StartCoroutine (Chase ());
	}

	IEnumerator Chase()
	{
		yield return new WaitForSeconds (chaseStartDelay);
		animation.Play (runAnimName);
		gameObject.GetComponent<hoMove> ().StartMove ();
		StartCoroutine (CallEnemy());
	}
	
	IEnumerator CallEnemy()
	{
		yield return new WaitForSeconds (callEnemyDelay);
		enemy.Run();
	}
}
