/*
 * Moves the object toward B at speed and, once it is within 0.3 units, puts it back at A after
 * cooldown seconds, so the flight repeats.
 */
using UnityEngine;

public class MenuShip : MonoBehaviour {
	public Vector3 A;
	public Vector3 B;

	public float speed;
	public float cooldown;

	void FixedUpdate () {
		if (Vector3.Distance(B, transform.position) > 0.3)
			transform.position = Vector3.MoveTowards(transform.position, B, Time.deltaTime * speed);
		else if (!IsInvoking("ReturnToA"))
			Invoke("ReturnToA", cooldown);
	}

	void ReturnToA() {
		transform.position = A;
	}
}
