/*
 * On any collision, spawns an explosion with no burn mark 1 unit above the rocket, scaled by
 * explosionModificator, then destroys the rocket.
 */
using UnityEngine;

public class Rocket : MonoBehaviour {
	
	public float explosionModificator;
	
	void OnCollisionEnter2D(Collision2D c){
		GameObject exp = (GameObject)Instantiate (Resources.Load("Explosion"));
		exp.GetComponent<Explosion>().burnmark = false;
		// Scales the prefab's own size, so a modificator of 2 doubles it.
		exp.transform.localScale = explosionModificator * exp.transform.localScale;
		exp.transform.position = new Vector3 (transform.position.x,transform.position.y+1,transform.position.z);
		Destroy (gameObject);
	}
}
