/*
 * In Awake, applies the saved checkpoint. Checkpoint 1 places the player there with x scale -1.
 * Checkpoint 2 places the player at the second point without changing scale and removes both
 * checkpoints and one enemy.
 */
using UnityEngine;

public class Level6CheckPointLoader : MonoBehaviour {
	
	public GameObject player, CheckPoint1, CheckPoint2, EnemyToDestroy;
	
	void Awake(){
		int checkpoint =  PlayerPrefs.GetInt("checkPoint",0);
		if (checkpoint == 1){
			player.transform.localScale = new Vector3(-1, player.transform.localScale.y, player.transform.localScale.z);
			player.transform.position = CheckPoint1.transform.position;
			Destroy(CheckPoint1);
		}
		if (checkpoint == 2){
			player.transform.position = CheckPoint2.transform.position;
			Destroy(CheckPoint1);
			Destroy(CheckPoint2);
			Destroy(EnemyToDestroy);
		}
	}
}
