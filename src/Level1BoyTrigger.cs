/*
 * On entry, disables its own collider so it fires once. It starts the boy's Run animation, resets
 * his scale to face right and stops the particle emission. Each physics step then moves him right
 * at boySpeed, and after destroyTime both the boy and this trigger are destroyed.
 */
using UnityEngine;

public class Level1BoyTrigger : MonoBehaviour {

	public GameObject boy;
	public GameObject pe;
	public float boySpeed;

	private bool runBoy = false;

	public float destroyTime;

	void OnTriggerEnter2D(){
		GetComponent<BoxCollider2D> ().enabled = false;
		runBoy = true ;
		boy.GetComponent<Animator> ().SetTrigger ("Run");
		boy.transform.localScale = Vector3.one;
		pe.particleSystem.emissionRate = 0.0f;
		Invoke ("EndThis", destroyTime);
	}

	void FixedUpdate(){
		if (runBoy)
			boy.transform.localPosition = Vector3.MoveTowards(boy.transform.localPosition, boy.transform.localPosition + Vector3.right * 30, boySpeed * Time.deltaTime);
	}

	void EndThis(){
		Destroy(boy);
		Destroy(this.gameObject);
	}
}
