using UnityEngine;

public class Level3BoxesLiftButton: MonoBehaviour
{
    
    public Elevator elevator;
	[HideInInspector]
	public bool canBePresed = true;
  
    public void OnTriggerEnter2D()
    {
        if(canBePresed) {
	        canBePresed = false;
			Invoke("CanBePressedAgain",gameObject.GetComponent<PressButton>().coolDown);
	        // Any floor other than 2 sends the lift to floor 2. Floor 2 sends it to floor 1.
	        if(elevator.curFloor == 2)
		        elevator.GoToFloor(1);
	        else
		        elevator.GoToFloor(2);
        }
    }
    
    void CanBePressedAgain()
    {
	    canBePresed = true;
    }
	
}
