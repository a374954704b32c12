/*
 * In Awake, reads the saved checkpoint and moves the player there with x scale 1, destroying the
 * checkpoint objects already reached. Checkpoint 2 also removes a dialogue and sets the camera's
 * maxX to 300. Any other value leaves the scene as built.
 */
using UnityEngine;

public class Level4CheckPointLoader : MonoBehaviour {
	
	public GameObject player, CheckPoint1, CheckPoint2, dialogueToDestroy;
	
	void Awake(){
		int checkpoint =  PlayerPrefs.GetInt("checkPoint",0);
		if (checkpoint == 1){
			player.transform.localScale = new Vector3(1, player.transform.localScale.y, player.transform.localScale.z);
			player.transform.position = CheckPoint1.transform.position;
			Destroy(CheckPoint1);
		}
		if (checkpoint == 2){
			player.transform.localScale = new Vector3(1, player.transform.localScale.y, player.transform.localScale.z);
			player.transform.position = CheckPoint2.transform.position;
			Destroy(CheckPoint1);
			Destroy(CheckPoint2);
			Destroy(dialogueToDestroy);
			Camera.main.GetComponent<CameraFollow>().maxX = 300;
		}
	}
}
