using UnityEngine;

public class RadarTarget : MonoBehaviour {

	public Transform targetTransform;

	private Vector3 anglesDiff;
	private Vector3 posDiff;
	// Use this for initialization
	void Start () {
		// Offsets are captured once at Start and then kept constant in world space. The position
		// offset does not rotate with the target.
		anglesDiff = targetTransform.eulerAngles - transform.eulerAngles;
		posDiff = targetTransform.position - transform.position;
	}
	
	// Update is called once per frame
	void Update () {
		transform.position = targetTransform.position - posDiff;
		transform.eulerAngles = targetTransform.eulerAngles - anglesDiff;
	}
}
