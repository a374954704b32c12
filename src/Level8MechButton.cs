/*
 * Passes one hit to the mech for each press. Further trigger entries are ignored for the
 * PressButton coolDown, so one press cannot count twice.
 */
using UnityEngine;

public class Level8MechButton : MonoBehaviour {
	public Level8Mech robot; 
	[HideInInspector] public	bool canBePressed = true;
	
	public void OnTriggerEnter2D () {
		if (canBePressed) {
			canBePressed = false;
			robot.TakeDamage ();
			Invoke ("CanBePressedAgain", gameObject.GetComponent<PressButton> ().coolDown);
		}
	}
	
	void CanBePressedAgain () {
		canBePressed = true;
	}
}
