/*
 * Reveals the strike button, pulses it for 3 seconds and destroys itself on start.
 */
using UnityEngine;

public class Level1StrikeTrigger : MonoBehaviour {

	public GuiManager gm;
	
	// Use this for initialization
	void Start () {
		gm.showStrikeButton();
		gm.TutorialPulseStrikeButtonSomeTime(3f);
		Destroy(gameObject);
	}
}
