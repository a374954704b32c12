using UnityEngine;

public class PlaySound : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Music plays unless the "music" preference has been set to something other than "y"; an
		// unset key counts as on.
		if (PlayerPrefs.GetString("music","y")=="y") {
			audio.Play();
		}
	}
}
