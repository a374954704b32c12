/*
 * Moves the ship along x toward B at speed and snaps it back to A after it has rested cooldown
 * seconds within 0.3 units of B. Start places it at B, so its first move comes only after one
 * cooldown.
 */
using UnityEngine;

public class FlyingShip : MonoBehaviour
{
	public float A, B, speed, cooldown;
	
	void Start()
	{
		transform.position = new Vector3(B, transform.position.y, transform.position.z);
		Invoke("ReturnToA", cooldown);
	}
	
	
	void FixedUpdate()
	{
		if (Mathf.Abs(transform.position.x - B) > 0.3)
		{
			transform.position = Vector3.MoveTowards(transform.position, new Vector3(B, transform.position.y, transform.position.z), Time.deltaTime * speed);
		}
		else
		{
			// One ReturnToA is pending at a time while the ship rests at B.
			if (!IsInvoking("ReturnToA"))
				Invoke("ReturnToA", cooldown);
		}
	}
	
	
	void ReturnToA()
	{
		transform.position = new Vector3(A, transform.position.y, transform.position.z);
	}
}
