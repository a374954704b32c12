// The start: builds the main menu scene from the game's classes, as the engine would load it, runs the
// loop until the menu shows, taps New Game and prints the level that was loaded.
using UnityEngine;

static class Program
{
	/// <summary>
	/// Makes a new object under parent, or at the scene root when parent is null, and hands back
	/// only the T added to it.
	/// </summary>
	static T Add<T>(string name, Transform parent = null) where T : Component
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		return go.AddComponent<T>();
	}

	static void Main()
	{
		// Set before the scene is built and stepped, so the scripts see the menu level from their
		// first call.
		Application.loadedLevelName = "Menu";
		// Camera.main finds the camera by this tag.
		GameObject cam = new GameObject("Main Camera") { tag = "MainCamera" };
		cam.AddComponent<Camera>();
		cam.AddComponent<AudioSource>();
		MenuFader fader = cam.AddComponent<MenuFader>();
		fader.bm = cam.AddComponent<BillingManager>();
		fader.fadingSpeed = 2;
		fader.fader = Add<GUITexture>("Fader");
		fader.splashFader = Add<GUITexture>("SplashFader");
		fader.logoBackground = Add<GUITexture>("LogoBackground");
		fader.loadingText = Add<GUIText>("LoadingText");
		fader.logo = new GameObject("Logo");
		fader.logo.SetActive(false);
		fader.unitySplash = new GameObject("UnitySplash");

		GameObject menus = new GameObject("Menus");
		menus.SetActive(false);
		fader.mainMenu = new GameObject("MainMenu");
		fader.mainMenu.transform.parent = menus.transform;
		NewGameButton newGame = Add<GUIText>("NewGame", fader.mainMenu.transform).gameObject.AddComponent<NewGameButton>();
		newGame.guiText.text = "New Game";
		newGame.transform.position = new Vector3(0.1f, 0.6f, 0);
		newGame.mf = fader;
		fader.chooseLevelMenu = new GameObject("ChooseLevelMenu");
		fader.chooseLevelMenu.transform.parent = menus.transform;
		fader.chooseLevelMenu.SetActive(false);
		fader.credits = new GameObject("Credits");
		fader.credits.transform.parent = menus.transform;
		fader.credits.SetActive(false);
		fader.ms = Add<MenuShip>("MenuShip");
		// The loop gives a disabled behaviour no Start or Update until something enables it.
		fader.ms.enabled = false;
		fader.ms.B = new Vector3(20, 0, 0);
		fader.ms.speed = 3;

		// Each step is one 0.02 s frame; the loop ends only when a script activates Menus, with no
		// frame limit.
		while (!menus.activeSelf)
			EngineLoop.Step();
		System.Console.WriteLine("menu shown at " + Time.time.ToString("F2") + " s");

		Vector2 onNewGame = new Vector2(200, 400);
		// A tap in screen pixels: Began in one frame, Ended in the next, then no touches, so the
		// Ended phase is seen only once.
		Input.SetTouches(new Touch(onNewGame, TouchPhase.Began));
		EngineLoop.Step();
		Input.SetTouches(new Touch(onNewGame, TouchPhase.Ended));
		EngineLoop.Step();
		Input.SetTouches();
		// Run(2) rounds 2 / 0.02 to 100 steps.
		EngineLoop.Run(2);

		System.Console.WriteLine("loaded: " + Application.loadedLevelName);
		System.Console.WriteLine("lastLevel: " + PlayerPrefs.GetInt("lastLevel") + ", checkPoint: " + PlayerPrefs.GetInt("checkPoint"));
	}
}
