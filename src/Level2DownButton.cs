/*
 * A trigger press button that opens a broken door, using the PressButton component's coolDown to
 * block repeat presses. The first press points the camera at the door's parent, flickers the door
 * open and shut, and returns the camera after 3 seconds. Later presses open it and close it a
 * second later.
 */
using UnityEngine;

public class Level2DownButton: MonoBehaviour
{
    
    public BrokenDoor door;
    Transform player;
    PlayerMove playerMove;
	[HideInInspector]
	public bool canBePressed = true;
	bool firstTime = true;
    // Use this for initialization
    void Start () {
        playerMove = GameObject.Find("_Player").GetComponent<PlayerMove>();
	}

    public void OnTriggerEnter2D()
    {
	    if(canBePressed) {
		    canBePressed = false;
			Invoke("CanBePressedAgain",gameObject.GetComponent<PressButton>().coolDown);
		    if(firstTime )
		    {
				playerMove.playerCamera.ChangeTarget(door.transform.parent);
				firstTime = false;
				Invoke("ReturnCamera", 3);
				// First-press timeline: open at 0.7 s, close at 1.3 s, open at 1.7 s, close at 2.2
				// s, all before the camera returns at 3 s.
				Invoke("OpenDoor",0.7f);
				Invoke("CloseDoor", 1.3f);
				Invoke("OpenDoor", 1.7f);
				Invoke("CloseDoor", 2.2f);
		    }
		    else{
				Invoke("CloseDoor",1);
			    door.Open();
		    }
	    }
    }

    private void CloseDoor()
    {
        door.Close();
    }

    private void OpenDoor()
    {
        door.Open();
    }
    
    private void CanBePressedAgain()
    {
	    canBePressed = true;
    }
    
    private void ReturnCamera()
    {
	    playerMove.playerCamera.ReturnToPlayer();
    }
	
}
