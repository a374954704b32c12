/*
 * Owns the touch controls, a full-screen fader, the loading text, the music volume and a saving
 * indicator. Fade, Unfade, FadeLoading and FadeMusic only set flags, and FixedUpdate advances them
 * through Fading each physics step. Button and joystick pulses are chains of Invoke calls that
 * reschedule themselves every pulseInterval until the matching Stop method cancels them by name;
 * the SomeTime variants schedule that Stop. Alpha 0.5 is the resting look that every Stop and
 * showAllForMenu return to, and 1 is the lit look.
 */
using UnityEngine;

public class GuiManager : MonoBehaviour
{
	public MobileButton jumpButton;
	public MobileButton robotButton;
	public MobileButton crouchButton;
	public MobileButton strikeButton;
	public Joystick joystick;
	public bool dragBody = false;
	
	public GUITexture fader;
	public float fadingSpeed;
	public GameObject inGameMenuButton;
	
	public GUITexture saving;
	
	[HideInInspector] public PlayerMove playerMove;
	
	public GUIText loadingText;
	/// <summary>
	/// FadeLoading and FadeMusic set these, and nothing in this class clears them; their steps run
	/// inside Fading.
	/// </summary>
	private bool fadingLoading = false;
	private bool fadingMusic = false;
	
	private AudioSource auds;
	
	[HideInInspector] public bool strikeButtonIsPulsing = false;
	
	private bool fading = false;
	private bool unfading = false;
	/// <summary>
	/// This is the number of seconds between alpha toggles, so one full bright-and-dim blink takes
	/// 0.6 seconds.
	/// </summary>
	private float pulseInterval = 0.3f;
	
	void Awake()
	{
		// Stretches the fader over the whole screen at the current resolution; Unfade then starts
		// clearing it 1.3 seconds later.
		fader.pixelInset = new Rect(0, 0, Screen.width, Screen.height);
		Invoke("Unfade", 1.3f);
		
		auds = Camera.main.audio;
		
		// On dense screens the saving icon grows by dpi/233 and is recentred. At 466 dpi, a 64 by
		// 64 inset becomes 128 by 128 with x and y at -64, which keeps its middle on the object's
		// position.
		if (Screen.dpi > 300f)
		{
			float delta = Screen.dpi/233f;
			Rect savingPixelInset = new Rect(saving.pixelInset);
			savingPixelInset.width *= delta;
			savingPixelInset.height *= delta;
			savingPixelInset.x = -savingPixelInset.width/2f;
			savingPixelInset.y = -savingPixelInset.height/2f;
			saving.pixelInset = savingPixelInset;
		}
		
		// Looks up PlayerMove once, on the object named _Player.
		playerMove = GameObject.Find("_Player").GetComponent<PlayerMove>();
	}
	
	
	public bool ButtonsHitTest(bool withJoystick = true)
	{
		// A joystick resting within 0.01 on both axes is snapped to exactly zero, so tiny drift
		// does not count as input in the test below.
		if (Mathf.Abs(joystick.position.x) < 0.01f && Mathf.Abs(joystick.position.y) < 0.01f)
		{
			joystick.position = Vector2.zero;
		}
		// Returns true when any button is hit. The joystick counts only when withJoystick is set,
		// either through its own hit test or through any non-zero position.
		return jumpButton.ButtonHitTest() || robotButton.ButtonHitTest() || crouchButton.ButtonHitTest() || strikeButton.ButtonHitTest() || (withJoystick && (joystick.ButtonHitTest() || joystick.position.x != 0f || joystick.position.y != 0f));
	}
	
	/// <summary>
	/// Fade and Unfade each clear the other's flag, so the most recent call decides the direction.
	/// </summary>
	public void Fade()
	{
		fading = true;
		unfading = false;
	}
	
	public void Unfade()
	{
		unfading = true;
		fading = false;
	}
	
	void Fading()
	{
		
		if (fading)
		{
			// Lerp with t = deltaTime * fadingSpeed closes a fixed share of the gap each step and
			// never quite arrives, which is why the 0.99 and 0.01 cut-offs exist. With fadingSpeed
			// 5 and a 0.02 step, alpha covers 10 percent of the remaining distance per step.
			fader.color = Color.Lerp(fader.color, Color.black, Time.deltaTime * fadingSpeed);
			if (fader.color.a > 0.99f)
			{
				fading = false;
			}
		}
		else if (unfading)
		{
			fader.color = Color.Lerp(fader.color, Color.clear, Time.deltaTime * fadingSpeed);
			if (fader.color.a < 0.01f)
			{
				unfading = false;
			}
		}
		// The loading text and music steps run only from here, so they advance only while a screen
		// fade or unfade is active.
		if (fadingLoading)
		{
			FadingLoading();
		}
		if (fadingMusic)
		{
			FadingMusic();
		}
	}
	
	/// <summary>
	/// Inside FixedUpdate, Time.deltaTime reports the fixed step, so fade speed does not depend on
	/// frame rate.
	/// </summary>
	void FixedUpdate()
	{
		if (fading || unfading)
			Fading();
	}
	
	
	public void FadeLoading()
	{
		fadingLoading = true;
	}
	
	public void FadeMusic()
	{
		fadingMusic = true;
	}
	
	void FadingMusic()
	{
		// The volume falls linearly. At fadingSpeed 5 and a 0.02 step it drops 0.1 per step,
		// reaches zero from 1 in ten steps, and then stays at zero.
		auds.volume = Mathf.MoveTowards(auds.volume, 0, fadingSpeed * Time.deltaTime);
	}
	
	void FadingLoading()
	{
		// Only alpha changes, rising toward fully opaque with the same easing as the fader.
		loadingText.color = new Color(loadingText.color.r, loadingText.color.g, loadingText.color.b, Mathf.Lerp(loadingText.color.a, 1, Time.deltaTime * fadingSpeed));
	}
	
	
	
	public void hideInGameMenuButton()
	{
		inGameMenuButton.SetActive(false);
	}
	
	public void showInGameMenuButton()
	{
		inGameMenuButton.SetActive(true);
	}
	
	
	public void hideJoystick()
	{
		// The joystick is hidden by disabling its texture rather than its GameObject, unlike the
		// buttons below.
		joystick.guiTexture.enabled = false;
	}
	
	public void showJoystick()
	{
		joystick.guiTexture.enabled = true;
	}
	
	
	public void hideJumpButton()
	{
		jumpButton.gameObject.SetActive(false);
	}
	
	public void showJumpButton()
	{
		jumpButton.gameObject.SetActive(true);
	}
	
	
	public void hideRobotButton()
	{
		robotButton.gameObject.SetActive(false);
	}
	
	public void showRobotButton()
	{
		robotButton.gameObject.SetActive(true);
	}
	
	
	public void hideCrouchButton()
	{
		crouchButton.gameObject.SetActive(false);
	}
	
	public void showCrouchButton()
	{
		crouchButton.gameObject.SetActive(true);
	}
	
	
	public void hideStrikeButton()
	{
		strikeButton.gameObject.SetActive(false);
	}
	
	public void showStrikeButton()
	{
		strikeButton.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Also hides the in-game menu button, which hideAllForMenu leaves alone.
	/// </summary>
	public void hideAll()
	{
		hideJoystick();
		hideJumpButton();
		hideRobotButton();
		hideCrouchButton();
		hideStrikeButton();
		hideInGameMenuButton();
	}
	
	
	public void showAll()
	{
		showJoystick();
		showJumpButton();
		showRobotButton();
		showCrouchButton();
		showStrikeButton();
		showInGameMenuButton();
	}
	
	public void hideAllForMenu()
	{
		// Makes the controls and the saving icon invisible through alpha 0 while leaving their
		// objects active; showAllForMenu brings them back at the resting 0.5.
		joystick.guiTexture.color = new Color(joystick.guiTexture.color.r, joystick.guiTexture.color.g, joystick.guiTexture.color.b, 0);
		jumpButton.guiTexture.color = new Color(jumpButton.guiTexture.color.r, jumpButton.guiTexture.color.g, jumpButton.guiTexture.color.b, 0);
		robotButton.guiTexture.color = new Color(robotButton.guiTexture.color.r, robotButton.guiTexture.color.g, robotButton.guiTexture.color.b, 0);
		crouchButton.guiTexture.color = new Color(crouchButton.guiTexture.color.r, crouchButton.guiTexture.color.g, crouchButton.guiTexture.color.b, 0);
		strikeButton.guiTexture.color = new Color(strikeButton.guiTexture.color.r, strikeButton.guiTexture.color.g, strikeButton.guiTexture.color.b, 0);
		saving.color = new Color(saving.color.r, saving.color.g, saving.color.b, 0);
	}
	
	public void showAllForMenu()
	{
		joystick.guiTexture.color = new Color(joystick.guiTexture.color.r, joystick.guiTexture.color.g, joystick.guiTexture.color.b, 0.5f);
		jumpButton.guiTexture.color = new Color(jumpButton.guiTexture.color.r, jumpButton.guiTexture.color.g, jumpButton.guiTexture.color.b, 0.5f);
		robotButton.guiTexture.color = new Color(robotButton.guiTexture.color.r, robotButton.guiTexture.color.g, robotButton.guiTexture.color.b, 0.5f);
		crouchButton.guiTexture.color = new Color(crouchButton.guiTexture.color.r, crouchButton.guiTexture.color.g, crouchButton.guiTexture.color.b, 0.5f);
		strikeButton.guiTexture.color = new Color(strikeButton.guiTexture.color.r, strikeButton.guiTexture.color.g, strikeButton.guiTexture.color.b, 0.5f);
		saving.color = new Color(saving.color.r, saving.color.g, saving.color.b, 0.5f);
	}
	
	
	public void StartPulseStrikeButton()
	{
		
		strikeButtonIsPulsing = true;
		
		// Any alpha below 1 goes to 1 and a full alpha drops to 0.5, so the button blinks between
		// these two values.
		if (strikeButton.guiTexture.color.a < 1)
		{
			strikeButton.guiTexture.color = new Color(strikeButton.guiTexture.color.r, strikeButton.guiTexture.color.g, strikeButton.guiTexture.color.b, 1);
		}
		else
		{
			strikeButton.guiTexture.color = new Color(strikeButton.guiTexture.color.r, strikeButton.guiTexture.color.g, strikeButton.guiTexture.color.b, 0.5f);
		}
		// Each call adds another pending call, so starting the pulse from outside while it runs
		// creates a second chain. CancelInvoke by name in StopPulseStrikeButton removes every
		// pending call.
		Invoke("StartPulseStrikeButton", pulseInterval);
	}
	
	
	public void StopPulseStrikeButton()
	{
		strikeButtonIsPulsing = false;
		strikeButton.guiTexture.color = new Color(strikeButton.guiTexture.color.r, strikeButton.guiTexture.color.g, strikeButton.guiTexture.color.b, 0.5f);
		CancelInvoke("StartPulseStrikeButton");
	}
	
	public void PulseStrikeButtonSomeTime(float pulseTime)
	{
		StartPulseStrikeButton();
		// With a pulseTime of 1.5, the button toggles roughly five times before the stop sets it
		// back to 0.5.
		Invoke("StopPulseStrikeButton", pulseTime);
	}
	
	public void TutorialPulseStrikeButtonSomeTime(float pulseTime)
	{
		// The tutorial chain uses its own method names and leaves strikeButtonIsPulsing untouched,
		// so stopping one strike pulse does not cancel the other.
		TutorialStartPulseStrikeButton();
		Invoke ("TutorialStopPulseStrikeButton", pulseTime);
	}

	public void TutorialStartPulseStrikeButton()
	{
		if (strikeButton.guiTexture.color.a < 1)
		{
			strikeButton.guiTexture.color = new Color(strikeButton.guiTexture.color.r, strikeButton.guiTexture.color.g, strikeButton.guiTexture.color.b, 1);
		}
		else
		{
			strikeButton.guiTexture.color = new Color(strikeButton.guiTexture.color.r, strikeButton.guiTexture.color.g, strikeButton.guiTexture.color.b, 0.5f);
		}
		Invoke("TutorialStartPulseStrikeButton", pulseInterval);
	}

	public void TutorialStopPulseStrikeButton()
	{
		strikeButton.guiTexture.color = new Color(strikeButton.guiTexture.color.r, strikeButton.guiTexture.color.g, strikeButton.guiTexture.color.b, 0.5f);
		CancelInvoke("TutorialStartPulseStrikeButton");
	}

	
	public void StartPulseJumpButton()
	{
		if (jumpButton.guiTexture.color.a < 1)
		{
			jumpButton.guiTexture.color = new Color(jumpButton.guiTexture.color.r, jumpButton.guiTexture.color.g, jumpButton.guiTexture.color.b, 1);
		}
		else
		{
			jumpButton.guiTexture.color = new Color(jumpButton.guiTexture.color.r, jumpButton.guiTexture.color.g, jumpButton.guiTexture.color.b, 0.5f);
		}
		Invoke("StartPulseJumpButton", pulseInterval);
	}
	
	
	public void StopPulseJumpButton()
	{

		jumpButton.guiTexture.color = new Color(jumpButton.guiTexture.color.r, jumpButton.guiTexture.color.g, jumpButton.guiTexture.color.b, 0.5f);
		CancelInvoke("StartPulseJumpButton");
	}
	
	public void PulseJumpButtonSomeTime(float pulseTime)
	{
		StartPulseJumpButton();
		Invoke("StopPulseJumpButton", pulseTime);
	}
	
	public void StartPulseRobotButton()
	{
		if (robotButton.guiTexture.color.a < 1)
		{
			robotButton.guiTexture.color = new Color(robotButton.guiTexture.color.r, robotButton.guiTexture.color.g, robotButton.guiTexture.color.b, 1);
		}
		else
		{
			robotButton.guiTexture.color = new Color(robotButton.guiTexture.color.r, robotButton.guiTexture.color.g, robotButton.guiTexture.color.b, 0.5f);
		}
		Invoke("StartPulseRobotButton", pulseInterval);
	}
	
	
	public void StopPulseRobotButton()
	{
		

		robotButton.guiTexture.color = new Color(robotButton.guiTexture.color.r, robotButton.guiTexture.color.g, robotButton.guiTexture.color.b, 0.5f);
		CancelInvoke("StartPulseRobotButton");
		// Also drops a pending timed stop from PulseRobotButtonSomeTime, so that stop cannot fire
		// after a later light or pulse.
		CancelInvoke("StopPulseRobotButton");
	}
	
	
	public void PulseRobotButtonSomeTime(float pulseTime)
	{
		StartPulseRobotButton();
		Invoke("StopPulseRobotButton", pulseTime);
	}
	
	
	public void StartPulseCrouchButton()
	{
		if (crouchButton.guiTexture.color.a < 1)
		{
			crouchButton.guiTexture.color = new Color(crouchButton.guiTexture.color.r, crouchButton.guiTexture.color.g, crouchButton.guiTexture.color.b, 1);
		}
		else
		{
			crouchButton.guiTexture.color = new Color(crouchButton.guiTexture.color.r, crouchButton.guiTexture.color.g, crouchButton.guiTexture.color.b, 0.5f);
		}
		Invoke("StartPulseCrouchButton", pulseInterval);
	}
	
	
	public void StopPulseCrouchButton()
	{


		crouchButton.guiTexture.color = new Color(crouchButton.guiTexture.color.r, crouchButton.guiTexture.color.g, crouchButton.guiTexture.color.b, 0.5f);
		CancelInvoke("StartPulseCrouchButton");
		// As with the robot button, a pending timed stop is cancelled too.
		CancelInvoke("StopPulseCrouchButton");
	}
	
	
	public void PulseCrouchButtonSomeTime(float pulseTime)
	{
		StartPulseCrouchButton();
		Invoke("StopPulseCrouchButton", pulseTime);
	}
	
	
	public void StartPulseJoystick()
	{
		if (joystick.guiTexture.color.a < 1)
		{
			joystick.guiTexture.color = new Color(joystick.guiTexture.color.r, joystick.guiTexture.color.g, joystick.guiTexture.color.b, 1);
		}
		else
		{
			joystick.guiTexture.color = new Color(joystick.guiTexture.color.r, joystick.guiTexture.color.g, joystick.guiTexture.color.b, 0.5f);
		}
		Invoke("StartPulseJoystick", pulseInterval);
	}
	
	
	public void StopPulseJoystick()
	{
		joystick.guiTexture.color = new Color(joystick.guiTexture.color.r, joystick.guiTexture.color.g, joystick.guiTexture.color.b, 0.5f);
		CancelInvoke("StartPulseJoystick");
	}
	
	
	public void PulseJoystickSomeTime(float pulseTime)
	{
		StartPulseJoystick();
		Invoke("StopPulseJoystick", pulseTime);
	}
	
	public void LightCrouchButton(bool light)
	{
		// Stopping first cancels any pending toggle, which would otherwise overwrite the chosen
		// alpha within 0.3 seconds.
		StopPulseCrouchButton();
		if (light)
		{
			crouchButton.guiTexture.color = new Color(crouchButton.guiTexture.color.r, crouchButton.guiTexture.color.g, crouchButton.guiTexture.color.b, 1);
		}
		else
		{
			crouchButton.guiTexture.color = new Color(crouchButton.guiTexture.color.r, crouchButton.guiTexture.color.g, crouchButton.guiTexture.color.b, 0.5f);
		}
	}
	
	
	public void LightRobotButton(bool light)
	{
		StopPulseRobotButton();
		if (light)
		{
			robotButton.guiTexture.color = new Color(robotButton.guiTexture.color.r, robotButton.guiTexture.color.g, robotButton.guiTexture.color.b, 1);
		}
		else
		{
			robotButton.guiTexture.color = new Color(robotButton.guiTexture.color.r, robotButton.guiTexture.color.g, robotButton.guiTexture.color.b, 0.5f);
		}
	}
	
	public void Saving()
	{
		// Blinks the saving icon three times, 0.3 seconds on and 0.3 seconds off, and leaves it
		// hidden after 1.5 seconds. This toggles the object itself, which is separate from the
		// alpha that hideAllForMenu uses.
		showSaving();
		Invoke("hideSaving", 0.3f);
		Invoke("showSaving", 0.6f);
		Invoke("hideSaving", 0.9f);
		Invoke("showSaving", 1.2f);
		Invoke("hideSaving", 1.5f);
	}
	
	public void hideSaving()
	{
		saving.gameObject.SetActive(false);
	}
	
	public void showSaving()
	{
		saving.gameObject.SetActive(true);
	}
}
