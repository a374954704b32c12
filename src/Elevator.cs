/*
 * Moves a child platform between two local heights during physics steps. GoToFloor sets the
 * target, clears curFloor and starts the child audio, and FixedUpdate then steps the platform
 * toward floor1Y or floor2Y. On arrival it records the floor, stops the audio and ignores movement
 * for blockTime seconds through Invoke. Elevate only sends it to the opposite floor when it rests
 * on floor 1 or 2.
 */
using UnityEngine;

public class Elevator : MonoBehaviour {
    public int curFloor;
    public float floor1Y;     //Floor height
    public float floor2Y;
    public float blockTime = 7f;
    public float speed = 10f;

    private int goingToFloor = 0;
    private Transform elevatorFloor;
    private bool block;

	void Start () {
        elevatorFloor = transform.FindChild("ElevatorFloor");
	}
	
	//Move elevator
	void FixedUpdate () {
        // The target is kept after arrival, so the first step after UnBlock finds curFloor equal
        // to it and clears it here.
        if (!block && (goingToFloor != 0)) {
            //If the elevator is already on the floor, don't do anything
            if ((goingToFloor == 1 && curFloor == 1) || (goingToFloor == 2 && curFloor == 2))
            {
                goingToFloor = 0;
                return;
            }
            if(goingToFloor == 1) { //If activated, move it to floor 1
                // At speed 10 and a 0.02 s step, the platform moves up to 0.2 units per step.
                elevatorFloor.localPosition = Vector2.MoveTowards(elevatorFloor.localPosition, new Vector2(elevatorFloor.localPosition.x, floor1Y), speed * Time.deltaTime);
                // Exact equality holds because MoveTowards returns the target itself once it is
                // within one step.
                if (elevatorFloor.localPosition.y == floor1Y) {
                    curFloor = 1;
                    Block();
                }
            }
            if (goingToFloor == 2) { //If activated, move it to floor 2
                elevatorFloor.localPosition = Vector2.MoveTowards(elevatorFloor.localPosition, new Vector2(elevatorFloor.localPosition.x, floor2Y), speed * Time.deltaTime);   
                if (elevatorFloor.localPosition.y == floor2Y) {
                    Block();
                    curFloor = 2;
                }
            }
        }
	}

    //Go to a floor
    public void GoToFloor(int floor) {
        goingToFloor = floor;
        // Zero while travelling makes Elevate ignore calls until the platform arrives.
        curFloor = 0;
        GetComponentInChildren<AudioSource>().Play();
    }

    public void Elevate()
    {
        if (curFloor == 1)
            GoToFloor(2);
        else if (curFloor == 2)
            GoToFloor(1);
    }

    //Disable to elevator for [blockTime] seconds
    void Block() {
        GetComponentInChildren<AudioSource>().Stop();
        block = true;
        Invoke("UnBlock", blockTime);
    }

    void UnBlock() {
        block = false;
    }
}
