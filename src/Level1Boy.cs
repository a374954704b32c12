/*
 * Picks one of the AudioSources found under the Sounds/Steps child at random, sets it to full
 * volume and plays it whenever StepSound is called.
 */
using UnityEngine;

public class Level1Boy : MonoBehaviour {

	AudioSource[] Steps;

	// Use this for initialization
	void Start () {
		Steps = transform.FindChild ("Sounds/Steps").GetComponentsInChildren<AudioSource> ();
	}

	public void StepSound(){
		AudioSource s = Steps [Random.Range(0, Steps.Length)];
		s.volume = 1.0f;
		s.Play();
	}
}
