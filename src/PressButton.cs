using UnityEngine;

public class PressButton : MonoBehaviour {

	[HideInInspector] public bool canBePressed = true;
	public GameObject buttonActive;
	public GameObject buttonNotActive;
	/// <summary>
	/// Seconds until the button pops back up, with the active visual and sound; a value of zero or
	/// less keeps it pressed for good, since CanBePressedAgain is then never scheduled.
	/// </summary>
	public float coolDown = 1.0f;

	void OnTriggerEnter2D(){
		if (canBePressed) {
			canBePressed = false;
			buttonActive.SetActive (false);
			buttonNotActive.SetActive (true);
			this.audio.Play ();
			if (coolDown > 0.0f)
				Invoke("CanBePressedAgain", coolDown);
		}
	}

	void CanBePressedAgain(){
		canBePressed = true;
		buttonActive.SetActive (true);
		buttonNotActive.SetActive (false);
		this.audio.Play ();
	}
}
