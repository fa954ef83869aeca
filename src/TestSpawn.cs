using UnityEngine;

public class TestSpawn : MonoBehaviour {
    public Transform car;
	// Use this for initialization
	void Start () {
        // Copy takes this object's position and rotation; assign car first.
        Transform clone = Instantiate(car, transform.position, transform.rotation) as Transform;
	}
	
	// Update is called once per frame
	void Update () {
	}
}
