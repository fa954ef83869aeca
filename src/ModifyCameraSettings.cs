/*
 * At scene start, adds this object's height and rotation offsets once to a CarCameras found in the
 * scene.
 */
using UnityEngine;
public class ModifyCameraSettings : MonoBehaviour {

	public CarCameras carCameras;
	public float height;
	public float rotation;

	void Start () {
		// Replaces any reference set in the inspector; if the scene has none, nothing is changed.
		carCameras =  FindObjectOfType (typeof(CarCameras)) as CarCameras;
		if (carCameras != null) {
			carCameras.height += height;
			carCameras.pitchAngle += rotation;
		}
	}
	

	void Update () {

	}
}
