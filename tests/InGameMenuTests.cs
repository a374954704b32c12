// Ads, the hint, the pause menu, restart and quit to the menu.
using AppodealAds.Unity.Api;
using UnityEngine;
using Xunit;

public class InGameMenuTests : LevelHost
{
	Vector2 At(string path) { return OnText(GameObject.Find(path).transform); }

	[Fact]
	public void AdManagerShowsTheInterstitialAndTheBanner()
	{
		BuildLevel("Scene2");
		cam.GetComponent<AdManager>().banner = true;
		EngineLoop.Step();
		// The interstitial and code 8 are shown on the first frame. The count of 2 after 4 s shows
		// that neither is shown again.
		Assert.Equal(new[] { Appodeal.INTERSTITIAL, 8 }, Appodeal.shown);
		EngineLoop.Run(4);
		Assert.Equal(2, Appodeal.shown.Count);
	}

	[Fact]
	public void AnAdThatLoadsLaterIsShownAtTheNextRetry()
	{
		BuildLevel("Scene2");
		Appodeal.loading = Appodeal.INTERSTITIAL;
		// Nothing shows before the retry at about 3 s, and the load that finishes before it shows
		// at it.
		EngineLoop.Run(2.9f);
		Assert.Empty(Appodeal.shown);
		Appodeal.loading = 0;
		EngineLoop.Run(0.2f);
		Assert.Equal(new[] { Appodeal.INTERSTITIAL }, Appodeal.shown);
		EngineLoop.Run(4);
		Assert.Single(Appodeal.shown);
	}

	[Theory]
	[InlineData("bought")]
	[InlineData("offline")]
	[InlineData("menu choice")]
	[InlineData("possibility")]
	public void NoAdIsShown(string reason)
	{
		BuildLevel("Scene2");
		AdManager ads = cam.GetComponent<AdManager>();
		if (reason == "bought") PlayerPrefs.SetString("bdfy34754bb7e", "y");
		if (reason == "offline") Application.internetReachability = NetworkReachability.NotReachable;
		if (reason == "menu choice") PlayerPrefs.SetString("skipAdThisTime", "y");
		if (reason == "possibility") ads.possibility = 0;
		EngineLoop.Run(1);
		Assert.Empty(Appodeal.shown);
		Assert.Equal(new[] { Appodeal.BANNER }, Appodeal.hidden);
		// The skip is used up for this start only.
		if (reason == "menu choice") Assert.Equal("n", PlayerPrefs.GetString("skipAdThisTime"));
	}

	[Fact]
	public void HintPlaysTheVideoAndOpensTheLevelsHint()
	{
		// The first level of a session starts from a menu choice, which skips the ads of that start.
		PlayerPrefs.SetString("skipAdThisTime", "y");
		BuildLevel("Scene2");
		// Set after the level is built but before its first frame.
		PlayerPrefs.SetInt("checkPoint", 1);
		EngineLoop.Step();
		Tap(OnText(menuButton.transform));
		Assert.True(menu.activeSelf);
		Tap(At("/_GUI/InGameMenu/Hint"));
		Assert.Contains(Appodeal.REWARDED_VIDEO, Appodeal.shown);
		Assert.Equal("https://youtu.be/HINT_L2_B", Application.openedURL);
	}

	[Theory]
	[InlineData("Scene1", 0, "HINT_L1_A")]
	[InlineData("Scene1", 3, "HINT_L1_B")]
	[InlineData("Scene1", 4, "HINT_L1_C")]
	[InlineData("Scene8", 2, "HINT_L8_C")]
	[InlineData("Scene5", 3, "HINT_L5")]
	[InlineData("Scene9", 0, "HINT_L9")]
	public void HintChoosesByLevelAndCheckpoint(string scene, int checkPoint, string video)
	{
		Application.loadedLevelName = scene;
		PlayerPrefs.SetInt("checkPoint", checkPoint);
		InGameMenuHintButton.ShowHint();
		Assert.Equal("https://youtu.be/" + video, Application.openedURL);
	}

	[Fact]
	public void OfflineTheHintLabelIsEmptyAndTheMenuReadsInRussian()
	{
		Application.systemLanguage = SystemLanguage.Russian;
		Application.internetReachability = NetworkReachability.NotReachable;
		BuildLevel("Scene3");
		EngineLoop.Step();
		Press(KeyCode.Escape);
		EngineLoop.Step();
		Assert.Equal("", GameObject.Find("/_GUI/InGameMenu/Hint").guiText.text);
		Assert.Equal("Подсказка за показ рекламы", GameObject.Find("/_GUI/InGameMenu/Hint/Shadow").guiText.text);
		Assert.Equal("Вы хотите выйти?", menu.guiText.text);
		Assert.Equal("Нет", GameObject.Find("/_GUI/InGameMenu/No").guiText.text);
	}

	[Fact]
	public void MenuPausesTheGameAndNoResumesIt()
	{
		BuildLevel();
		EngineLoop.Step();
		Assert.False(menu.activeSelf);
		Tap(OnText(menuButton.transform));
		Assert.True(menu.activeSelf);
		Assert.False(menuButton.activeSelf);
		Assert.Equal(0, Time.timeScale);
		Assert.True(player.blockInput);
		Assert.Equal(0, gui.jumpButton.guiTexture.color.a);
		Assert.Equal(0, gui.joystick.guiTexture.color.a);

		// The No button waits out its cooldown of 12 frames.
		EngineLoop.Run(0.3f);
		Tap(At("/_GUI/InGameMenu/No"));
		Assert.False(menu.activeSelf);
		Assert.True(menuButton.activeSelf);
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(0.5f, gui.jumpButton.guiTexture.color.a);
		// Input stays blocked briefly after the menu closes, so the tap that closed it does not
		// reach the player.
		Assert.True(player.blockInput);
		EngineLoop.Run(0.2f);
		Assert.False(player.blockInput);
	}

	[Fact]
	public void EscapeOpensTheMenuAndAHeldEscapeNeitherClosesNorReopensIt()
	{
		BuildLevel();
		EngineLoop.Step();
		Input.SetKey(KeyCode.Escape, true);
		EngineLoop.Run(0.2f);
		Assert.True(menu.activeSelf);
		EngineLoop.Run(0.1f);
		// The No button's cooldown is over: the held key closes the menu, and the menu button's
		// cooldown keeps it from opening again at once.
		Assert.False(menu.activeSelf);
		EngineLoop.Step();
		Assert.False(menu.activeSelf);
		Input.SetKey(KeyCode.Escape, false);
		EngineLoop.Run(0.3f);
		Press(KeyCode.Menu);
		Assert.True(menu.activeSelf);
	}

	[Fact]
	public void NoMenuWhileADialogueRuns()
	{
		BuildLevel();
		EngineLoop.Step();
		InGameMenuButton.enabledMenu = false;
		Press(KeyCode.Escape);
		Tap(OnText(menuButton.transform));
		Assert.False(menu.activeSelf);
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void RestartFadesAndReloadsTheLevel()
	{
		BuildLevel("Scene4");
		EngineLoop.Run(2);
		Press(KeyCode.Escape);
		Tap(At("/_GUI/InGameMenu/Restart"));
		Assert.Equal(1, Time.timeScale);
		// The Reload pref is set at once, while the level reloads only after about 1 s of fading.
		Assert.Equal(1, PlayerPrefs.GetInt("Reload"));
		EngineLoop.Run(0.9f);
		Assert.True(gui.fader.color.a > 0.5f);
		Assert.True(cam.audio.volume < 0.5f);
		Assert.True(player);
		EngineLoop.Run(0.1f);
		Assert.False(player);
		Assert.Equal("Scene4", Application.loadedLevelName);
	}

	[Fact]
	public void YesStampsTheReturnAndLoadsTheMenu()
	{
		BuildLevel("Scene4");
		EngineLoop.Step();
		Press(KeyCode.Escape);
		Tap(At("/_GUI/InGameMenu/Yes"));
		Assert.Equal(1, Time.timeScale);
		EngineLoop.Run(1);
		Assert.Equal("Menu", Application.loadedLevelName);
		System.DateTime stamp = System.DateTime.Parse(PlayerPrefs.GetString("showLogo"));
		Assert.True((System.DateTime.Now - stamp).TotalSeconds < 10);
	}
}
