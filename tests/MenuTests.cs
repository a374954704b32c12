// The splash, the main menu and its buttons, the purchase, the Russian texts, the level loader.
using System;
using Android;
using UnityEngine;
using Xunit;

/// <summary>
/// Every test builds its own scene with the helpers below and drives time through EngineLoop. The
/// two fields hold what MenuScene built, so the tests can reach the fader and the menu root.
/// </summary>
public class MenuTests : Host
{
	/// <summary>
	/// Set only by MenuScene. The splash, PlaySound and loader tests never call MenuScene, so they
	/// must not touch it.
	/// </summary>
	MenuFader fader;
	/// <summary>
	/// Parent of the three menu panels. It starts inactive so the cold-start test can see the fader
	/// reveal it.
	/// </summary>
	GameObject menus;

	/// <summary>The main menu scene: the camera with the fader and the billing, the faders, the menus.</summary>
	void MenuScene()
	{
		// The level name is set by hand because the asserts compare against it. A later check that
		// still reads Menu shows that nothing has been loaded yet.
		Application.loadedLevelName = "Menu";
		// These components share one camera object, which is what lets the GetComponent calls
		// below find the fader and the billing manager, and lets later tests use the camera's
		// audio.
		Camera cam = MainCamera(typeof(AudioSource), typeof(MenuFader), typeof(BillingManager));
		fader = cam.GetComponent<MenuFader>();
		// The remove-ads tests reach the billing manager only through fader.bm, so it is wired
		// here before the first frame.
		fader.bm = cam.GetComponent<BillingManager>();
		// The timing windows asserted below, such as the loading text showing at 0.6 s and the
		// load landing between 1.7 and 1.8 s, are measured at this speed.
		fader.fadingSpeed = 2;
		fader.fader = Make<GUITexture>("Fader");
		fader.splashFader = Make<GUITexture>("SplashFader");
		fader.logoBackground = Make<GUITexture>("LogoBackground");
		fader.loadingText = Make<GUIText>("LoadingText");
		fader.logo = Make("Logo");
		fader.logo.SetActive(false);
		fader.unitySplash = Make("UnitySplash");
		menus = Make("Menus");
		menus.SetActive(false);
		fader.mainMenu = Make("MainMenu", menus.transform);
		fader.chooseLevelMenu = Make("ChooseLevelMenu", menus.transform);
		// Only the main menu panel starts active, which the submenu and Escape tests rely on.
		fader.chooseLevelMenu.SetActive(false);
		fader.credits = Make("Credits", menus.transform);
		fader.credits.SetActive(false);
		fader.ms = Make<MenuShip>("MenuShip");
		// The ship stays still until the fader enables it. Speed 3 toward x 20 takes it past x 2.5
		// within the second the cold-start test waits.
		fader.ms.enabled = false;
		fader.ms.B = new Vector3(20, 0, 0);
		fader.ms.speed = 3;
	}

	/// <summary>Opens the menu at once, as after a return from a level.</summary>
	void OpenMenu()
	{
		// A stamp of the current time makes the fader take the immediate path and skip the splash
		// and logo.
		PlayerPrefs.SetString("showLogo", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
		// One step runs every component's start code. Buttons made before this call have therefore
		// applied their visibility rules when it returns.
		EngineLoop.Step();
	}

	/// <summary>
	/// Makes a GUIText child of the given panel carrying a T, so OnText can find a tap point on its
	/// label. Tests give each button its own height so taps don't land on two at once.
	/// </summary>
	T Button<T>(GameObject parent, float y, string text = "Button") where T : MonoBehaviour
	{
		GUIText label = Make<GUIText>(typeof(T).Name, parent.transform, typeof(T));
		label.text = text;
		// GUIText positions are in viewport units, so y 0.6 means 60 percent of the way up the
		// screen.
		label.transform.position = new Vector3(0.1f, y, 0);
		return label.GetComponent<T>();
	}

	[Fact]
	public void SplashSwapsToTheLogoAndLoadsTheMenu()
	{
		// This is the separate splash scene, which ends by loading Menu, so it is built without
		// MenuScene.
		LogoFader logo = Make<LogoFader>("Main Camera");
		logo.fader = Make<GUITexture>("Fader");
		logo.splashFader = Make<GUITexture>("SplashFader");
		logo.logo = Make("Logo");
		logo.logo.SetActive(false);
		logo.unitySplash = Make("UnitySplash");
		logo.logoBackColor = Color.white;
		logo.fadingSpeed = 2;

		// At 2.4 s the splash is still up under a mostly opaque fader. By 2.6 s it has swapped to
		// the logo on a white background.
		EngineLoop.Run(2.4f);
		Assert.True(logo.unitySplash.activeSelf);
		Assert.True(logo.fader.color.a > 0.6f);
		EngineLoop.Run(0.2f);
		Assert.False(logo.unitySplash.activeSelf);
		Assert.True(logo.logo.activeSelf);
		Assert.Equal(Color.white, logo.splashFader.color);
		// At 7.9 s in total nothing has loaded, and the name is still empty because it was never
		// set. At 8.1 s Menu has loaded.
		EngineLoop.Run(5.3f);
		Assert.Equal("", Application.loadedLevelName);
		EngineLoop.Run(0.2f);
		Assert.Equal("Menu", Application.loadedLevelName);
	}

	[Fact]
	public void ColdStartShowsSplashAndLogoThenTheMenuWithTheShipFlying()
	{
		MenuScene();
		// With no stamp this is a cold start: the logo shows by 4.1 s, and by 10.1 s the menus
		// replace it and the ship is enabled.
		EngineLoop.Run(4.1f);
		Assert.False(fader.unitySplash.activeSelf);
		Assert.True(fader.logo.activeSelf);
		Assert.False(menus.activeSelf);
		EngineLoop.Run(6f);
		Assert.True(menus.activeSelf);
		Assert.False(fader.logo.activeSelf);
		Assert.True(fader.ms.enabled);
		EngineLoop.Run(1);
		Assert.True(fader.ms.transform.position.x > 2.5f);
		// A cold start stores n here, while New Game stores y.
		Assert.Equal("n", PlayerPrefs.GetString("skipAdThisTime"));
	}

	[Fact]
	public void EscapeReturnsFromASubMenuAndQuitsFromTheMainMenu()
	{
		MenuScene();
		OpenMenu();
		// Opening at once resets the stamp, so that the next start is a cold one.
		Assert.Equal("2016-01-01 00:00:00", PlayerPrefs.GetString("showLogo"));
		// Puts the scene in the credits submenu before Escape is pressed.
		fader.mainMenu.SetActive(false);
		fader.credits.SetActive(true);
		Press(KeyCode.Escape);
		Assert.True(fader.mainMenu.activeSelf);
		Assert.False(fader.credits.activeSelf);
		Assert.False(Application.quitRequested);
		// The cooldown holds the main menu's Escape for half a second.
		EngineLoop.Run(0.2f);
		Press(KeyCode.Escape);
		Assert.False(Application.quitRequested);
		// 0.2 plus 0.4 puts the third press 0.6 s after the first, past the half-second hold.
		EngineLoop.Run(0.4f);
		Press(KeyCode.Escape);
		Assert.True(Application.quitRequested);
	}

	[Fact]
	public void NewGameResetsProgressAndLoadsTheLevelLoader()
	{
		MenuScene();
		NewGameButton newGame = Button<NewGameButton>(fader.mainMenu, 0.6f, "New Game");
		// The button starts the fade and the load through the fader, so it needs this reference.
		newGame.mf = fader;
		// Saved progress that New Game must wipe: checkPoint goes back to 0 and lastLevel to 1.
		PlayerPrefs.SetInt("lastLevel", 4);
		PlayerPrefs.SetInt("checkPoint", 2);
		OpenMenu();
		Tap(OnText(newGame));
		Assert.Equal(0, PlayerPrefs.GetInt("checkPoint"));
		Assert.Equal(1, PlayerPrefs.GetInt("lastLevel"));
		Assert.Equal("y", PlayerPrefs.GetString("skipAdThisTime"));
		// At 0.6 s the loading text is fading in. At 1.7 s the scene is still Menu, and by 1.8 s
		// LevelLoader has loaded.
		EngineLoop.Run(0.6f);
		Assert.True(fader.loadingText.color.a > 0.02f);
		EngineLoop.Run(1.1f);
		Assert.Equal("Menu", Application.loadedLevelName);
		EngineLoop.Run(0.1f);
		Assert.Equal("LevelLoader", Application.loadedLevelName);
	}

	[Fact]
	public void ContinueKeepsTheSavedPlace()
	{
		MenuScene();
		// Unlike New Game, Continue must leave both values as they are.
		PlayerPrefs.SetInt("lastLevel", 3);
		PlayerPrefs.SetInt("checkPoint", 2);
		ContinueButton go = Button<ContinueButton>(fader.mainMenu, 0.5f, "Continue");
		go.mf = fader;
		OpenMenu();
		Tap(OnText(go));
		EngineLoop.Run(2);
		Assert.Equal("LevelLoader", Application.loadedLevelName);
		Assert.Equal(3, PlayerPrefs.GetInt("lastLevel"));
		Assert.Equal(2, PlayerPrefs.GetInt("checkPoint"));
	}

	/// <summary>
	/// With lastLevel 1, checkPoint 0 hides the button and checkPoint 1 shows it.
	/// </summary>
	[Theory]
	[InlineData(1, 0, false)]
	[InlineData(1, 1, true)]
	public void ContinueShowsOnlyWithProgress(int lastLevel, int checkPoint, bool shown)
	{
		MenuScene();
		PlayerPrefs.SetInt("lastLevel", lastLevel);
		PlayerPrefs.SetInt("checkPoint", checkPoint);
		// No mf is wired, because only the visibility set at start is checked.
		ContinueButton go = Button<ContinueButton>(fader.mainMenu, 0.5f);
		OpenMenu();
		Assert.Equal(shown, go.gameObject.activeSelf);
	}

	[Fact]
	public void ChooseLevelListsThePassedLevelsAndLoadsOne()
	{
		MenuScene();
		// With two levels passed, level 3 (index 2) is listed and level 4 (index 3) is hidden.
		PlayerPrefs.SetInt("levelsPassed", 2);
		ChooseLevelButton choose = Button<ChooseLevelButton>(fader.mainMenu, 0.4f, "Choose Level");
		choose.mainMenu = fader.mainMenu;
		choose.chooseLevelMenu = fader.chooseLevelMenu;
		LoadLevelMenu[] levels = new LoadLevelMenu[4];
		for (int i = 0; i < levels.Length; i++)
		{
			// Rows step down 0.15 from 0.9 (0.9, 0.75, 0.6, 0.45), above the Back button at 0.2.
			levels[i] = Button<LoadLevelMenu>(fader.chooseLevelMenu, 0.9f - i * 0.15f, "Level " + (i + 1));
			levels[i].levelNumber = i + 1;
		}
		BackToMainMenu back = Button<BackToMainMenu>(fader.chooseLevelMenu, 0.2f, "Back");
		back.mainMenu = fader.mainMenu;
		back.chooseLevelMenu = fader.chooseLevelMenu;
		OpenMenu();

		Tap(OnText(choose));
		Assert.True(fader.chooseLevelMenu.activeSelf);
		Assert.False(fader.mainMenu.activeSelf);
		Assert.True(levels[2].gameObject.activeSelf);
		Assert.False(levels[3].gameObject.activeSelf);

		Tap(OnText(back));
		Assert.True(fader.mainMenu.activeSelf);
		Assert.False(fader.chooseLevelMenu.activeSelf);

		Tap(OnText(choose));
		// Choosing level 3 stores lastLevel 3 and checkPoint 0, then loads LevelLoader.
		Tap(OnText(levels[2]));
		EngineLoop.Run(2);
		Assert.Equal("LevelLoader", Application.loadedLevelName);
		Assert.Equal(3, PlayerPrefs.GetInt("lastLevel"));
		Assert.Equal(0, PlayerPrefs.GetInt("checkPoint"));
	}

	[Fact]
	public void ChooseLevelIsHiddenUntilALevelIsPassed()
	{
		MenuScene();
		// Without a levelsPassed value the button hides itself at start.
		ChooseLevelButton choose = Button<ChooseLevelButton>(fader.mainMenu, 0.4f);
		OpenMenu();
		Assert.False(choose.gameObject.activeSelf);
	}

	[Fact]
	public void CreditsOpenAndSizeTheirTextFromTheScreen()
	{
		MenuScene();
		CreditsButton button = Button<CreditsButton>(fader.mainMenu, 0.3f, "Credits");
		button.mainMenu = fader.mainMenu;
		button.credits = fader.credits;
		Credits credits = Make<GUIText>("Text", fader.credits.transform, typeof(Credits)).GetComponent<Credits>();
		// Screen.dpi sets the physical screen width that the credits font size is derived from.
		Screen.dpi = 130;
		OpenMenu();
		Tap(OnText(button));
		Assert.True(fader.credits.activeSelf);
		Assert.False(fader.mainMenu.activeSelf);
		// The font size is read only after one more frame has run.
		EngineLoop.Step();
		// 720 * 0.09375 - 20 = 47, less 38 for a screen 9.8 inches wide.
		Assert.Equal(9, credits.guiText.fontSize);
	}

	[Fact]
	public void MusicButtonTurnsTheMusicOffAndOn()
	{
		MenuScene();
		// PlaySound on the camera is what starts the camera's AudioSource when the menu opens.
		Camera.main.gameObject.AddComponent<PlaySound>();
		MusicButton music = Button<MusicButton>(fader.mainMenu, 0.1f, "> M");
		music.fadingSpeed = 2;
		OpenMenu();
		AudioSource audio = Camera.main.audio;
		Assert.True(audio.isPlaying);
		// The label given to Button is replaced at start by the playing symbol.
		Assert.Equal("▶ ♬", music.guiText.text);

		Tap(OnText(music));
		Assert.Equal("n", PlayerPrefs.GetString("music"));
		Assert.Equal("■ ♬", music.guiText.text);
		// At 0.3 s the volume is below 0.6 and still playing. By 0.6 s the music has stopped and
		// the volume is back at 1.
		EngineLoop.Run(0.3f);
		Assert.True(audio.volume < 0.6f && audio.isPlaying);
		EngineLoop.Run(0.3f);
		Assert.False(audio.isPlaying);
		Assert.Equal(1, audio.volume);

		EngineLoop.Run(1);
		// The second tap, a second after the fade ended, restarts the music and stores y.
		Tap(OnText(music));
		Assert.True(audio.isPlaying);
		Assert.Equal("y", PlayerPrefs.GetString("music"));
	}

	[Fact]
	public void PlaySoundStaysSilentWithMusicOff()
	{
		// The preference is set before the component exists so that its start code reads it.
		PlayerPrefs.SetString("music", "n");
		PlaySound sound = Make<AudioSource>("Music", null, typeof(PlaySound)).GetComponent<PlaySound>();
		EngineLoop.Step();
		Assert.False(sound.audio.isPlaying);
	}

	[Fact]
	public void RateOpensTheStorePage()
	{
		MenuScene();
		RateButton rate = Button<RateButton>(fader.mainMenu, 0.2f, "Rate");
		OpenMenu();
		Tap(OnText(rate));
		// Only the store scheme and path are checked, not what follows them.
		Assert.StartsWith("market://details?id=", Application.openedURL);
	}

	/// <summary>
	/// Places the remove-ads GUITexture at viewport (0.9, 0.9), the point the purchase tests tap in
	/// pixels, and gives it the shared billing manager.
	/// </summary>
	RemoveAdsButton RemoveAds()
	{
		RemoveAdsButton button = Make<GUITexture>("RemoveAds", fader.mainMenu.transform, typeof(RemoveAdsButton)).GetComponent<RemoveAdsButton>();
		button.transform.position = new Vector3(0.9f, 0.9f, 0);
		button.bm = fader.bm;
		return button;
	}

	[Fact]
	public void RemoveAdsBuysThroughTheStoreAndAsksAgainWhenUnpaid()
	{
		MenuScene();
		RemoveAdsButton button = RemoveAds();
		OpenMenu();
		// Opening the menu already asks the store, and the unpaid answer is stored as n.
		Assert.Equal("n", PlayerPrefs.GetString("bdfy34754bb7e"));
		EngineLoop.Run(1.5f);
		Vector2 on = new Vector2(0.9f * Screen.width, 0.9f * Screen.height);
		// Clearing first shows that the tap itself writes the answer, rather than leaving the
		// earlier value in place.
		PlayerPrefs.DeleteAll();
		Tap(on);
		Assert.Equal("n", PlayerPrefs.GetString("bdfy34754bb7e"));
		// After the tap, CheckPurchase is left scheduled on the billing manager.
		Assert.True(fader.bm.IsInvoking("CheckPurchase"));
		// Cleared again so the value read three seconds later is a fresh write.
		PlayerPrefs.DeleteAll();
		EngineLoop.Run(3);
		// The store was asked again: its unpaid answer is stored once more, and the menu stays.
		Assert.Equal("n", PlayerPrefs.GetString("bdfy34754bb7e"));
		Assert.Equal("Menu", Application.loadedLevelName);
		// Unity's bool conversion: true means the button has not been destroyed.
		Assert.True(button);
	}

	[Fact]
	public void PaidAnswerReloadsTheMenuWithAdsOff()
	{
		MenuScene();
		RemoveAdsButton button = RemoveAds();
		OpenMenu();
		EngineLoop.Run(1.5f);
		// Later store answers report the purchase as paid.
		BillingExample.AnswerPaid(true);
		Tap(new Vector2(0.9f * Screen.width, 0.9f * Screen.height));
		Assert.Equal("y", PlayerPrefs.GetString("bdfy34754bb7e"));
		// Clearing the name proves that the Menu read later comes from a reload.
		Application.loadedLevelName = "";
		EngineLoop.Run(3);
		Assert.Equal("Menu", Application.loadedLevelName);

		// A second build of the scene with the paid flag already stored: the new button is
		// destroyed within a frame.
		MenuScene();
		RemoveAdsButton again = RemoveAds();
		OpenMenu();
		EngineLoop.Step();
		Assert.False(again);
	}

	[Fact]
	public void RemoveAdsIsGoneOffline()
	{
		MenuScene();
		// Offline, the button is destroyed at start.
		Application.internetReachability = NetworkReachability.NotReachable;
		RemoveAdsButton button = RemoveAds();
		OpenMenu();
		EngineLoop.Step();
		Assert.False(button);
	}

	[Fact]
	public void RussianSystemLanguageTranslatesTheMenu()
	{
		// The menu is expected in Russian even though the system language is Belarusian.
		Application.systemLanguage = SystemLanguage.Belarusian;
		MenuScene();
		NewGameButton newGame = Button<NewGameButton>(fader.mainMenu, 0.6f, "New Game");
		CreditsButton credits = Button<CreditsButton>(fader.mainMenu, 0.3f, "Credits");
		Credits text = Make<GUIText>("Text", null, typeof(Credits)).GetComponent<Credits>();
		// ShipRussian survives only while the language counts as Russian, as the second half of
		// the test shows.
		GameObject ship = Make<ShipRussian>("ShipRussian").gameObject;
		OpenMenu();
		EngineLoop.Step();
		Assert.Equal("Новая Игра", newGame.guiText.text);
		Assert.Equal("Авторы", credits.guiText.text);
		Assert.StartsWith("Программист", text.guiText.text);
		Assert.True(ship);

		// After Reset, a newly made ShipRussian is destroyed within a frame, the opposite of the
		// first one.
		EngineLoop.Reset();
		GameObject englishShip = Make<ShipRussian>("ShipRussian").gameObject;
		EngineLoop.Step();
		Assert.False(englishShip);
	}

	/// <summary>
	/// The loader needs fader and loadingText before its first frame. Disabling LevelName stops its
	/// per-frame callbacks, while the SetName message still reaches it.
	/// </summary>
	LevelLoader LoaderScene()
	{
		LevelLoader loader = Make<LevelLoader>("Main Camera");
		loader.fader = Make<GUITexture>("Fader");
		loader.fadingSpeed = 2;
		loader.loadingText = Make<GUIText>("LevelName", null, typeof(LevelName));
		loader.loadingText.GetComponent<LevelName>().enabled = false;
		return loader;
	}

	[Fact]
	public void LevelLoaderNamesTheLevelAndLoadsIt()
	{
		// lastLevel 4 picks both the caption and the scene that is loaded.
		PlayerPrefs.SetInt("lastLevel", 4);
		LevelLoader loader = LoaderScene();
		// The caption is empty at 1.2 s and set by 1.4 s.
		EngineLoop.Run(1.2f);
		Assert.Equal("", loader.loadingText.text);
		EngineLoop.Run(0.2f);
		Assert.Equal("LEVEL 4: OXYGEN STRIKE", loader.loadingText.text);
		Application.systemLanguage = SystemLanguage.Russian;
		// Sending SetName again re-reads the language, so the caption switches without rebuilding
		// the scene.
		loader.loadingText.SendMessage("SetName");
		Assert.Equal("УРОВЕНЬ 4: ВОЗДУШНЫЙ УДАР", loader.loadingText.text);
		// Scene4 has loaded by 5.1 s in total.
		EngineLoop.Run(3.7f);
		Assert.Equal("Scene4", Application.loadedLevelName);
	}

	[Fact]
	public void AfterAReloadTheNameIsNotShown()
	{
		// Reload 1, which Die also stores, makes the loader destroy the caption instead of showing
		// it.
		PlayerPrefs.SetInt("Reload", 1);
		LevelLoader loader = LoaderScene();
		EngineLoop.Run(2);
		Assert.False(loader.loadingText);
		// Naming the destroyed text throws inside the engine, which logs it and goes on.
		Assert.Single(EngineLoop.exceptions);
		// Emptied so the one expected error does not stay in the list.
		EngineLoop.exceptions.Clear();
		EngineLoop.Run(3.1f);
		// No lastLevel is saved here, and Scene1 is loaded.
		Assert.Equal("Scene1", Application.loadedLevelName);
	}
}
