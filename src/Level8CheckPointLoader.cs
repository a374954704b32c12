/*
 * Places the player at the saved checkpoint when the level loads.
 */
using UnityEngine;

public class Level8CheckPointLoader : MonoBehaviour {
	
	public GameObject player,CheckPoint1,CheckPoint2;
	
	void Awake(){
		int checkPoint = PlayerPrefs.GetInt("checkPoint", 0);
		// Forces the player's x scale to 1 so it always spawns facing the same way.
		player.transform.localScale = new Vector3(1f,player.transform.localScale.y,player.transform.localScale.z);
		if (checkPoint==1) {
			player.transform.position = CheckPoint1.transform.position;
			Destroy(CheckPoint1);
		} else if (checkPoint==2){
			Destroy(CheckPoint1);
			player.transform.position = CheckPoint2.transform.position;
			Destroy(CheckPoint2);
			Camera.main.GetComponent<CameraFollow>().minX = 38f;
		}
	}
}
