/*
 * Tracks the target's x and z after updates, keeping camera height.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour {

	public Transform Target;

	void LateUpdate () {
		transform.position = new Vector3 (Target.position.x, transform.position.y, Target.position.z);
	}
}
