using UnityEngine;

public class CarCameras : MonoBehaviour {

	public Transform target;
	public float distance = 6f;
	public float height = 2f;
	public float pitchAngle = 10f;

	void LateUpdate () {
		// Behind the target at height, pitched down by pitchAngle.
		transform.position = target.position + target.rotation * new Vector3 (0, height, -distance);
		transform.rotation = target.rotation * Quaternion.Euler (pitchAngle, 0, 0);
	}
}
