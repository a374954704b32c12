/*
 * Adds speed degrees to the local z angle every physics step, keeping x and y. The rate is per
 * fixed step, not per second.
 */
using UnityEngine;

public class RotatingZ : MonoBehaviour {

	public float speed;

	// Use this for initialization
	void Start () {
	
	}
	
	void FixedUpdate () {
		transform.localRotation = Quaternion.Euler (transform.localRotation.eulerAngles.x,
		                                            transform.localRotation.eulerAngles.y,
		                                            transform.localRotation.eulerAngles.z + speed
		                                            );
	}
}
