/*
 * The first entry activates the walking enemies, then the trigger deletes itself.
 */
using UnityEngine;

public class Level1WalkingEnemiesTrigger : MonoBehaviour {
	public GameObject walkingEnemies;
	
	void OnTriggerEnter2D()
	{
		walkingEnemies.SetActive(true);
		Destroy(gameObject);
	}
}
