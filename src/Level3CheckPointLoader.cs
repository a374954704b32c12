/*
 * Applies the saved checkpoint at scene load: resets the player's x scale to 1, and for any saved
 * value above 0 removes the four shooters.
 */
using UnityEngine;


public class Level3CheckPointLoader : MonoBehaviour {

	public GameObject player;
	public GameObject CheckPoint1;
	public GameObject CheckPoint2;
	public GameObject EnemyToDestroy;
	public GameObject ShooterToDestroy1;
	public GameObject ShooterToDestroy2;
	public GameObject ShooterToDestroy3;
	public GameObject ShooterToDestroy4;

	void Awake () {
		int checkpoint = PlayerPrefs.GetInt("checkPoint",0);
		player.transform.localScale = new Vector3(1,player.transform.localScale.y, player.transform.localScale.z);
		if (checkpoint > 0) {
			Destroy(ShooterToDestroy1);
			Destroy(ShooterToDestroy2);
			Destroy(ShooterToDestroy3);
			Destroy(ShooterToDestroy4);
		}
		// Value 1 places the player at CheckPoint1; value 2 places them at CheckPoint2 and removes
		// the enemy. The markers already reached are destroyed.
		if (checkpoint == 1) {
			player.transform.position = CheckPoint1.transform.position;
			Destroy(CheckPoint1);
		}
		else
			if (checkpoint == 2) {
				Destroy(CheckPoint1);
				player.transform.position = CheckPoint2.transform.position;
				Destroy(CheckPoint2);
				Destroy(EnemyToDestroy);
			}
		}
	}
