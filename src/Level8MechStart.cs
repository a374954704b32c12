/*
 * On the first entry it raises the arena wall, freezes input and turns off its own collider. After
 * 1.3 s it gives back input, starts the mech's Activating animation and enables Level8Mech, whose
 * Start then begins the attack loop. It also hides the door trigger and destroys itself.
 */
using UnityEngine;

public class Level8MechStart : MonoBehaviour {

	public GameObject wall,doorTrigger,mech;
	public PlayerMove pm;

	void OnTriggerEnter2D () {
		wall.SetActive (true);
		pm.blockInput = true;
		Invoke ("StartMech", 1.3f);
		GetComponent<BoxCollider2D>().enabled = false;
	}

	void StartMech(){
		pm.blockInput = false;
		mech.GetComponent<Animator>().SetTrigger ("Activating");
		mech.GetComponent<Level8Mech> ().enabled=true;
		doorTrigger.SetActive (false);
		Destroy (gameObject);
	}
}
