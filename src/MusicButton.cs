/*
 * Toggles the menu music on tap, saves the choice in PlayerPrefs and shows a play or stop symbol.
 * Turning music off starts a gradual fade of the main camera's audio that ends by stopping
 * playback and restoring the starting volume. Turning it on plays at the starting volume. A
 * 1.5-second cooldown ignores further taps.
 */
using UnityEngine;

public class MusicButton : MonoBehaviour {

	bool music;
	bool cooldown;
	bool musicDown;
	public float fadingSpeed;
	float initialVolume;
	AudioSource auds;

	// Use this for initialization
	void Start () {
		if (PlayerPrefs.GetString("music", "y") == "y") {
			music = true;
			guiText.text = "▶ ♬";
		} else {
			music = false;
			guiText.text = "■ ♬";
		}
		//adjust size of text to screen
		guiText.fontSize = (int)(Screen.height * 0.09375f) - 4;
		auds = GameObject.FindGameObjectWithTag("MainCamera").audio;
		initialVolume = auds.volume;
	}

	void Cooldown() {
		cooldown = false;
	}
	
	// Update is called once per frame
	void Update () {
		if (!cooldown && Input.touchCount > 0) {
			if (guiText.HitTest(Input.GetTouch(0).position))
			{
				if (Input.GetTouch(0).phase == TouchPhase.Began) {

					cooldown = true;
					Invoke("Cooldown", 1.5f);
					if (music) {
						music = false;
						guiText.text = "■ ♬";
						PlayerPrefs.SetString("music", "n");
						musicDown = true;
					} else {
						// A fade still running is ended at the full volume.
						musicDown = false;
						auds.volume = initialVolume;
						auds.Play();
						music = true;
						guiText.text = "▶ ♬";
						PlayerPrefs.SetString("music", "y");
					}
				}
			}
			
		}
		// This runs every frame whatever the touches, so the fade goes on after the tap.
		if (musicDown)
		{
			auds.volume = Mathf.MoveTowards(auds.volume, 0, Time.deltaTime * fadingSpeed);
			if (auds.volume < 0.005f){
				auds.volume = initialVolume;
				auds.Stop();
				musicDown = false;
			}
		}
	}
}
