// The controls, moving, ladders, hiding, the drone, the strike, death and the camera.
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>
/// player, gui, anim, wrench, robot, follow, cam and ragDoll are inherited from LevelHost and
/// filled by BuildLevel.
/// </summary>
public class PlayerTests : LevelHost
{
	/// <summary>
	/// The player's circle collider, used where a trigger must see the feet rather than the body's
	/// box collider.
	/// </summary>
	CircleCollider2D Feet { get { return player.GetComponent<CircleCollider2D>(); } }

	/// <summary>
	/// Builds the level with the player at x, then walks two frames so that start code has run
	/// before the test acts.
	/// </summary>
	void Start(string scene = "Scene1", float x = 0)
	{
		BuildLevel(scene, x);
		// Ground runs on every physics step and keeps the player standing. The fall test sets
		// Physics to null so the player can drop.
		EngineLoop.Physics = () => Ground();
		Walk(2);
	}

	[Fact]
	public void GuiManagerHidesShowsPulsesLightsAndBlinks()
	{
		Start();
		gui.hideAll();
		Assert.False(gui.jumpButton.gameObject.activeSelf);
		Assert.False(gui.joystick.guiTexture.enabled);
		Assert.False(menuButton.activeSelf);
		gui.showAll();
		Assert.True(gui.strikeButton.gameObject.activeSelf);
		Assert.True(gui.joystick.guiTexture.enabled);

		// The jump button's alpha swaps between 1 and 0.5 every 0.3 s. After about a second it
		// rests at 0.5 with no StartPulseJumpButton still pending.
		gui.PulseJumpButtonSomeTime(1);
		Assert.Equal(1, gui.jumpButton.guiTexture.color.a);
		EngineLoop.Run(0.3f);
		Assert.Equal(0.5f, gui.jumpButton.guiTexture.color.a);
		EngineLoop.Run(0.3f);
		Assert.Equal(1, gui.jumpButton.guiTexture.color.a);
		EngineLoop.Run(0.5f);
		Assert.Equal(0.5f, gui.jumpButton.guiTexture.color.a);
		Assert.False(gui.IsInvoking("StartPulseJumpButton"));

		// A lit button has alpha 1 and an unlit one 0.5.
		gui.LightRobotButton(true);
		Assert.Equal(1, gui.robotButton.guiTexture.color.a);
		gui.LightCrouchButton(false);
		Assert.Equal(0.5f, gui.crouchButton.guiTexture.color.a);

		// The saving label blinks: off at 0.32 s, on again at 0.62 s, and off for good by 1.62 s.
		gui.Saving();
		Assert.True(gui.saving.gameObject.activeSelf);
		EngineLoop.Run(0.32f);
		Assert.False(gui.saving.gameObject.activeSelf);
		EngineLoop.Run(0.3f);
		Assert.True(gui.saving.gameObject.activeSelf);
		EngineLoop.Run(1);
		Assert.False(gui.saving.gameObject.activeSelf);

		// Run together for a second, these take the fader above 0.8 alpha and the camera's music
		// to volume 0.
		gui.Fade();
		gui.FadeMusic();
		EngineLoop.Run(1);
		Assert.True(gui.fader.color.a > 0.8f);
		Assert.Equal(0, cam.audio.volume);
	}

	[Fact]
	public void LevelUnfadesAfterLoading()
	{
		BuildLevel();
		gui.fader.color = Color.black;
		// The fader holds full black through the first 1.2 s, then clears to below 0.05 alpha by
		// 3.2 s.
		EngineLoop.Run(1.2f);
		Assert.Equal(1, gui.fader.color.a);
		EngineLoop.Run(2);
		Assert.True(gui.fader.color.a < 0.05f);
	}

	[Fact]
	public void MobileButtonIsPressedByTouchesOnItAndEnlargedOnDenseScreens()
	{
		// At 466 dpi the jump button's inset is 160 wide with x at -80, minus half the width, so
		// it stays centred on its position.
		Screen.dpi = 466;
		Start();
		Assert.Equal(160, gui.jumpButton.guiTexture.pixelInset.width);
		Assert.Equal(-80, gui.jumpButton.guiTexture.pixelInset.x);
		Vector2 on = ScreenOf(gui.jumpButton);
		// A touch 60 px right of centre still lands on the widened button and leaves the strike
		// button unpressed.
		Input.SetTouches(new Touch(on + new Vector2(60, 0), TouchPhase.Began));
		EngineLoop.Step();
		Assert.True(gui.jumpButton.pressed);
		Assert.False(gui.strikeButton.pressed);
		Input.SetTouches(new Touch(on, TouchPhase.Ended));
		EngineLoop.Step();
		Assert.False(gui.jumpButton.pressed);
		Assert.True(gui.jumpButton.ButtonHitTest());
		// With singleTouch set, a Stationary touch leaves the button unpressed.
		gui.jumpButton.singleTouch = true;
		Input.SetTouches(new Touch(on, TouchPhase.Stationary));
		EngineLoop.Step();
		Assert.False(gui.jumpButton.pressed);
	}

	[Fact]
	public void WideScreensPullTheButtonsRightAndDown()
	{
		Screen.dpi = 100;
		Start();
		// 1280 / 100 = 12.8 inches: x moves (1 - 0.9) / 2.3 toward the edge, y halves.
		Assert.Equal(0.9f + 0.1f / 2.3f, gui.jumpButton.transform.position.x, 4);
		Assert.Equal(0.1f, gui.jumpButton.transform.position.y, 4);
	}

	[Fact]
	public void JoystickFollowsTheFingerThatBeganOnIt()
	{
		Start();
		Vector2 centre = ScreenOf(gui.joystick);
		// The expected values fit a 40 px reach clamped per axis: 20 px gives 0.5, 300 px gives 1,
		// and -20 px gives -0.5.
		Input.SetTouches(new Touch(centre + new Vector2(20, 0), TouchPhase.Began));
		EngineLoop.Step();
		Assert.Equal(new Vector2(0.5f, 0), gui.joystick.position);
		Input.SetTouches(new Touch(centre + new Vector2(300, -20), TouchPhase.Moved));
		EngineLoop.Step();
		Assert.Equal(new Vector2(1, -0.5f), gui.joystick.position);
		Input.SetTouches(new Touch(centre, TouchPhase.Ended));
		EngineLoop.Step();
		Assert.Equal(Vector2.zero, gui.joystick.position);
		// A finger that began elsewhere does not move it.
		Input.SetTouches(new Touch(centre + new Vector2(200, 0), TouchPhase.Began));
		EngineLoop.Step();
		Input.SetTouches(new Touch(centre + new Vector2(20, 0), TouchPhase.Moved));
		EngineLoop.Step();
		Assert.Equal(Vector2.zero, gui.joystick.position);
	}

	[Fact]
	public void ArrowKeysRunAndTheJoystickWalks()
	{
		Start();
		// Holding the arrow key runs at 7 with HM 2, while the half-deflected joystick below walks
		// at -4 with HM 1.
		Input.SetKey(KeyCode.RightArrow, true);
		Walk(11);
		Assert.Equal(7, player.rigidbody2D.velocity.x);
		// The expected distance counts ten of the eleven steps at 0.02 s and speed 7, which is 1.4
		// units.
		Assert.Equal(7 * 0.02f * 10, player.transform.position.x, 3);
		Assert.Equal(2, anim.GetFloat("HM"));
		Input.SetKey(KeyCode.RightArrow, false);
		Walk(2);
		Assert.Equal(0, player.rigidbody2D.velocity.x);

		float x = player.transform.position.x;
		Vector2 centre = ScreenOf(gui.joystick);
		Input.SetTouches(new Touch(centre + new Vector2(-20, 0), TouchPhase.Began));
		Walk(11);
		Assert.Equal(-4, player.rigidbody2D.velocity.x);
		Assert.True(player.transform.position.x < x - 0.6f);
		// Facing left sets localScale.x to -1 and shows the mirrored wrench instead of the normal
		// one.
		Assert.Equal(-1, player.transform.localScale.x);
		Assert.False(player.transform.Find("Model/Body/Wrench").gameObject.activeSelf);
		Assert.True(player.transform.Find("Model/Body/WrenchMirror").gameObject.activeSelf);
		Assert.Equal(1, anim.GetFloat("HM"));
	}

	/// <summary>
	/// Holds one touch on the control, plus the offset, for the given frames. It then clears all
	/// touches so the next call starts clean.
	/// </summary>
	void Touching(Component control, Vector2 offset, int frames)
	{
		Input.SetTouches(new Touch(ScreenOf(control) + offset, TouchPhase.Began));
		Walk(frames);
		Input.SetTouches();
	}

	[Fact]
	public void OnScreenButtonsDriveThePlayerPastTheJoysticksDeadZone()
	{
		Start();
		// A quarter of the joystick's deflection is inside the dead zone.
		Touching(gui.joystick, new Vector2(10, 0), 5);
		Assert.Equal(0, player.rigidbody2D.velocity.x);
		// The jump sets an upward speed of 170 times 0.02, which is 3.4.
		Touching(gui.jumpButton, Vector2.zero, 3);
		Assert.Equal(170 * 0.02f, player.rigidbody2D.velocity.y, 3);
		Walk(30);
		Touching(gui.strikeButton, Vector2.zero, 3);
		Assert.True(wrench.renderer.enabled);
		// The crouch shows only after two more frames following the one-frame touch.
		Touching(gui.crouchButton, Vector2.zero, 1);
		Walk(2);
		Assert.True(player.crouching);
		// The drone button turns the camera toward the drone.
		Touching(gui.robotButton, Vector2.zero, 2);
		Walk(1);
		Assert.Equal(robot.transform, follow.target);
	}

	[Fact]
	public void SpaceJumpsOnceWhileHeld()
	{
		Start();
		// Held for five frames, Space jumps once: the upward speed reads 3.4 after two frames and
		// is unchanged three frames later.
		Input.SetKey(KeyCode.Space, true);
		Walk(2);
		Assert.Equal(170 * 0.02f, player.rigidbody2D.velocity.y, 3);
		Assert.True(player.transform.Find("Sounds/Jump").audio.isPlaying);
		Walk(3);
		Assert.Equal(170 * 0.02f, player.rigidbody2D.velocity.y, 3);
	}

	[Fact]
	public void CrouchSlowsAndStandingUpUnderACeilingIsRefused()
	{
		Start();
		// Only colliders on layer 8 count as a ceiling when standing up.
		player.crouchMask = 1 << 8;
		// A held key crouches once.
		Press(KeyCode.LeftShift, 2);
		Walk(1);
		Assert.True(player.crouching);
		Assert.True(anim.GetBool("Crouching"));
		Assert.Equal(1, gui.crouchButton.guiTexture.color.a);
		Input.SetKey(KeyCode.RightArrow, true);
		Walk(2);
		// Crouched, the player moves at 3 instead of the running 7.
		Assert.Equal(3, player.rigidbody2D.velocity.x, 3);
		Input.SetKey(KeyCode.RightArrow, false);

		BoxCollider2D ceiling = Make<BoxCollider2D>("Pipe");
		ceiling.gameObject.layer = 8;
		ceiling.size = new Vector2(1, 0.5f);
		// The pipe sits 0.75 ahead of and 1.2 above the crouched player, on layer 8, so the next
		// Shift press cannot stand up.
		ceiling.transform.position = player.transform.position + new Vector3(0.75f, 1.2f, 0);
		Press(KeyCode.LeftShift);
		Walk(2);
		Assert.True(player.crouching);

		ceiling.gameObject.SetActive(false);
		Press(KeyCode.LeftShift);
		Walk(2);
		Assert.False(player.crouching);
	}

	[Fact]
	public void FallSpeedIsCappedAndALandingTooFastKills()
	{
		Start();
		// Without the ground callback the player is airborne.
		EngineLoop.Physics = null;
		player.rigidbody2D.velocity = new Vector2(0, -40);
		EngineLoop.Step();
		// A downward speed of 40 is capped to 31 within one step.
		Assert.Equal(-31, player.rigidbody2D.velocity.y);
		Assert.False(player.dead);
		// Landing at that speed kills the player.
		Ground();
		EngineLoop.Step();
		Assert.True(player.dead);
	}

	[Fact]
	public void LadderIsGrabbedClimbedInRungsAndLeftAtTheTop()
	{
		Start();
		player.climbSpeed = 10;
		GameObject ladder = Make("Ladder");
		ladder.transform.position = new Vector3(3, 0, 0);
		LadderTrigger bottom = Make<LadderTrigger>("Bottom", ladder.transform);
		LadderTrigger top = Make<LadderTrigger>("Top", ladder.transform);
		// The top trigger sits 6 units above the ladder's base and is marked as not the bottom.
		top.bottom = false;
		top.transform.localPosition = new Vector3(0, 6, 0);
		Walk(1);
		// Entering the bottom trigger with the feet records it as the player's ladder, and holding
		// Up then grabs it.
		Trigger(bottom, Feet);
		Assert.Equal(bottom, player.ladder);
		Input.SetKey(KeyCode.UpArrow, true);
		Walk(2);
		Assert.True(player.onLadder);
		// Grabbing snaps the player to x 3 minus 3.02 and y 2.5, makes the body kinematic and
		// fires Climb.
		Assert.Equal(3 - 3.02f, player.transform.position.x, 3);
		Assert.Equal(2.5f, player.transform.position.y, 3);
		Assert.True(player.rigidbody2D.isKinematic);
		Assert.Contains("Climb", anim.triggers);
		EngineLoop.Run(1);
		Assert.True(anim.GetBool("ClimbHeadUp"));
		// After a second the player has climbed more than two rungs of 0.48.
		Assert.True(player.transform.position.y > 2.5f + 0.48f * 2);
		Input.SetKey(KeyCode.UpArrow, false);

		// Reaching the top trigger ends the climb: physics resumes, the parent is cleared and
		// Unclimb fires.
		Trigger(top, Feet);
		EngineLoop.Step();
		Assert.False(player.onLadder);
		Assert.False(player.rigidbody2D.isKinematic);
		Assert.Null(player.transform.parent);
		Assert.Contains("Unclimb", anim.triggers);
	}

	/// <summary>
	/// Taps the screen point that the level camera maps the world position to.
	/// </summary>
	void TapWorld(Vector3 world) { Tap(cam.WorldToScreenPoint(world)); }

	[Fact]
	public void HidingWalksOpensSlidesInAndATapBringsThePlayerOut()
	{
		Start();
		// The assertions below place this spot at x 2.
		Hidence spot = Locker(2);
		Walk(1);
		// Within three frames of entering the trigger the door display has scaled open.
		Trigger(spot, player);
		Walk(3);
		Assert.True(spot.transform.Find("Door/Display").localScale.x > 0);
		// A tap on the spot walks the player in. After 120 frames the player is hidden at (2,
		// 0.5).
		TapWorld(spot.transform.position);
		Walk(120);
		Assert.True(player.hidden);
		Assert.Equal(2, player.transform.position.x, 1);
		Assert.Equal(0.5f, player.transform.position.y, 2);
		// While hidden the body collider is off, the body draws on the Objects layer, the lamp is
		// off and the spot is marked in use.
		Assert.False(player.GetComponent<BoxCollider2D>().enabled);
		Assert.Equal("Objects", player.transform.Find("Model/Body").renderer.sortingLayerName);
		Assert.False(player.transform.Find("Model/Body/Lamp").GetComponent<Light>().enabled);
		Assert.True(spot.currentUsing);

		// A second tap brings the player out and undoes each of these.
		TapWorld(spot.transform.position);
		Walk(60);
		Assert.False(player.hidden);
		Assert.Equal(0, player.transform.position.y, 2);
		Assert.True(player.GetComponent<BoxCollider2D>().enabled);
		Assert.Equal("Player", player.transform.Find("Model/Body").renderer.sortingLayerName);
		Assert.False(spot.currentUsing);
	}

	[Fact]
	public void TapsFarFromTheSpotOrOnTheControlsDoNotHide()
	{
		Start();
		Hidence spot = Locker(2);
		Walk(1);
		Trigger(spot, player);
		Walk(3);
		// Neither a tap 4 units from the spot nor a tap on the jump button starts hiding, so the
		// player stays at x 0.
		TapWorld(spot.transform.position + new Vector3(4, 0, 0));
		Tap(ScreenOf(gui.jumpButton));
		Walk(60);
		Assert.False(player.hidden);
		Assert.Equal(0, player.transform.position.x, 3);
	}

	[Fact]
	public void DroneFliesWithTheInputAndComesBackOnASecondPress()
	{
		Start();
		// A held key launches the drone once.
		Press(KeyCode.RightControl, 3);
		Assert.Null(robot.transform.parent);
		Assert.Equal(robot.transform, follow.target);
		Assert.True(robot.GetComponent<CircleCollider2D>().enabled);
		Assert.Equal(1, gui.robotButton.guiTexture.color.a);
		Assert.True(robot.transform.Find("RobotSphere/RobotBarContainer/RobotBar").renderer.enabled);
		Vector3 start = robot.transform.position;
		// With Right and Up held for a second, the expected travel is 0.98 s at 5.5 across and 3.3
		// up, while the player stays at x 0.
		Input.SetKey(KeyCode.RightArrow, true);
		Input.SetKey(KeyCode.UpArrow, true);
		EngineLoop.Run(1);
		Input.SetKey(KeyCode.RightArrow, false);
		Input.SetKey(KeyCode.UpArrow, false);
		Assert.Equal(start.x + 5.5f * 0.98f, robot.transform.position.x, 1);
		Assert.Equal(start.y + 3.3f * 0.98f, robot.transform.position.y, 1);
		Assert.Equal(0, player.transform.position.x, 3);

		// A second press recalls the drone: it is re-parented to the player and the camera
		// returns. A second later it sits at local (-1, 1.5) without a Rigidbody2D, and the button
		// is unlit.
		Press(KeyCode.RightControl);
		EngineLoop.Step();
		Assert.Equal(player.transform, robot.transform.parent);
		Assert.Equal(player.transform, follow.target);
		EngineLoop.Run(1);
		Assert.Equal(new Vector3(-1, 1.5f, 0), robot.transform.localPosition);
		Assert.Null(robot.rigidbody2D);
		Assert.Equal(0.5f, gui.robotButton.guiTexture.color.a);
	}

	[Fact]
	public void DroneComesBackOnTimeoutOnTheComebackColliderAndAnExplosion()
	{
		Start();
		player.robotPossibleTime = 0.2;
		Press(KeyCode.RightControl);
		EngineLoop.Step();
		Assert.Null(robot.transform.parent);
		// Thread.Sleep passes real time rather than engine time, and that is enough for the 0.2 s
		// limit to recall the drone.
		Thread.Sleep(250);
		EngineLoop.Step();
		Assert.Equal(player.transform, robot.transform.parent);

		EngineLoop.Run(1);
		Assert.Null(robot.rigidbody2D);
		// The limit is raised so that the next two launches end only through a contact.
		player.robotPossibleTime = 100;
		EngineLoop.Run(0.2f);
		Press(KeyCode.RightControl);
		EngineLoop.Step();
		// A RobotComebackCollision touching the drone's collider recalls it at once.
		RobotComebackCollision wall = Make<RobotComebackCollision>("Wall", null, typeof(BoxCollider2D));
		Collide(wall, robot.GetComponent<CircleCollider2D>(), robot.transform.position, Vector2.right);
		Assert.Equal(player.transform, robot.transform.parent);

		EngineLoop.Run(1);
		EngineLoop.Run(0.2f);
		Press(KeyCode.RightControl);
		EngineLoop.Step();
		// Prefabs comes before Resources.Load of Explosion. An explosion touching the drone also
		// recalls it.
		Prefabs();
		Explosion blast = ((GameObject)Object.Instantiate(Resources.Load("Explosion"))).GetComponent<Explosion>();
		Trigger(blast, robot.GetComponent<CircleCollider2D>());
		Assert.Equal(player.transform, robot.transform.parent);
	}

	[Fact]
	public void DroneClimbsOverWallsOnItsWayBack()
	{
		Start();
		// At comeback speed 2 the drone is still on its way back while the contacts are sent.
		player.robotComebackSpeed = 2;
		Press(KeyCode.RightControl);
		Input.SetKey(KeyCode.RightArrow, true);
		EngineLoop.Run(1);
		Input.SetKey(KeyCode.RightArrow, false);
		Press(KeyCode.RightControl);
		EngineLoop.Step();
		RobotCollisionsBypass bypass = robot.GetComponent<RobotCollisionsBypass>();
		Assert.True(bypass.robotComebacking);
		BoxCollider2D wall = Make<BoxCollider2D>("Wall");
		float vy = robot.rigidbody2D.velocity.y;
		// A side contact raises the drone's upward speed.
		Collide(bypass, wall, robot.transform.position, Vector2.right);
		Assert.True(robot.rigidbody2D.velocity.y > vy);
		// A ceiling contact turns the bypass downward; contacts within the cooldown are ignored.
		EngineLoop.Run(0.5f);
		Collide(bypass, wall, robot.transform.position, new Vector2(0.5f, -0.5f));
		Assert.False(bypass.movingDirection);
		vy = robot.rigidbody2D.velocity.y;
		Collide(bypass, wall, robot.transform.position, Vector2.right);
		Assert.Equal(vy, robot.rigidbody2D.velocity.y);
		// A contact from straight above turns it upward again.
		EngineLoop.Run(0.5f);
		Collide(bypass, wall, robot.transform.position, -Vector2.up);
		Assert.True(bypass.movingDirection);
	}

	[Fact]
	public void StrikeSwingsTheWrenchPushesBoxesAndHidesItAfterAWhile()
	{
		Start();
		player.hideWeaponTime = 0.3f;
		// The swing fires StrikeIdle, shows the swinging wrench and hides the one on the body.
		Press(KeyCode.LeftControl);
		Walk(1);
		Assert.Contains("StrikeIdle", anim.triggers);
		Assert.True(wrench.renderer.enabled);
		Assert.False(player.transform.Find("Model/Body/Wrench").renderer.enabled);

		// A rigidbody on layer 11 hit by the wrench gets an x speed of 2000 times 0.02, which is
		// 40.
		Rigidbody2D box = Make<Rigidbody2D>("Box", null, typeof(BoxCollider2D));
		box.gameObject.layer = 11;
		Trigger(wrench, box.GetComponent<BoxCollider2D>());
		Assert.Equal(2000 * 0.02f, box.velocity.x, 3);
		Assert.True(wrench.audio.isPlaying);

		// A second strike waits for the 0.5 s re-arm.
		anim.triggers.Clear();
		Press(KeyCode.LeftControl);
		Walk(1);
		Assert.Empty(anim.triggers);
		// After the real-time wait and 25 frames the wrench is hidden by hideWeaponTime, and the
		// strike is re-armed.
		Thread.Sleep(300);
		Walk(25);
		Assert.False(wrench.renderer.enabled);
		Press(KeyCode.LeftControl);
		Walk(1);
		Assert.Contains("StrikeIdle", anim.triggers);
	}

	[Fact]
	public void StrikeKillsAStandingEnemyButNotFromACrouch()
	{
		Start();
		EnemyAI enemy = Enemy(1.5f, 1.5f);
		Walk(1);
		// While crouching, the wrench hit leaves the enemy alone. Standing, the enemy is destroyed
		// within a frame.
		player.crouching = true;
		Trigger(wrench, enemy.GetComponent<BoxCollider2D>());
		Assert.True(enemy);
		player.crouching = false;
		Trigger(wrench, enemy.GetComponent<BoxCollider2D>());
		EngineLoop.Step();
		Assert.False(enemy);
	}

	[Fact]
	public void SilentKillArmsBehindAPatrollingEnemyAndKillsInSlowMotion()
	{
		Start();
		Prefabs();
		EnemyAI enemy = Enemy(2, 10);
		enemy.helm = false;
		Walk(2);
		Assert.True(enemy.patrolling);
		SilentKill sk = enemy.GetComponentInChildren<SilentKill>();
		// A standing player entering the trigger does not arm it. After Shift it arms, and the
		// strike button pulses.
		Trigger(sk, Feet);
		Assert.False(player.silentKill);
		Press(KeyCode.LeftShift);
		Walk(1);
		Trigger(sk, Feet);
		Assert.True(player.silentKill);
		Assert.True(gui.strikeButtonIsPulsing);

		// The strike plays SilentKill and blocks input. The wrench hit disarms the kill and sets
		// the time scale to 0.39.
		Press(KeyCode.LeftControl);
		Walk(1);
		Assert.Contains("SilentKill", anim.triggers);
		Assert.True(player.blockInput);
		Trigger(wrench, enemy.GetComponent<BoxCollider2D>());
		Assert.False(player.silentKill);
		Assert.Equal(0.39f, Time.timeScale, 3);
		EngineLoop.Step();
		Assert.False(enemy);
		// 1.2 s at scale 0.39 is about 3.08 s of frames. With 0.05 s more, the scale is back to 1.
		EngineLoop.Run(1.2f / 0.39f + 0.05f);
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void SilentKillDisarmsWhenThePlayerStandsOrComesTooClose()
	{
		Start();
		EnemyAI enemy = Enemy(2, 10);
		Walk(2);
		SilentKill sk = enemy.GetComponentInChildren<SilentKill>();
		Press(KeyCode.LeftShift);
		Walk(1);
		Trigger(sk, Feet);
		Assert.True(player.silentKill);
		// Moving the enemy to x 0.1, right next to the player, and sending a Stay callback disarms
		// the kill. The enemy stops patrolling and faces -1, and the pulse stops.
		enemy.transform.position = new Vector3(0.1f, 0, 0);
		Trigger(sk, Feet, "OnTriggerStay2D");
		Assert.False(player.silentKill);
		Assert.False(enemy.patrolling);
		Assert.Equal(-1, enemy.transform.localScale.x);
		Assert.False(gui.strikeButtonIsPulsing);
	}

	[Fact]
	public void DeathMakesTheRagdollSlowsTimeFadesAndReloads()
	{
		Start("Scene3");
		// Walking left sets the scale to -1, which Die sets back to 1.
		Input.SetKey(KeyCode.LeftArrow, true);
		Walk(2);
		Input.SetKey(KeyCode.LeftArrow, false);
		// Die(100, 200) halves time, stores Reload 1, turns off the in-game menu and the animator,
		// and frees the ragdoll on layers 18 and 20. It also aims the camera at the ragdoll body
		// and gives the body an x speed of 100 times 0.02, which is 2.
		player.Die(100, 200);
		Assert.Equal(0.5f, Time.timeScale);
		Assert.Equal(1, PlayerPrefs.GetInt("Reload"));
		Assert.False(InGameMenuButton.enabledMenu);
		Assert.False(anim.enabled);
		Assert.False(ragDoll.head.rigidbody2D.isKinematic);
		Assert.Equal(18, ragDoll.head.layer);
		Assert.Equal(20, ragDoll.body.layer);
		Assert.Equal(-60, ragDoll.head.GetComponent<HingeJoint2D>().limits.min);
		Assert.Equal(1, player.transform.localScale.x);
		Assert.Equal(ragDoll.body.transform, follow.target);
		Assert.Equal(100 * 0.02f, ragDoll.body.rigidbody2D.velocity.x, 3);

		// dieOffset 2 runs on half-speed time: the fade at 1.6 s and the reload at 2 s take twice as many frames.
		EngineLoop.Run(3.9f);
		Assert.True(gui.fader.color.a > 0.1f);
		Assert.Equal("Scene3", Application.loadedLevelName);
		Assert.True(player);
		// By 4.1 s the player object is gone and time runs at scale 1 again.
		EngineLoop.Run(0.2f);
		Assert.False(player);
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void BoxesAndElevatorsFromAboveCrushButPushedBoxesDoNot()
	{
		Start();
		BoxCollider2D box = Make<BoxCollider2D>("Box");
		box.tag = "Boxes";
		Input.SetKey(KeyCode.RightArrow, true);
		Walk(2);
		// A box touching from the side with a leftward normal is pushed rather than crushing the
		// player, and boxDrag shows the next frame.
		Collide(player, box, new Vector2(0.5f, -0.5f), -Vector2.right, "OnCollisionStay2D");
		Assert.False(player.dead);
		Walk(1);
		Assert.True(player.boxDrag.activeSelf);
		Input.SetKey(KeyCode.RightArrow, false);

		BoxCollider2D lift = Make<BoxCollider2D>("Lift");
		lift.tag = "Elevator";
		// An Elevator contact from above, with a downward normal, kills the player.
		Collide(player, lift, new Vector2(player.transform.position.x, 1), -Vector2.up);
		Assert.True(player.dead);
	}

	[Fact]
	public void StandingOnAnElevatorRidesIt()
	{
		Start();
		BoxCollider2D lift = Make<BoxCollider2D>("Lift");
		lift.tag = "Elevator";
		// Grounding on the lift parents the player to it and turns off the camera's horizontal
		// fixation.
		Ground(lift);
		Assert.Equal(lift.transform, player.transform.parent);
		Assert.False(follow.horizontalFixation);
		// Grounding on plain ground at y 3 clears the parent and sets the camera's floor offset to
		// 3.
		player.transform.position = new Vector3(0, 3, 0);
		Ground();
		Assert.Null(player.transform.parent);
		Assert.Equal(3, follow.floorOffset);
	}

	[Fact]
	public void CameraFollowsWithinLimitsZoomsShakesAndReturns()
	{
		Start();
		// With damping 1000 the camera settles within a single step.
		follow.damping = 1000;
		follow.maxX = 10;
		follow.width = 3;
		EngineLoop.Step();
		Assert.Equal(3, cam.transform.position.x, 3);
		Assert.Equal(3, cam.transform.position.y, 3);
		// With the player at x 20, maxX 10 stops the camera at 10, and its y stays at 3 although
		// the player is at 5.
		player.transform.position = new Vector3(20, 5, 0);
		EngineLoop.Step();
		Assert.Equal(10, cam.transform.position.x, 3);
		Assert.Equal(3, cam.transform.position.y, 3);

		// With falling mode on and damping 1, the camera's y moves to 8 in one step.
		follow.fallingMode = true;
		follow.damping = 1;
		EngineLoop.Step();
		Assert.Equal(8, cam.transform.position.y, 3);
		follow.fallingMode = false;

		// The size reaches 8 within half a second at zoom speed 10.
		follow.wantedSize = 8;
		follow.zoomSpeed = 10;
		EngineLoop.Run(0.5f);
		Assert.Equal(8, cam.orthographicSize, 1);

		Transform box = Make("Box").transform;
		// The camera aims at the box with width 0. A second later it is back on the player with
		// width 3 and fixation on.
		follow.ChangeTargetAndReturn(box, 1);
		// A second change before the return still returns to the player.
		follow.ChangeTargetAndReturn(box, 1);
		Assert.Equal(box, follow.target);
		Assert.Equal(0, follow.width);
		EngineLoop.Run(1);
		Assert.Equal(player.transform, follow.target);
		Assert.Equal(3, follow.width);
		Assert.True(follow.horizontalFixation);

		// Damping 0 leaves the shake as the only motion, which moves the camera less than 0.43.
		follow.damping = 0;
		Vector3 still = cam.transform.position;
		follow.SingleShake();
		EngineLoop.Step();
		Assert.NotEqual(still, cam.transform.position);
		Assert.True(Vector3.Distance(still, cam.transform.position) < 0.43f);
	}

	[Fact]
	public void CameraTriggerChangesTheSettingsAndGoes()
	{
		Start();
		CameraTrigger trigger = Make<CameraTrigger>("CameraTrigger");
		// As the asserts read: newMaxX sets maxX, minX becomes -1000, fallingMode 1 turns falling
		// on, newHorizontalFixation 2 turns fixation off, and newWidth lands in lastWidth.
		trigger.newMaxX = 50;
		trigger.newSize = 7;
		trigger.fallingMode = 1;
		trigger.newHorizontalFixation = 2;
		trigger.newWidth = 1;
		Walk(1);
		Trigger(trigger, player);
		Assert.Equal(50, follow.maxX);
		Assert.Equal(-1000, follow.minX);
		Assert.Equal(7, follow.wantedSize);
		Assert.True(follow.fallingMode);
		Assert.False(follow.horizontalFixation);
		Assert.Equal(1, follow.lastWidth);
		// The trigger is destroyed within a frame of firing.
		EngineLoop.Step();
		Assert.False(trigger);
	}

	[Fact]
	public void ParallaxMovesTheLayersAgainstTheCamera()
	{
		Start();
		Transform far = Make("Far").transform;
		// The layer starts at z 50 and sits at z 0 after one frame.
		far.position = new Vector3(0, 0, 50);
		Parallax parallax = Make<Parallax>("Parallax");
		parallax.backgrounds = new[] { far };
		parallax.smoothing = 100;
		Walk(1);
		Assert.Equal(0, far.position.z);
		Vector3 before = far.position;
		// With the follow disabled the camera keeps this 2-unit move left, and the layer moves 1
		// unit left in one step at smoothing 100.
		cam.transform.position += new Vector3(-2, 0, 0);
		follow.enabled = false;
		EngineLoop.Step();
		Assert.Equal(before.x - 1, far.position.x, 3);
	}
}
