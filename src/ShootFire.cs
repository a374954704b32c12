/*
 * Grows the object's x scale toward 1 at speed per second, then shrinks it back toward 0 and
 * destroys it. At speed 2 and a 0.02 step, each phase takes 25 steps.
 */
using UnityEngine;

public class ShootFire : MonoBehaviour
{
	public float speed = 2;
	private bool increasing = true;
		
	void Start()
	{
		
	}
	
	
	void FixedUpdate()
	{
		if (increasing)
		{
			transform.localScale = Vector3.MoveTowards(transform.localScale, Vector3.one, speed * Time.deltaTime);
		}
		else
		{
			transform.localScale = Vector3.MoveTowards(transform.localScale, new Vector3(0, 1, 1), speed * Time.deltaTime);
		}
		
		if (Mathf.Abs(transform.localScale.x) >= 1)
		{
			increasing = false;
		}
		else if (transform.localScale.x <= 0 && !increasing)
		{
			Destroy(gameObject);
		}
	}
}
