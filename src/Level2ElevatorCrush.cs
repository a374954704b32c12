/*
 * One-shot collapse sequence. Entering the trigger detaches the player, shakes the elevator at 1.2
 * s and 2.3 s by tilting it and dropping it 0.5 units each time, then at 3 s starts a fall.
 * FixedUpdate drives that fall toward the end position and destroys this trigger once it arrives.
 */
using UnityEngine;

public class Level2ElevatorCrush: MonoBehaviour
{
   public GameObject elevator;
   public GameObject player;
   public Vector3 fallingElevatorEndPosition;
   public float fallingElevatorSpeed;
   bool fallingElevator = false;
    
    void OnTriggerEnter2D()
    {
        // A disabled collider sends no more trigger events, so the sequence can start only once.
        GetComponent<BoxCollider2D>().enabled = false;
        Invoke("ShakeElevator1",1.2f);
        Invoke("ShakeElevator2",2.3f);
        Invoke("FallElevator",3f);
        elevator.tag = "Boxes";
        elevator.transform.FindChild("FloorTriger").gameObject.SetActive(false);
        // Unparented, the player's transform no longer follows the elevator's later moves.
        player.transform.parent = null;
    }
    void ShakeElevator1()
    {
        elevator.transform.localRotation = Quaternion.Euler(0,0,2.5f);
        elevator.transform.localPosition = elevator.transform.localPosition - 0.5f*Vector3.up;
        audio.Play();
    }
    void ShakeElevator2()
    {
        elevator.transform.localRotation = Quaternion.Euler(0,0,-3.3f);
        elevator.transform.localPosition = elevator.transform.localPosition - 0.5f*Vector3.up;
        audio.Play();
    }
    
    void FallElevator()
    {
        fallingElevator = true;
        elevator.transform.FindChild("Brake").audio.Play();
    }
    
    void FixedUpdate()
    {
        if(fallingElevator)
        {
            elevator.transform.localPosition = Vector3.MoveTowards(elevator.transform.localPosition,fallingElevatorEndPosition,fallingElevatorSpeed*Time.deltaTime);
            // MoveTowards never passes the target, so this becomes true once y reaches the end y;
            // destroying this object also ends further FixedUpdate calls.
            if(elevator.transform.localPosition.y <= fallingElevatorEndPosition.y)
            {
                fallingElevator = false;
                elevator.transform.FindChild("Crash").audio.Play();
                Destroy(gameObject);
            }
        }
    }
	
	
}
