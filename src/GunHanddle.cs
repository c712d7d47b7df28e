/*
 * Switches which gun object is active and shows the crosshair, or hides the crosshair again. Fire
 * works only while GameController reports ShowCrossHair: it casts a ray along the main camera's
 * forward direction against targetLayer and damages a hit KTEnemy by Controller.GetStrength().
 */
using UnityEngine;

public class GunHanddle : MonoBehaviour {

	public GameObject[] guns;
	public GameObject crossHair;
	public LayerMask targetLayer;

	public void SwitchGun(int index) {
		for (int i = 0; i < guns.Length; i++) {
			guns[i].SetActive(i == index);
		}
		crossHair.SetActive(true);
	}

	public void StopZooming() {
		crossHair.SetActive(false);
	}

	public void Fire() {
		if (!GameController.SharedController().ShowCrossHair) {
			return;
		}
		RaycastHit hit;
		Transform cameraTransform = Camera.main.transform;
		if (Physics.Raycast(cameraTransform.position, cameraTransform.forward, out hit, Mathf.Infinity, targetLayer.value)) {
			KTEnemy enemy = hit.transform.GetComponent<KTEnemy>();
			if (enemy) {
				enemy.ApplyDamage(Controller.GetStrength());
			}
		}
	}
}
