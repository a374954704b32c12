/*
 * The first time something enters, it disables the elevator trigger, lets the player run, removes
 * the ships and then deletes itself.
 */
using UnityEngine;

public class Level1Elevator1Trigger : MonoBehaviour {
	public GameObject elevatorTrigger;
	public GameObject ships;
	
	void OnTriggerEnter2D()
	{
		elevatorTrigger.SetActive(false);
		GameObject.Find("_Player").GetComponent<PlayerMove>().canRun=true;
		Destroy(ships);
		Destroy(gameObject);
	}
}
