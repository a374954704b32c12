/*
 * Toggles the elevator between floors: from floor 2 it goes to floor 1, from any other floor to
 * floor 2, with PressButton's coolDown blocking repeats.
 */
using UnityEngine;

public class Level3BoxesLiftButton: MonoBehaviour
{
    
    public Elevator elevator;
	[HideInInspector]
	public bool canBePressed = true;
  
    public void OnTriggerEnter2D()
    {
        if(canBePressed) {
	        canBePressed = false;
			Invoke("CanBePressedAgain",gameObject.GetComponent<PressButton>().coolDown);
	        if(elevator.curFloor == 2)
		        elevator.GoToFloor(1);
	        else
		        elevator.GoToFloor(2);
        }
    }
    
    void CanBePressedAgain()
    {
	    canBePressed = true;
    }
	
}
