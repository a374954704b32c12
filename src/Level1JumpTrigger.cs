/*
 * Tutorial step for jumping. On the first trigger entry it blocks input, shows the jump hint on
 * the robot's bubble, mirrored to the other side, and disables the menu. A touch that begins and
 * later ends within 6 world units of the bubble hides it, restores input and the menu, reveals the
 * jump button, pulses it for 3 seconds, and destroys the trigger.
 */
using UnityEngine;

public class Level1JumpTrigger : MonoBehaviour {

	private string ruString1 = "Этот ящик можно ПЕРЕПРЫГНУТЬ.";
	private string enString1 = "You can JUMP over this box.";
	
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
			// Negating offsetX moves the bubble to the robot's other side, once per trigger
			// because activity then blocks re-entry.
			s.offsetX = -s.offsetX;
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
		if(tapWait && Input.touchCount > 0){
			if(Input.GetTouch(0).phase == TouchPhase.Ended){
				SpeechBubble s = robot.GetComponent<SpeechBubble>();
				Vector3 tapPoint = Camera.main.ScreenToWorldPoint(new Vector3(Input.GetTouch(0).position.x, Input.GetTouch(0).position.y, 0));
				if(Vector2.Distance(tapPoint, s.bubbleWorldPos) < 6){
					s.enabled = false;
					pm.blockInput = false;
					gm.showJumpButton();
					gm.PulseJumpButtonSomeTime(3f);
					InGameMenuButton.enabledMenu = true;
					Destroy(gameObject);
				}
			}
		}
	}
}
