/*
 * Opens the Door on its parent when any collider not tagged Robot or Boxes enters it.
 */
using UnityEngine;

public class DoorTrigger : MonoBehaviour {

	private Door door;
	
	void Start(){
		door = transform.parent.GetComponent<Door>();
	}
	
	void OnTriggerEnter2D(Collider2D c){
		if(c.tag != "Robot" && c.tag != "Boxes"){
			door.Open();
		}
	}
	
}
