/*
 * Shows the live combination Controller selects, then has Controller advance to the next one.
 */
using UnityEngine;

public class LiveSceneHandler : MonoBehaviour {

	public GameObject[] liveCombinations;

	// Use this for initialization
	void Start () {
		int val = Controller.GetCombinationValue();
		liveCombinations [val].SetActive (true);
		Controller.UpdateCombinationValue ();
	}

}
