/*
 * Each press opens a door for closeTime seconds. The first press instead flies the camera to the
 * door and blocks input until the door closes.
 */
using UnityEngine;

public class Level4OpenDoorButton : MonoBehaviour {
	
	[HideInInspector]
	public bool canBePressed = true;
	public BrokenDoor door;
	Transform player;
	PlayerMove playerMove;
	public float closeTime = 7f;
	
	public float firstTimeFlyCameraTime = 3.5f;
	public float firstTimeFlyCloseOffset = -2f;
	bool firstTime = true;
	
	void Start(){
		playerMove = GameObject.Find("_Player").GetComponent<PlayerMove>();
	}
	
	public void OnTriggerEnter2D() 
	{
		if (canBePressed == true) 
		{
			canBePressed = false;
			Invoke("CanBePressedAgain", GetComponent<PressButton>().coolDown);		
			// Setting firstTimeFlyCameraTime to 0 skips the flight. With the defaults, the door
			// opens at 3.5 s and closes and unblocks input at 3.5 + 7 - 2 = 8.5 s. The camera
			// returns at 3.5 + 7 - 1.5 = 9 s.
			if (firstTimeFlyCameraTime != 0 && firstTime == true){
				playerMove.playerCamera.ChangeTargetAndReturn(door.transform.parent,firstTimeFlyCameraTime + closeTime - 1.5f);
				firstTime = false;
				playerMove.blockInput = true;
				Invoke("OpenDoor",firstTimeFlyCameraTime);
				Invoke("CloseDoor", firstTimeFlyCameraTime + closeTime + firstTimeFlyCloseOffset);
			}
			else{
				OpenDoor();
				// A close queued by an earlier press would shut the door early.
				CancelInvoke("CloseDoor");
				Invoke("CloseDoor", closeTime);
			}
		}
	}
	
	void CloseDoor(){
		door.Close();
		playerMove.blockInput = false;
	}
	
	void OpenDoor(){
		door.Open();
	}
	
	void CanBePressedAgain(){
		canBePressed = true;
	}
}
