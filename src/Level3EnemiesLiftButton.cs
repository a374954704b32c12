/*
 * Pressing flies the camera to the elevator floor, blocks input, sends the elevator to floor 1 and
 * schedules two enemies to start patrolling. When PressButton's cooldown ends, the elevator goes
 * to floor 2 and the button can be pressed again.
 */
using UnityEngine;

public class Level3EnemiesLiftButton : MonoBehaviour {
	
	public Elevator elevator;
	public GameObject enemy1;
	public GameObject enemy2;
	[HideInInspector]
	public bool canBePressed = true;
	public PlayerMove pm;
	
	
	public void OnTriggerEnter2D() 
	{
		if (canBePressed == true) {
			Camera.main.GetComponent<CameraFollow>().ChangeTargetAndReturn(elevator.transform.FindChild("ElevatorFloor"), 3.1f); 
			pm.BlockInput(3.15f);
			canBePressed = false;
			// Release times count back from the cooldown. With a 10 s cooldown, enemy1 starts
			// patrolling at 3.2 s and enemy2 at 4.2 s.
			Invoke("UnblockEnemy1",GetComponent<PressButton>().coolDown-6.8f);
			Invoke("UnblockEnemy2",GetComponent<PressButton>().coolDown-5.8f);
			Invoke("CanBePressedAgain", GetComponent<PressButton>().coolDown);	
			elevator.GoToFloor(1);
		}
		
	}
	
	void CanBePressedAgain(){
		elevator.GoToFloor(2);
		canBePressed = true;
	}
	void UnblockEnemy1(){
		enemy1.GetComponent<EnemyAI>().standAtPoint = false;
		enemy1.GetComponent<EnemyAI>().StartPatrolling();
	}
	
	void UnblockEnemy2(){
		enemy2.GetComponent<EnemyAI>().standAtPoint = false;
		enemy2.GetComponent<EnemyAI>().StartPatrolling();
	}
}
