/*
 * Entering the trigger raises a wall and removes a door. 1.3 s later, ActivateBoss sets the boss's
 * view collider radius and its hearing and view ranges to 33, then destroys this trigger.
 */
using UnityEngine;

public class Level8BossStage2Trigger : MonoBehaviour {

	public GameObject BossViewRange, wall, door;

	/// <summary>
	/// The parameterless handler fires for any collider that enters.
	/// </summary>
	void OnTriggerEnter2D () {
		Invoke ("ActivateBoss",1.3f);
		wall.SetActive (true);
		Destroy (door);
	}

	void ActivateBoss(){

		BossViewRange.GetComponent<CircleCollider2D>().radius = 33;
		SearchingPlayer search = BossViewRange.GetComponent<SearchingPlayer>();
		search.rangeOfHearRun = 33;
		search.rangeOfHearWalk =33;
		search.rangeOfView = 33;
		if (door)
			door.transform.parent.GetComponent<Door> ().enabled = false;
		Destroy (gameObject);
	}
}
