/*
 * In Awake, applies the saved checkpoint, always setting the player's x scale to 1 first.
 * Checkpoint 1 places the player there, fixes the camera's minX at 38, activates the wall, and
 * disables the door trigger and its Door script. Checkpoint 2 removes the field and the second
 * boss and sets the robot camera width offset to -7.
 */
using UnityEngine;

public class Level5CheckPointLoader : MonoBehaviour {
	
	public GameObject player, CheckPoint1, CheckPoint2, field, doorTrigger, boss2, wall;
	
	void Awake(){
		int checkpoint =  PlayerPrefs.GetInt("checkPoint",0);
		
		player.transform.localScale = new Vector3(1, player.transform.localScale.y, player.transform.localScale.z);
		
		if (checkpoint == 1){
			player.transform.position = CheckPoint1.transform.position;
			Destroy(CheckPoint1);
			Camera.main.GetComponent<CameraFollow>().minX = 38;
			wall.SetActive(true);
			
			doorTrigger.SetActive(false);
			doorTrigger.transform.parent.GetComponent<Door>().enabled = false;
		}
		if (checkpoint == 2){	
			Destroy(CheckPoint1);
			Destroy(field);
			Destroy(boss2);
			player.transform.position = CheckPoint2.transform.position;
			Destroy(CheckPoint2);
			player.GetComponent<PlayerMove>().robotCameraWidthOffset = -7;
		}
	}
}
