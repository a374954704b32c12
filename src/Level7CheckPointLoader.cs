/*
 * In Awake, applies the saved checkpoint. Both checkpoints move the player there with x scale 1
 * and set the elevator floor to its Elevator's floor1Y, so the elevator starts at floor 1.
 * Checkpoint 2 also sets the camera's maxX to 400.
 */
using UnityEngine;

public class Level7CheckPointLoader : MonoBehaviour {
	
	public GameObject player, CheckPoint1, CheckPoint2, CameraTrigger;
	public Transform ElevatorFloor;
	
	void Awake(){
		int checkpoint =  PlayerPrefs.GetInt("checkPoint",0);
		if (checkpoint == 1){
			player.transform.localScale = new Vector3(1, player.transform.localScale.y, player.transform.localScale.z);
			player.transform.position = CheckPoint1.transform.position;
			Destroy(CheckPoint1);
			ElevatorFloor.localPosition = new Vector3(ElevatorFloor.localPosition.x, ElevatorFloor.parent.GetComponent<Elevator>().floor1Y, ElevatorFloor.localPosition.z);
			
			// The camera trigger is removed only at checkpoint 1 with Reload set to 1; checkpoint
			// 2 keeps it.
			int reload =  PlayerPrefs.GetInt("Reload",0);
			if (reload == 1){
				Destroy(CameraTrigger);
			}
		}
		
		if (checkpoint == 2){
			player.transform.localScale = new Vector3(1, player.transform.localScale.y, player.transform.localScale.z);
			player.transform.position = CheckPoint2.transform.position;
			Destroy(CheckPoint1);
			Camera.main.GetComponent<CameraFollow>().maxX = 400;	
			ElevatorFloor.localPosition = new Vector3(ElevatorFloor.localPosition.x, ElevatorFloor.parent.GetComponent<Elevator>().floor1Y, ElevatorFloor.localPosition.z);
			Destroy(CheckPoint2);
		}
	}
}
