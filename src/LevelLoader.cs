/*
 * Runs the loading screen between the menu and a level. It fades the full-screen fader to black,
 * shows the level name at 1.3 seconds while fading back to clear, and at 5 seconds loads the scene
 * named "Scene" plus the saved lastLevel. Fade and FadeOut only set flags, and FixedUpdate does
 * the stepwise lerp.
 */
using UnityEngine;

public class LevelLoader : MonoBehaviour {

	public GUITexture fader;
	public GUIText loadingText;
	public float fadingSpeed;
	bool fading = false;
	bool unfading = true;
	int lastLevel;

	// Use this for initialization
	void Awake () {
		fader.pixelInset = new Rect(0, 0, Screen.width, Screen.height);
		lastLevel = PlayerPrefs.GetInt("lastLevel", 1);//last level number
	}

	void Start () {
		Fade ();
		Invoke ("SetName", 1.3f);
		Invoke ("FadeOut", 1.3f);
		Invoke ("LoadLevel", 5);
	}

	void Fade()
	{
		fading = true;
		unfading = false;
	}

	void FadeOut(){
		fading = false;
		unfading = true;
	}

	void Fading(){
		if(fading){
			fader.color = Color.Lerp(fader.color, Color.black, Time.deltaTime * fadingSpeed);
			// Lerp only approaches its target, so a near-full alpha is what ends the fade.
			if (fader.color.a > 0.99f)//double-check
				fading = false;
		}else if(unfading){
			fader.color = Color.Lerp(fader.color, Color.clear, Time.deltaTime * fadingSpeed);
			if (fader.color.a < 0.01f)//double-check
				unfading = false;
		}
	}
	
	// Update is called once per frame
	void FixedUpdate () {
		if (fading || unfading)
			Fading();

	}

	void SetName()
	{
		loadingText.GetComponent<LevelName>().enabled = true;//set the name of next level
	}

	void LoadLevel()
	{
		Application.LoadLevel("Scene" + lastLevel);
	}
}
