/*
 * Entering the trigger from any collider raises a wall and destroys a door, sealing the area.
 */
using UnityEngine;

public class Level8BossStage3Trigger : MonoBehaviour {
	
	public GameObject wall,door;
	
	void OnTriggerEnter2D () {
		wall.SetActive (true);
		Destroy (door);
	}
}
