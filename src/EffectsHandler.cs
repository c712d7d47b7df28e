/*
 * At scene start, turns on one randomly chosen rain effect when a stored counter reaches a
 * multiple of 5.
 */
using UnityEngine;

public class EffectsHandler : MonoBehaviour {
	
	public GameObject[] rainEffects;
	
	void Start () {
	
		PlaceRain();
	}
	
	void PlaceRain() {
		
		int count = Controller.GetRainCount();
		Controller.SetRainCount();
		// Tests the value read before incrementing. The count > 1 check excludes 0, so rain
		// appears at 5, 10, 15 and so on.
		if (count % 5 == 0 && count > 1) 
		{
			GameObject rain = rainEffects[Random.Range(0, rainEffects.Length)];
			rain.SetActive(true);
		}
	}
}
