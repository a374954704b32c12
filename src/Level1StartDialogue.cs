/*
 * Opening dialogue of the level. Start blocks player input, hides all GUI, mirrors the robot and
 * schedules page one 3.3 seconds later. Each page is shown on the robot's SpeechBubble and clears
 * noTouch, which lets Update accept a touch ending within 6 world units of the bubble. The first
 * tap hides page one, then page two appears 0.1 seconds later with a beep. The second tap mirrors
 * the robot back, then EndThis restores input, shows the joystick, pulses it for 3 seconds, shows
 * the menu button and destroys the object.
 */
using UnityEngine;

public class Level1StartDialogue : MonoBehaviour {

	private string enString1 = "Good morning sir. I am your new robot assistant RA-6675. I will help you with your work. Listen carefully everything I say.";
	private string ruString1 = "Здравствуйте, сэр. Я - ваш новый робот-ассистент RA-6675. Я буду помогать вам в работе. Внимательно слушайте всё, что я говорю.";
	
	private string enString2 = "INCOMING MESSAGE: Berritium Acid Distribution System should be calibrated. Go down to the service level of the ship.";
	private string ruString2 = "ВХОДЯЩЕЕ СООБЩЕНИЕ: Система распределения берритиевой кислоты нуждается в калибровке. Спуститесь на сервисный уровень корабля.";
	
	
	public PlayerMove pm;
	public GameObject robot;
	public GuiManager gm;
	
	private bool touch1;
	private bool touch2;
	
	/// <summary>
	/// Starts true so no taps count before the first page appears.
	/// </summary>
	private bool noTouch = true;

	// Use this for initialization
	void Start () {
		pm.blockInput = true;
		Invoke("ShowDialogue1", 3.3f);
		// Negating x scale mirrors the robot; the second tap negates it again to restore it.
		robot.transform.localScale = new Vector3(-robot.transform.localScale.x, robot.transform.localScale.y, robot.transform.localScale.z);
		gm.hideAll();
	}
	
	// Update is called once per frame
	void Update () {
		if(!noTouch){
			if(Input.touchCount > 0){
				if(Input.touches[0].phase == TouchPhase.Ended){
					SpeechBubble s = robot.GetComponent<SpeechBubble>();
					Vector3 tapPoint = Camera.main.ScreenToWorldPoint(new Vector3(Input.GetTouch(0).position.x, Input.GetTouch(0).position.y, 0));
					if(Vector2.Distance(tapPoint, s.bubbleWorldPos) < 6){
						if(!touch1){
							touch1 = true;
							// Set again so taps in the 0.1 second gap before page two are ignored.
							noTouch = true;
							s.enabled = false;
							Invoke("ShowDialogue2", 0.1f);
						}else if(!touch2){
							// After this, touch1 and touch2 are both set, so further taps do
							// nothing while EndThis is pending.
							touch2 = true;
							s.enabled = false;
							robot.transform.localScale = new Vector3(-robot.transform.localScale.x, robot.transform.localScale.y, robot.transform.localScale.z);
							Invoke("EndThis", 0.1f);
						}
					}
				}
			}
		}
	}
	
	void ShowDialogue1(){
			SpeechBubble s = robot.GetComponent<SpeechBubble>();
			s.enabled = true;
			s.englishString = enString1;
			s.russianString = ruString1;
			noTouch = false;
	}
	
	void ShowDialogue2(){
			pm.BeepSound();
			SpeechBubble s = robot.GetComponent<SpeechBubble>();
			s.enabled = true;
			s.englishString = enString2;
			s.russianString = ruString2;
			noTouch = false;
	}
	
	void EndThis(){
		pm.blockInput = false;
		gm.showJoystick();
		gm.PulseJoystickSomeTime(3f);
		gm.showInGameMenuButton();
		Destroy(gameObject);
	}
}
