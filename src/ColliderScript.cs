/*
 * Raises the public slowMotion flag when something enters this trigger, clearing it on exit.
 */
using UnityEngine;

public class ColliderScript : MonoBehaviour {

	public bool slowMotion;

	void OnTriggerEnter(){
		slowMotion = true;
	}

	void OnTriggerExit(){
		slowMotion = false;
	}
}
