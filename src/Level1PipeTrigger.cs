/*
 * The first entry turns on the acid and starts its two sounds, then the trigger deletes itself.
 */
using UnityEngine;

public class Level1PipeTrigger : MonoBehaviour {
	public GameObject acid;

	void OnTriggerEnter2D(Collider2D c)
	{
		acid.SetActive(true);
		
		acid.transform.parent.audio.Play();
		acid.transform.FindChild("ParticleSystem").audio.Play();
		
		Destroy(gameObject);
	}
}
