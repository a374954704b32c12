/*
 * Acid pool trigger: a player entering dies, thrown with a force whose sign follows its x scale.
 * An enemy entering makes the camera briefly follow its body, then dies and disables the optional
 * first-enemy trigger.
 */
using UnityEngine;

public class Level1AcidTrigger : MonoBehaviour {

	public GameObject firstEnemyTrigger;

	void OnTriggerEnter2D(Collider2D c){
		if (c.tag == "Player") {
			c.gameObject.GetComponent<PlayerMove>().Die(2000.0f * c.transform.localScale.x, 0);
			audio.Play (); 
		} else if (c.tag == "Enemy" && c.GetType().Name == "CircleCollider2D") {
			Camera.main.GetComponent<CameraFollow>().ChangeTargetAndReturn(c.transform.FindChild("Model/Body"), 1.2f); 
			c.gameObject.GetComponent<EnemyAI>().Die(1500.0f * c.transform.localScale.x, 0);
			if (firstEnemyTrigger)
				firstEnemyTrigger.SetActive(false);
			audio.Play (); 
		}
	}
}
