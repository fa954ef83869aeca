using UnityEngine;

public class TestSpawn : MonoBehaviour {
    public Transform car;
	// Use this for initialization
	void Start () {
        // Copy takes this object's position and rotation; assign car first.
        Instantiate(car, transform.position, transform.rotation);
	}
	
	// Update is called once per frame
	void Update () {
	}
}
