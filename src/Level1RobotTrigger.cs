/*
 * Two-page tutorial for robot control. Entering the trigger blocks input and disables this
 * BoxCollider2D, so it fires once. 1.2 seconds later ShowDialogue puts page one on the robot's
 * bubble. A touch that began during page one and ends within 6 world units of the bubble hides it.
 * ShowDialogue2 then shows page two 0.1 seconds later. A tap near the bubble on page two restores
 * input and the menu, reveals the robot button, pulses it for 3 seconds, and destroys the trigger.
 */
using UnityEngine;

public class Level1RobotTrigger : MonoBehaviour {

	private string ruString1 = "Здесь не пройти. Воспользуйтесь мной, чтобы пролететь через кислоту и найти кнопку клапана. Моя модель устойчива к любым видам воздействия.";
	private string enString1 = "You can not pass here. Use me to fly through the acid and find the valve button. My model is resistant to any kind of impacts.";
	
	private string ruString2 = "НАЖМИТЕ кнопку управления роботом и премещайтесь ДЖОЙСТИКОМ. Нажмите кнопку ЕЩЁ РАЗ, чтобы ВЕРНУТЬ робота.";
	private string enString2 = "PRESS the robot control button and move it with STICK. Press the button AGAIN to return the robot.";
	
	public PlayerMove pm;
	public GameObject robot;
	public GuiManager gm;
	
	private bool activity;
	
	private bool tapWait;
	
	private bool touch2Wait;
	
	void OnTriggerEnter2D(){
		if(!activity){
			pm.blockInput = true;
			Invoke("ShowDialogue", 1.2f);
			GetComponent<BoxCollider2D>().enabled = false;
		}
	}
	
	void ShowDialogue(){
			SpeechBubble s = robot.GetComponent<SpeechBubble>();
			s.enabled = true;
			s.englishString = enString1;
			s.russianString = ruString1;
			// Only a positive offset is negated, so the bubble always ends on the negative side.
			if(s.offsetX > 0)
				s.offsetX = -s.offsetX;
			activity = true;
			InGameMenuButton.enabledMenu = false;
	}
	
	void Update(){
		// Page two needs only a touch ending near the bubble, not one that began after it
		// appeared. touch2Wait is set only when ShowDialogue2 runs.
		if(touch2Wait && Input.touchCount > 0){
			if(Input.GetTouch(0).phase == TouchPhase.Ended){
				SpeechBubble s = robot.GetComponent<SpeechBubble>();
				Vector3 tapPoint = Camera.main.ScreenToWorldPoint(new Vector3(Input.GetTouch(0).position.x, Input.GetTouch(0).position.y, 0));
				if(Vector2.Distance(tapPoint, s.bubbleWorldPos) < 6){
					s.enabled = false;
					pm.blockInput = false;
					gm.showRobotButton();
					gm.PulseRobotButtonSomeTime(3f);
					InGameMenuButton.enabledMenu = true;
					Destroy(gameObject);
				}
			}
		}
		
		if(activity){
			if(Input.touchCount > 0){
				if(Input.GetTouch(0).phase == TouchPhase.Began){
					tapWait = true;	
				}
			}
			if(tapWait && Input.touchCount > 0){
				if(Input.GetTouch(0).phase == TouchPhase.Ended){
					SpeechBubble s = robot.GetComponent<SpeechBubble>();
					Vector3 tapPoint = Camera.main.ScreenToWorldPoint(new Vector3(Input.GetTouch(0).position.x, Input.GetTouch(0).position.y, 0));
					if(Vector2.Distance(tapPoint, s.bubbleWorldPos) < 6){
						s.enabled = false;
						Invoke("ShowDialogue2", 0.1f);
						// Clearing activity ends page-one handling; tapWait stays set but is read
						// only while activity is true.
						activity = false;
					}
				}
			}
		}
		
		
	}
	
	void ShowDialogue2(){
			SpeechBubble s = robot.GetComponent<SpeechBubble>();
			s.enabled = true;
			s.englishString = enString2;
			s.russianString = ruString2;
			touch2Wait = true;
	}
}
