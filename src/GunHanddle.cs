using UnityEngine;

public class GunHanddle : MonoBehaviour {

	public GameObject[] guns;
	public GameObject crossHair;

	public void SwitchGun(int index) {
		for (int i = 0; i < guns.Length; i++) {
			guns[i].SetActive(i == index);
		}
		crossHair.SetActive(true);
	}

	public void StopZooming() {
		crossHair.SetActive(false);
	}
}
