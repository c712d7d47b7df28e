/*
 * Calls Remove on the linked enemy once its renderer is no longer seen by any camera.
 */
using UnityEngine;

public class EnemyRenderer : MonoBehaviour {

	public KTEnemy parent;
	
	private void OnBecameInvisible() {
		parent.Remove();
	}
}
