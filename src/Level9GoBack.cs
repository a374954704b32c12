/*
 * Turns the player back when they head the wrong way on level 9. Entry freezes input, disables the
 * menu and shows a robot speech bubble in the chosen language. A tap that ends within 6 world
 * units of the bubble hides it, turns the player right and walks them for 1.5 s. ReturnActivity
 * then resets every flag, so the trigger can fire again.
 */
using UnityEngine;

public class Level9GoBack : MonoBehaviour {

	public PlayerMove pm;
	public GameObject robot;
	bool activity,tapWait,playerMoving;

	string ruString1 = "Куда это ты направился? Нам надо сваливать с этого корабля!";
	string enString1 = "Where do you think you going? We need to get out of this ship!";

	void OnTriggerEnter2D () {
		if (!activity) {
			pm.blockInput = true;
			SpeechBubble cs = robot.GetComponent<SpeechBubble> ();
			cs.enabled = true;
			cs.englishString = enString1;
			cs.russianString = ruString1;
			activity = true;
			// The menu flag is static and shared, so it must be turned back on in ReturnActivity.
			InGameMenuButton.enabledMenu = false;
		}
	}

	void FixedUpdate () {
		if (playerMoving) {
			pm.GetComponent<Animator>().SetFloat("HM", 1);
			// Only horizontal velocity is forced each step; vertical velocity is kept so gravity
			// still applies during the walk back.
			pm.rigidbody2D.velocity = new Vector2(pm.walkSpeed, pm.rigidbody2D.velocity.y);
		} else {
			// A tap takes two steps: Began arms tapWait, and a later Ended is then checked against
			// the bubble position.
			if (activity && Input.touchCount > 0) {
				if (Input.GetTouch (0).phase == TouchPhase.Began) {
					tapWait = true;
				}
			}
			if (tapWait && Input.touchCount > 0) {
				if (Input.GetTouch (0).phase == TouchPhase.Ended) {
					SpeechBubble cs = robot.GetComponent<SpeechBubble> ();
					Vector3 pressPos = Camera.main.ScreenToWorldPoint (new Vector3 (Input.GetTouch (0).position.x, Input.GetTouch (0).position.y, 0));
					if (Vector2.Distance (pressPos, cs.bubbleWorldPos) < 6.0f) {
						cs.enabled = false;
						pm.CheckAndTurn(1);
						playerMoving = true;
						Invoke ("ReturnActivity", 1.5f);
					}
				}
			}
		}
	}

	void ReturnActivity () {
		activity = false;
		tapWait = false;
		pm.blockInput = false;
		InGameMenuButton.enabledMenu = true;
		playerMoving = false;
	}
}
