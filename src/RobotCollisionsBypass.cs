/*
 * While robotComebacking is set, collisions steer the robot past obstacles. Each contact is sorted
 * by the angle between its normal and up. Side contacts push the robot vertically, and other
 * ranges change movingDirection. A 0.5 s cooldown lets contacts be handled at most once per half
 * second.
 */
using UnityEngine;

public class RobotCollisionsBypass : MonoBehaviour {

	private bool notCoolDown = true;
	public float bypassSpeed = 100.0f; 
	private float cooldownTime = 0.5f;

	public bool robotComebacking;

	[HideInInspector] public bool movingDirection = true;

	void OnCollisionEnter2D (Collision2D c){
		if (robotComebacking)
			Bypass(c);
	}

	void OnCollisionStay2D (Collision2D c){
		if (robotComebacking)
			Bypass(c);
	}

	private void Bypass(Collision2D c){
		if (notCoolDown) { 
			notCoolDown = false;
			Invoke ("CooldownCollision", cooldownTime); 
			foreach (ContactPoint2D contactPoint in c.contacts) {
					// Side contacts (65 to 115 degrees) push up by bypassSpeed times the step, for
					// example 100 × 0.02 = 2, or push down 1.5 times harder, -3, when
					// movingDirection is false.
					if (Vector2.Angle (Vector2.up, contactPoint.normal) > 65.0f && Vector2.Angle (Vector2.up, contactPoint.normal) < 115.0f) {
						float speed;
						if (movingDirection)
							speed = bypassSpeed * Time.deltaTime;
						else
							speed = -bypassSpeed * 1.5f * Time.deltaTime;
						this.rigidbody2D.AddForce (Vector2.up * speed);
					} else if (Vector2.Angle (Vector2.up, contactPoint.normal) > 15.0f && Vector2.Angle (Vector2.up, contactPoint.normal) <= 165.0f) { 
						// Other contacts from above 15 up to 165 degrees set movingDirection to
						// false.
						this.movingDirection = false; 
					} else if (Vector2.Angle (Vector2.up, contactPoint.normal) > 165.0f && Vector2.Angle (Vector2.up, contactPoint.normal) < 195.0f) { 
						// Vector2.Angle returns at most 180, so this branch matches normals above
						// 165 degrees.
						this.movingDirection = true;
					}
			} 
		} 
	}
	
	private void CooldownCollision(){ 
		notCoolDown = true; 
	} 
	
}
