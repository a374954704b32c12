/*
 * Swings the local z angle back and forth by speed degrees each frame, reversing when it leaves
 * the range from min to max.
 */
using UnityEngine;

public class RotatingZRange : MonoBehaviour {

	public float speed;

	public float min;
	public float max;
	
	private float curSpeed;
	
	// Use this for initialization
	void Start () {
		curSpeed = speed;
	}
	
	// Update is called once per frame
	void Update () {
		// eulerAngles.z is read in 0 to 360, so the limits must be in that range: a tilt of -10
		// degrees reads as 350 and counts as above max.
		if (transform.localRotation.eulerAngles.z < min) {
			curSpeed = speed;
	} else if (transform.localRotation.eulerAngles.z > max) {
			curSpeed = -speed;
		}
		transform.localRotation = Quaternion.Euler (transform.localRotation.eulerAngles.x,
		                                            transform.localRotation.eulerAngles.y,
		                                            transform.localRotation.eulerAngles.z + curSpeed);
	}
}
