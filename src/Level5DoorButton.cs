/*
 * A press opens a door by hiding it. With showDoor set, the camera flies to light2 at 0.5 s,
 * light2 turns on with the door's sound at 1.4 s, and the door disappears at 2.9 s.
 */
using UnityEngine;

public class Level5DoorButton : MonoBehaviour {
	
	[HideInInspector]
	public bool canBePressed = true;
	public GameObject door, light1, light2;
	public bool showDoor = true;
	CameraFollow cf;
	float initialDamping;
	
	void Start(){
		cf = Camera.main.GetComponent<CameraFollow>();
		initialDamping = cf.damping;
	}
	
	public void OnTriggerEnter2D() {
		if (canBePressed == true) {
			canBePressed = false;
			
			if (showDoor){
				Invoke("ShowDoor", 0.5f);	
				Invoke("ActivateDoor",1.4f);	
				Invoke("DestroyDoor",2.9f);
			}
			else{
				ActivateDoor();
				DestroyDoor();
			}
			if (light1){
				light1.SetActive(true);
			}
			// A cooldown of 0 or less never re-enables the button, so it works only once.
			if (GetComponent<PressButton>().coolDown > 0){
				Invoke("CanBePressedAgain", GetComponent<PressButton>().coolDown);	
			}
		}
	}
	
	void CanBePressedAgain(){
		canBePressed = true;
	}
	
	void ShowDoor(){
		// A very large damping is used during the flight. DestroyDoor later restores the
		// initialDamping value captured in Start.
		cf.damping = 100000;
		cf.ChangeTargetAndReturn(light2.transform,2.3f);
	}
	
	void ActivateDoor(){
		if (light2){
			light2.SetActive(true);
		}
		if (showDoor){
			door.audio.Play();
		}
	}
	
	void DestroyDoor(){
		door.SetActive(false);
		if (showDoor){
			cf.damping = initialDamping;
		}
	}
}
