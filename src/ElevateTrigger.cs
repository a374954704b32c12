/*
 * Calls Elevate on the Elevator two levels up the hierarchy whenever any collider enters.
 */
using UnityEngine;

public class ElevateTrigger : MonoBehaviour {

	
	private Elevator script;

	void Start(){
			script = transform.parent.parent.GetComponent<Elevator>();
	}
	
	void OnTriggerEnter2D(Collider2D c){
			script.Elevate();
	}
}
