/*
 * Enables the Animator after minTime seconds, or after a random time between minTime and maxTime
 * when they differ, then disables this component.
 */
using UnityEngine;

public class StartAnimatorAfterTime : MonoBehaviour {

	public float minTime;
	public float maxTime;

	// Use this for initialization
	void Start () {
		if (minTime == maxTime)
			Invoke ("StartAnimator", minTime);
		else
			Invoke ("StartAnimator", Random.Range (minTime, maxTime));
	}

	void StartAnimator(){
		GetComponent<Animator> ().enabled = true;
		this.enabled = false;
	}
}
