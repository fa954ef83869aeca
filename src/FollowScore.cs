/*
 * Places the canvas at a fixed x, y, z offset from the object named "SCOREPLACE" and turns it to
 * match the camera's rotation. It searches for that object each frame until it is found.
 */
using UnityEngine; 
using UnityEngine.SceneManagement; 

public class FollowScore : MonoBehaviour {
    public GameObject cog;
    public GameObject canvas;
    public GameObject camera;
    public float x; 
    public float y; 
    public float z; 

    void Update() {
        if (cog == null) {
            cog = GameObject.Find("SCOREPLACE");
        }
    }

    /// <summary>
    /// Nothing moves while cog is null. The canvas offset is applied to the object's position on
    /// each axis.
    /// </summary>
    void LateUpdate() {
        if (cog != null) {
            Vector3 position = cog.transform.position;
            position.x += x;
            position.y += y;
            position.z += z;
            canvas.transform.position = position;
            canvas.transform.rotation = camera.transform.rotation;
        }
    }
}
