/*
 * Runs the menu scene's splash, fades, loading transition and back-key handling. Awake either
 * plays the timed splash sequence or, when showLogo was stamped within the last 10 seconds, resets
 * that stamp and goes straight to the menu. Fade and Unfade set flags that FixedUpdate turns into
 * gradual color changes. Menu buttons call ShowLoading, which fades to black, disconnects billing
 * and, half a second later, fades in the loading text while lowering the music. Those buttons also
 * set menuChosen, so only one choice goes ahead.
 */
using UnityEngine;

public class MenuFader : MonoBehaviour {
	 
	public GUITexture fader;
	public GUIText loadingText;
	public GUITexture splashFader;
	public GUITexture logoBackground;
	public GameObject logo;
	public Color logoBackColor;
	public GameObject unitySplash;
	public float fadingSpeed;
	public GameObject mainMenu;
	public GameObject chooseLevelMenu;
	public GameObject credits;
	public MenuShip ms;

	[HideInInspector]
	public bool menuChosen = false;

	Color transparent;

	bool fading = false;
	bool unfading = false;
	bool fadingLoading = false;

	[HideInInspector]
	public bool cooldown = false;

	public BillingManager bm;

	// Use this for initialization
	void Awake () {
		fader.pixelInset = new Rect(-Screen.width, -Screen.height, Screen.width * 2, Screen.height * 2);
		splashFader.pixelInset = fader.pixelInset;
		logoBackground.pixelInset = fader.pixelInset;
		PlayerPrefs.SetInt("Reload", 0);
		string notLate = PlayerPrefs.GetString("showLogo", "2016-01-01 00:00:00");
		// Whole seconds since the stamp; the default stamp is older than 10 seconds, so with no
		// stamp the full splash plays.
		if ((int)(System.DateTime.Now - System.DateTime.Parse(notLate)).TotalSeconds > 10)
		{
			transparent = fader.color;
			Invoke("Fade", 2.5f);
			Invoke("Unfade", 4f);
			Invoke("ChangeLogo", 4f);
			Invoke("Fade", 8.5f);
			Invoke("ShowMenu", 10f);
			Screen.sleepTimeout = SleepTimeout.NeverSleep;
		}
		else
		{
			// Starting fully opaque lets the Unfade at the end of ShowMenu reveal the menu from
			// black.
			fader.color = new Color(fader.color.r, fader.color.g, fader.color.b, 1);
			PlayerPrefs.SetString("showLogo", "2016-01-01 00:00:00");
			unitySplash.SetActive(false);
			splashFader.color = logoBackColor;
			ShowMenu();
		}
		PlayerPrefs.SetString("skipAdThisTime", "n");
	}

	void ShowMenu()
	{
		mainMenu.transform.parent.gameObject.SetActive(true);
		ms.enabled = true;
		splashFader.gameObject.SetActive(false);
		logo.SetActive(false);
		Unfade();
	}

	void ChangeLogo() {
		unitySplash.SetActive(false);
		logo.SetActive(true);
		splashFader.color = logoBackColor;
	}

	void Fading(){
		if(fading){
			fader.color = Color.Lerp(fader.color, Color.black, Time.deltaTime * fadingSpeed);
			if (fader.color.a > 0.99f)//double checking if corutine fails
				fading = false;
		}else if(unfading){
			fader.color = Color.Lerp(fader.color, Color.clear, Time.deltaTime * fadingSpeed);
			// Once the fader is nearly clear it is set to the stored starting color and unfading
			// stops.
			if (fader.color.a < 0.01f){//double checking if corutine fails
				fader.color = transparent;
				unfading = false;
			}

		}
	}

	void FadingLoading(){
		loadingText.color = new Color(loadingText.color.r, loadingText.color.g, loadingText.color.b, 
		                              Mathf.Lerp(loadingText.color.a, 1, Time.deltaTime*fadingSpeed));
		audio.volume = Mathf.Lerp(audio.volume, 0, Time.deltaTime*fadingSpeed*2f);
	}

	public void ShowLoading()
	{
		fading = true;
		bm.Disconnect();
		Invoke("ShowLoadingText", 0.5f);
	}

	void Unfade()
	{
		fading = false;
		unfading = true;
	}

	void Fade()
	{
		fading = true;
		unfading = false;
	}

	public void ShowLoadingText(){
		fadingLoading = true;
	}

	void FixedUpdate () {
		if (fading || unfading)
			Fading();
		if (fadingLoading)
			FadingLoading();
		// The back key quits from the main menu and otherwise returns to it; the cooldown keeps a
		// held key from quitting on the next steps.
		if (!cooldown && Input.GetKey(KeyCode.Escape)) {
			if (mainMenu.activeSelf)
				Application.Quit();
			else
			{
				mainMenu.SetActive(true);
				chooseLevelMenu.SetActive(false);
				credits.SetActive(false);
				cooldown = true;
				Invoke("MenuCooldown", 0.5f);
			}
		}
	}

	void MenuCooldown () {
		cooldown = false;
	}
}
