using UnityEngine;

public class BloodFromBullet : MonoBehaviour {

	public float speed = 10;
	
	private bool increasing = true;
	
	void FixedUpdate () {
		
		if(increasing){
			// Grows to full size, keeping a mirrored x mirrored, then shrinks at double speed. The
			// object is destroyed only once x reaches zero while shrinking.
			transform.localScale = Vector3.MoveTowards(transform.localScale, new Vector3(Mathf.Sign(transform.localScale.x), 1, 1), speed * Time.deltaTime);
		}else{
			transform.localScale = Vector3.MoveTowards(transform.localScale, new Vector3(0, 0, 1), speed * 2 * Time.deltaTime);
		}
		
		if(Mathf.Abs(transform.localScale.x) >= 1){
			increasing = false;
		}else if(transform.localScale.x <= 0 && !increasing){
			Destroy(gameObject);
		}
	}
}
