/*
 * When a collider tagged Robot hits this object, calls HardRobotComebacking on the _Player
 * object's PlayerMove.
 */
using UnityEngine;

public class RobotComebackCollision : MonoBehaviour {

	void OnCollisionEnter2D(Collision2D c){
		if (c.collider.tag == "Robot")
			GameObject.Find ("_Player").GetComponent<PlayerMove>().HardRobotComebacking ();
	}
}
