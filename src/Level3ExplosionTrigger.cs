/*
 * Any trigger entry activates the explosion object and destroys this trigger, so it fires once.
 */
using UnityEngine;

public class Level3ExplosionTrigger : MonoBehaviour {
	
	public GameObject explosion;
	
	void OnTriggerEnter2D()
	{
		explosion.SetActive(true);
		Destroy(this.gameObject);
	}
}
