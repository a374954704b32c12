/*
 * Keeps a physics box drawn in a sort order tied to its position, clamps its tilt near upright,
 * and plays its audio on hard landings. FixedUpdate stores the vertical velocity that
 * OnCollisionEnter2D reads. Collisions make no sound until SetAudio runs one second after Start.
 */
using UnityEngine;


public class BoxOrdering : MonoBehaviour {

	private SpriteRenderer spriteRenderer;
	
	private float leftRotLimit;
	private float rightRotLimit;
	public float angleLimitation = 20;
	
	
	private float lastVelocity;
	
	private bool notFirstCollision;
	
	// Use this for initialization
	void Start () {
		spriteRenderer = (SpriteRenderer)renderer;
		rightRotLimit = 360 - angleLimitation;
		leftRotLimit = angleLimitation;
		Invoke("SetAudio", 1f);
	}
	
	void FixedUpdate () {
		
		// Floored x and y are added, e.g. a box at (3.7, -2.2) gets 1000 + (-3) + 3 = 1000.
		spriteRenderer.sortingOrder = 1000 + Mathf.FloorToInt(transform.position.y) + Mathf.FloorToInt(transform.position.x);
		
		float curEulerAngle = transform.localEulerAngles.z;
		
		// Euler z lies in 0..360, so with the default 20 the tilt stays within 0..20 or 340..360.
		if(curEulerAngle > leftRotLimit && curEulerAngle <= 180){
			transform.localEulerAngles = new Vector3(0, 0, leftRotLimit);	
		}else if(curEulerAngle < rightRotLimit && curEulerAngle > 180){
			transform.localEulerAngles = new Vector3(0, 0, rightRotLimit);
		}
		
		lastVelocity = rigidbody2D.velocity.y;
	}
	
	void OnCollisionEnter2D(Collision2D c){
		if(!rigidbody2D.isKinematic && notFirstCollision){
			foreach (ContactPoint2D point in c.contacts) {
            	// Only contacts whose normal is within 45 degrees of up count, and only after a
            	// fall faster than 5 units per second.
            	if (Vector2.Angle(Vector2.up, point.normal) <= 45){
					if(!audio.isPlaying && lastVelocity < -5){
						audio.Play();
					}
				}
        	}
		}
	}
	
	void SetAudio(){
		notFirstCollision = true;
	}
}
