/*
 * Tutorial step for crouching. On the first trigger entry it blocks player input, fills the
 * robot's speech bubble in both languages and disables the in-game menu. Update then waits for a
 * touch that begins and later ends within 6 world units of the bubble. That touch hides the
 * bubble, restores input and the menu, reveals the crouch button, pulses it for 3 seconds, and
 * destroys the trigger.
 */
using UnityEngine;

public class Level1CrouchTrigger : MonoBehaviour {

	private string ruString1 = "Вам придётся ПРИСЕСТЬ, чтобы пройти по этому сервисному каналу. Чтобы ВСТАТЬ, нажмите кнопку ЕЩЁ РАЗ.";
	private string enString1 = "You'll have to CROUCH through this service channel. Press the crouch button AGAIN to STAND UP.";
	
	public PlayerMove pm;
	public GameObject robot;
	public GuiManager gm;
	
	private bool activity;
	
	private bool tapWait;
	
	void OnTriggerEnter2D(){
		if(!activity){
			pm.blockInput = true;
			SpeechBubble s = robot.GetComponent<SpeechBubble>();
			s.enabled = true;
			s.englishString = enString1;
			s.russianString = ruString1;
			activity = true;
			InGameMenuButton.enabledMenu = false;
		}

	}
	
	
	void Update(){
		if(activity && Input.touchCount > 0){
			if(Input.GetTouch(0).phase == TouchPhase.Began){
				tapWait = true;	
			}
		}
		// tapWait is never cleared, so after one touch begins, any later touch ending near the
		// bubble finishes the step.
		if(tapWait && Input.touchCount > 0){
			if(Input.GetTouch(0).phase == TouchPhase.Ended){
				SpeechBubble s = robot.GetComponent<SpeechBubble>();
				Vector3 tapPoint = Camera.main.ScreenToWorldPoint(new Vector3(Input.GetTouch(0).position.x, Input.GetTouch(0).position.y, 0));
				if(Vector2.Distance(tapPoint, s.bubbleWorldPos) < 6){
					s.enabled = false;
					pm.blockInput = false;
					gm.showCrouchButton();
					gm.PulseCrouchButtonSomeTime(3f);
					InGameMenuButton.enabledMenu = true;
					Destroy(gameObject);
				}
			}
		}
	}
}
