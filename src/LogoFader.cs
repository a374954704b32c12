/*
 * Plays a splash sequence on a fixed timeline. It fades to black at 1 s, swaps the engine splash
 * for the logo and fades back in at 2.5 s, fades to black again at 6.5 s and loads the Menu scene
 * at 8 s. The invoked methods only flip the fade flags, and Update lerps the fader toward black or
 * toward its starting color.
 */
using UnityEngine;

public class LogoFader : MonoBehaviour {
	
	public GUITexture fader;
	public GUITexture splashFader;
	public GameObject logo;
	public Color logoBackColor;
	public GameObject unitySplash;
	public float fadingSpeed;

	Color transparent;

	bool unfade = false;
	bool fade = false;

	// Use this for initialization
	void Awake () {
		fader.pixelInset = new Rect(0, 0, Screen.width, Screen.height);
	}

	void Start () {
		Invoke ("Fade", 1f);
		Invoke ("Unfade", 2.5f);
		Invoke ("ChangeLogo", 2.5f);
		Invoke ("Fade", 6.5f);
		Invoke ("LoadMenu", 8f);
		transparent = fader.color;
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}
	
	// Update is called once per frame
	void Update () {
		Fading();
	}

	
	void Fading(){
		if(fade){
			fader.color = Color.Lerp(fader.color, Color.black, Time.deltaTime * fadingSpeed);
		}else if(unfade){
			fader.color = Color.Lerp(fader.color, transparent, Time.deltaTime * fadingSpeed);
		}
	}
	
	void LoadMenu() {		
		Application.LoadLevel("Menu");
	}

	void Fade()
	{
		fade = true;
		unfade = false;
	}
	
	void Unfade()
	{
		fade = false;
		unfade = true;
	}

	void ChangeLogo() {
		unitySplash.SetActive(false);
		logo.SetActive(true);
		splashFader.color = logoBackColor;
	}
}
