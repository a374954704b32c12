// Each level's scripted sequences.
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test builds one level through Start, then adds that level's scripted objects by hand and
/// wires their fields.
/// </summary>
public class LevelTests : LevelHost
{
	/// <summary>
	/// Added to the robot and left disabled. The dialogue scripts show their text through it, and
	/// TapBubble aims at its world position.
	/// </summary>
	SpeechBubble bubble;

	void Start(string scene)
	{
		// Prefabs are registered before the first step, so scripts that load them by name find
		// them. The player then stands on the floor on every physics step from here on.
		BuildLevel(scene);
		Prefabs();
		bubble = robot.AddComponent<SpeechBubble>();
		bubble.enabled = false;
		EngineLoop.Physics = () => Ground();
		// One frame runs before the test adds its own objects.
		EngineLoop.Step();
	}

	static GameObject Off(string name)
	{
		GameObject go = Make(name);
		go.SetActive(false);
		return go;
	}

	/// <summary>A level button: the script beside the PressButton that gives its cooldown.</summary>
	static T Button<T>(float coolDown) where T : MonoBehaviour
	{
		// The object is named after T and carries an AudioSource, the PressButton and T. On and
		// Off are the pressed and released looks, and coolDown is in seconds.
		PressButton press = Make<PressButton>(typeof(T).Name, null, typeof(AudioSource), typeof(T));
		press.buttonActive = Make("On", press.transform);
		press.buttonNotActive = Make("Off", press.transform);
		press.coolDown = coolDown;
		return press.GetComponent<T>();
	}

	/// <summary>
	/// Converts the bubble's world position through the camera into a screen tap.
	/// </summary>
	void TapBubble() { Tap(cam.WorldToScreenPoint(bubble.bubbleWorldPos)); }

	/// <summary>
	/// The only GUI label drawn this frame, or null when there is none. SingleOrDefault throws if
	/// two labels are up at once.
	/// </summary>
	string Said { get { return GUI.labels.Select(l => l.Value).SingleOrDefault(); } }

	/// <summary>
	/// After 3.34 seconds the intro has blocked input, hidden the joystick and turned the robot to
	/// scale -1. Each tap on the bubble plus 0.12 seconds brings the next line. The last tap gives
	/// control back, turns the robot to scale 1 and destroys the intro.
	/// </summary>
	[Fact]
	public void Level1StartDialogueIntroducesTheRobot()
	{
		Start("Scene1");
		Level1StartDialogue intro = Make<Level1StartDialogue>("StartDialogue");
		intro.pm = player;
		intro.robot = robot;
		intro.gm = gui;
		EngineLoop.Run(3.34f);
		Assert.True(player.blockInput);
		Assert.False(gui.joystick.guiTexture.enabled);
		Assert.Equal(-1, robot.transform.localScale.x);
		Assert.StartsWith("Good morning sir.", Said);
		TapBubble();
		EngineLoop.Run(0.12f);
		Assert.StartsWith("INCOMING MESSAGE", Said);
		Assert.True(player.transform.Find("Sounds/Beep").audio.isPlaying);
		TapBubble();
		EngineLoop.Run(0.12f);
		Assert.False(player.blockInput);
		Assert.True(gui.joystick.guiTexture.enabled);
		Assert.True(menuButton.activeSelf);
		Assert.Equal(1, robot.transform.localScale.x);
		Assert.False(intro);
	}

	/// <summary>
	/// hideAll clears the controls, then each lesson must show its own. The strike trigger shows
	/// its button fully opaque on its first frame with no touch and destroys itself. The jump
	/// lesson flips the bubble offset from 2 to -2 and turns the menu off, which stays off until
	/// the crouch lesson ends.
	/// </summary>
	[Fact]
	public void Level1LessonsShowTheirControls()
	{
		Start("Scene1");
		gui.hideAll();
		Level1StrikeTrigger strike = Make<Level1StrikeTrigger>("Strike");
		strike.gm = gui;
		EngineLoop.Step();
		Assert.True(gui.strikeButton.gameObject.activeSelf);
		Assert.Equal(1, gui.strikeButton.guiTexture.color.a);
		Assert.False(strike);

		Level1JumpTrigger jump = Make<Level1JumpTrigger>("Jump");
		jump.pm = player;
		jump.robot = robot;
		jump.gm = gui;
		bubble.offsetX = 2;
		Trigger(jump, player);
		EngineLoop.Step();
		Assert.Equal("You can JUMP over this box.", Said);
		Assert.Equal(-2, bubble.offsetX);
		Assert.False(InGameMenuButton.enabledMenu);
		TapBubble();
		Assert.True(gui.jumpButton.gameObject.activeSelf);
		Assert.False(player.blockInput);

		// The robot lesson's first line needs about 1.22 seconds. The robot button appears only
		// after the second tap, not with the line that names it.
		Level1RobotTrigger robotLesson = Make<Level1RobotTrigger>("Robot", null, typeof(BoxCollider2D));
		robotLesson.pm = player;
		robotLesson.robot = robot;
		robotLesson.gm = gui;
		Trigger(robotLesson, player);
		EngineLoop.Run(1.22f);
		Assert.StartsWith("You can not pass here.", Said);
		TapBubble();
		EngineLoop.Run(0.12f);
		Assert.StartsWith("PRESS the robot control button", Said);
		Assert.False(gui.robotButton.gameObject.activeSelf);
		TapBubble();
		Assert.True(gui.robotButton.gameObject.activeSelf);

		Level1CrouchTrigger crouch = Make<Level1CrouchTrigger>("Crouch");
		crouch.pm = player;
		crouch.robot = robot;
		crouch.gm = gui;
		Trigger(crouch, player);
		EngineLoop.Step();
		Assert.StartsWith("You'll have to CROUCH", Said);
		// A tap far from the bubble leaves it up.
		Tap(cam.WorldToScreenPoint(bubble.bubbleWorldPos + new Vector3(8, 0, 0)));
		Assert.True(player.blockInput);
		TapBubble();
		Assert.True(gui.crouchButton.gameObject.activeSelf);
		Assert.False(player.blockInput);
		Assert.True(InGameMenuButton.enabledMenu);
	}

	/// <summary>
	/// With boySpeed 5, half a second moves the boy to x 2.5, checked to one decimal. With
	/// destroyTime 1, the boy and the trigger are gone after 1.02 seconds. The steam stops emitting
	/// at once.
	/// </summary>
	[Fact]
	public void Level1BoyRunsOffAndTheEnemiesAndTheLiftWakeUp()
	{
		Start("Scene1");
		Level1BoyTrigger trigger = Make<Level1BoyTrigger>("BoyTrigger", null, typeof(BoxCollider2D));
		trigger.boy = Make<Animator>("Boy", null, typeof(Level1Boy)).gameObject;
		Make<AudioSource>("Step", Make("Steps", Make("Sounds", trigger.boy.transform).transform).transform);
		trigger.pe = Make<ParticleSystem>("Steam").gameObject;
		trigger.boySpeed = 5;
		trigger.destroyTime = 1;
		EngineLoop.Step();
		Trigger(trigger, player);
		Assert.Contains("Run", trigger.boy.GetComponent<Animator>().triggers);
		Assert.Equal(0, trigger.pe.particleSystem.emissionRate);
		trigger.boy.SendMessage("StepSound");
		Assert.True(trigger.boy.GetComponentInChildren<AudioSource>().isPlaying);
		EngineLoop.Run(0.5f);
		Assert.Equal(2.5f, trigger.boy.transform.position.x, 1);
		EngineLoop.Run(0.52f);
		Assert.False(trigger.boy);
		Assert.False(trigger);

		Level1WalkingEnemiesTrigger walkers = Make<Level1WalkingEnemiesTrigger>("Walkers");
		walkers.walkingEnemies = Off("Enemies");
		Trigger(walkers, player);
		Assert.True(walkers.walkingEnemies.activeSelf);

		// canRun is cleared first, so the lift trigger is seen setting it back to true. The ships
		// object and the trigger are destroyed, and the elevator trigger is switched off.
		player.canRun = false;
		Level1Elevator1Trigger lift = Make<Level1Elevator1Trigger>("Lift");
		lift.elevatorTrigger = Make("ElevatorTrigger");
		lift.ships = Make("Ships");
		Trigger(lift, player);
		EngineLoop.Step();
		Assert.True(player.canRun);
		Assert.False(lift.elevatorTrigger.activeSelf);
		Assert.False(lift.ships);
		Assert.False(lift);
	}

	/// <summary>The acid stream: its parent with the sound, the stream with its collider and its particles.</summary>
	static GameObject Acid()
	{
		// The chain is: a Pipe root with the sound, the Acid child with its collider, and a
		// ParticleSystem child with its own AudioSource. It starts inactive until the pipe trigger
		// turns it on.
		GameObject acid = Make<BoxCollider2D>("Acid", Make<AudioSource>("Pipe").transform).gameObject;
		Make<ParticleSystem>("ParticleSystem", acid.transform, typeof(AudioSource));
		acid.SetActive(false);
		return acid;
	}

	[Fact]
	public void Level1PipeAcidAndItsButton()
	{
		Start("Scene1");
		GameObject acid = Acid();
		Level1PipeTrigger pipe = Make<Level1PipeTrigger>("PipeTrigger");
		pipe.acid = acid;
		Trigger(pipe, player);
		Assert.True(acid.activeSelf);
		Assert.True(acid.transform.parent.audio.isPlaying);

		// With a 2-second cooldown, the first press stops emission at once and the collider goes
		// off by 0.62 seconds. The second press, still inside the cooldown, changes nothing. A
		// press at about 2 seconds turns the stream back on.
		Level1PipeButton button = Button<Level1PipeButton>(2);
		button.acid = acid;
		EngineLoop.Step();
		ParticleSystem stream = acid.GetComponentInChildren<ParticleSystem>();
		Trigger(button, player);
		Assert.False(stream.enableEmission);
		Assert.True(acid.GetComponent<BoxCollider2D>().enabled);
		EngineLoop.Run(0.62f);
		Assert.False(acid.GetComponent<BoxCollider2D>().enabled);
		Trigger(button, player);
		Assert.False(stream.enableEmission);
		EngineLoop.Run(1.4f);
		Trigger(button, player);
		Assert.True(stream.enableEmission);

		// The enemy's CircleCollider2D entering hides the first-enemy trigger and moves the camera
		// to the enemy's body. The player entering dies, and the trigger's sound plays.
		Level1AcidTrigger burn = Make<Level1AcidTrigger>("AcidTrigger", null, typeof(AudioSource));
		burn.firstEnemyTrigger = Make("FirstEnemyTrigger");
		EnemyAI enemy = Enemy(5, 5);
		Transform body = enemy.transform.Find("Model/Body");
		EngineLoop.Step();
		Trigger(burn, enemy.GetComponent<CircleCollider2D>());
		Assert.False(burn.firstEnemyTrigger.activeSelf);
		Assert.Equal(body, follow.target);
		Trigger(burn, player);
		Assert.True(player.dead);
		Assert.True(burn.audio.isPlaying);
	}

	/// <summary>
	/// The trigger plus 0.3 seconds readies the panel, and a tap on its world position starts the
	/// drop. The panel's collider goes off, input is blocked, and after 1.3 seconds the player is
	/// deactivated. FindObjectsOfType skips inactive objects, so the single PlayerMove found is the
	/// fake copy.
	/// </summary>
	[Fact]
	public void Level1ControlPanelDropsThePipeOnAStandInAndRestarts()
	{
		Start("Scene1");
		Level1ControlPanel panel = Make<Level1ControlPanel>("ControlPanel", null, typeof(BoxCollider2D), typeof(AudioSource));
		panel.transform.position = new Vector3(3, 0, 0);
		Make("Display", panel.transform).transform.localScale = new Vector3(0, 0, 1);
		Make<AudioSource>("signsgr_12", panel.transform);
		panel.pipe = Make<Rigidbody2D>("Pipe", null, typeof(SpriteRenderer), typeof(AudioSource), typeof(BoxCollider2D)).gameObject;
		panel.pipe.tag = "Boxes";
		panel.toActivate = Off("ToActivate");
		panel.ElevatorFloor = Off("ElevatorFloor");
		panel.doorToDisactive = Make("Door");
		panel.elevator = Make<Elevator>("Elevator");
		panel.pb = Button<Level1PipeButton>(1);
		panel.pb.acid = Acid();
		panel.pb.acid.SetActive(true);
		panel.AcidTrigger = panel.pb.acid;
		panel.afterFallDialogue = Off("AfterFall");
		panel.gm = gui;
		EngineLoop.Step();
		Trigger(panel, player);
		EngineLoop.Run(0.3f);
		Tap(cam.WorldToScreenPoint(panel.transform.position));
		EngineLoop.Step();
		Assert.True(player.blockInput);
		Assert.False(panel.GetComponent<BoxCollider2D>().enabled);
		Assert.True(panel.audio.isPlaying);
		EngineLoop.Run(1.3f);
		Assert.True(panel.transform.Find("signsgr_12").audio.isPlaying);
		Assert.False(player.gameObject.activeSelf);
		PlayerMove standIn = Object.FindObjectsOfType<PlayerMove>().Single();
		Assert.True(standIn.fake);
		Assert.False(player.fake);
		Assert.False(panel.pb.acid.GetComponentInChildren<ParticleSystem>().enableEmission);
		EngineLoop.Run(1.7f);
		// By three seconds the pipe falls with gravity 2 on layer 22 and draws on the ForeGround
		// sorting layer.
		Assert.Equal(2, panel.pipe.rigidbody2D.gravityScale);
		Assert.Equal(22, panel.pipe.layer);
		Assert.Equal("ForeGround", panel.pipe.renderer.sortingLayerName);
		// The pipe lands on the stand-in, whose death reloads nothing.
		Collide(standIn, panel.pipe.GetComponent<BoxCollider2D>(), standIn.transform.position + Vector3.up, -Vector2.up);
		Assert.True(standIn.dead);
		Assert.Equal(1, Time.timeScale);
		// The fader shows by 3 seconds after the hit. By 7 seconds the fake copy is gone and the
		// real player is back at (5.75, 1, 0) with the camera on it. The elevator's second floor
		// is set to -27.59, and the door is destroyed.
		EngineLoop.Run(3);
		Assert.True(gui.fader.color.a > 0);
		EngineLoop.Run(4);
		Assert.False(standIn);
		Assert.True(player.gameObject.activeSelf);
		Assert.Equal(new Vector3(5.75f, 1, 0), player.transform.position);
		Assert.Equal(player.transform, follow.target);
		Assert.Equal(-27.59f, panel.elevator.floor2Y);
		Assert.True(panel.ElevatorFloor.activeSelf && panel.toActivate.activeSelf);
		Assert.False(panel.doorToDisactive);
		EngineLoop.Run(2);
		Assert.True(panel.afterFallDialogue.activeSelf);
		Assert.False(panel.enabled);
	}

	[Fact]
	public void Level1ActivatePanelLightsTheFiveLights()
	{
		Start("Scene1");
		// The Hidence and the panel script share one object, so the test can set opened on the
		// Hidence after the trigger.
		Level1ActivatePanel control = Make<Hidence>("ControlHidence", null, typeof(Level1ActivatePanel)).GetComponent<Level1ActivatePanel>();
		control.pm = player;
		control.panel = Make<AudioSource>("Panel", null, typeof(BoxCollider2D)).gameObject;
		control.panel.GetComponent<BoxCollider2D>().enabled = false;
		// Five lights, each blinking, with a hidden sprite child, all under the panel. The first
		// is green, at intensity 8 and no longer blinking by 2.6 seconds, and the fifth by 6.6
		// seconds.
		for (int i = 1; i <= 5; i++)
		{
			GameObject light = Make<Light>("PointLight" + i, control.panel.transform, typeof(LightBlinking)).gameObject;
			Make<SpriteRenderer>("Sprite", light.transform).enabled = false;
		}
		control.hidenceOutDialogue = Off("Dialogue");
		Make("Door", control.transform);
		Make("Display", control.transform.Find("Door"));
		EngineLoop.Step();
		Trigger(control, player);
		control.GetComponent<Hidence>().opened = true;
		EngineLoop.Run(1.1f);
		Assert.Equal(control.panel.transform, follow.target);
		Assert.Equal(5, follow.wantedSize);
		EngineLoop.Run(1.5f);
		Light first = control.panel.transform.Find("PointLight1").GetComponent<Light>();
		Assert.Equal(Color.green, first.color);
		Assert.Equal(8, first.intensity);
		Assert.False(first.GetComponent<LightBlinking>().enabled);
		Assert.True(player.blockInput);
		EngineLoop.Run(4);
		Assert.Equal(Color.green, control.panel.transform.Find("PointLight5").GetComponent<Light>().color);
		// Once all five lights are lit, the panel collider is enabled and the camera returns to
		// the player. The dialogue shows about 2.2 seconds later.
		Assert.True(control.panel.GetComponent<BoxCollider2D>().enabled);
		Assert.Equal(player.transform, follow.target);
		EngineLoop.Run(2.2f);
		Assert.True(control.hidenceOutDialogue.activeSelf);
	}

	/// <summary>
	/// Scene1 keeps levelsPassed at the stored 3 and sets lastLevel to 2. Scene4 raises
	/// levelsPassed from 3 to 4 and sets lastLevel to 5. Both reset checkPoint to 0, and
	/// LevelLoader is loaded 1.5 seconds later.
	/// </summary>
	[Fact]
	public void Level1EndSavesProgressAndLoadsTheNextLevel()
	{
		Start("Scene1");
		PlayerPrefs.SetInt("levelsPassed", 3);
		PlayerPrefs.SetInt("checkPoint", 4);
		Level1EndTrigger end = Make<Level1EndTrigger>("End");
		end.pm = player;
		end.gm = gui;
		Trigger(end, player);
		Assert.Equal(0, PlayerPrefs.GetInt("checkPoint"));
		Assert.Equal(3, PlayerPrefs.GetInt("levelsPassed"));
		Assert.Equal(2, PlayerPrefs.GetInt("lastLevel"));
		Assert.True(player.blockInput);
		EngineLoop.Run(1.5f);
		Assert.Equal("LevelLoader", Application.loadedLevelName);

		// A second level is built in the same test. The first level's objects remain, and the
		// fields now point at Scene4's.
		Start("Scene4");
		end = Make<Level1EndTrigger>("End");
		end.pm = player;
		end.gm = gui;
		Trigger(end, player);
		Assert.Equal(4, PlayerPrefs.GetInt("levelsPassed"));
		Assert.Equal(5, PlayerPrefs.GetInt("lastLevel"));
	}

	/// <summary>
	/// With the trigger at time 0: the camera shows the hatch view, the hatch opens with the hiss
	/// at 1.22 seconds, the camera moves to the enemy body at 2.04 and the decompression is active
	/// at 2.84. By 6.74 it is off, the hatch closes and the dialogue trigger is active.
	/// </summary>
	[Fact]
	public void Level2DecompressionOpensTheHatchAndBlowsTheVent()
	{
		Start("Scene2");
		Level2DecompressionButton button = Button<Level2DecompressionButton>(0);
		button.luke = Make<Animator>("Luke", null, typeof(AudioSource)).gameObject;
		button.lukeForCamera = Make("LukeView");
		button.decompression = Off("Decompression");
		button.dialogueTrigger = Off("Dialogue");
		button.EnemyBody = Make("EnemyBody").transform;
		button.decompressionSound = Make<AudioSource>("Hiss");
		Trigger(button, player);
		Assert.Equal(button.lukeForCamera.transform, follow.target);
		EngineLoop.Run(1.22f);
		Assert.Contains("open", button.luke.GetComponent<Animator>().triggers);
		Assert.True(button.decompressionSound.isPlaying);
		EngineLoop.Run(0.82f);
		Assert.Equal(button.EnemyBody, follow.target);
		EngineLoop.Run(0.8f);
		Assert.True(button.decompression.activeSelf);
		EngineLoop.Run(3.9f);
		Assert.False(button.decompression.activeSelf);
		Assert.Contains("close", button.luke.GetComponent<Animator>().triggers);
		Assert.True(button.dialogueTrigger.activeSelf);
		// With no cooldown the button stays pressed.
		Trigger(button, player);
		Assert.False(button.IsInvoking("Open"));

		Level2Decompression vent = Make<Level2Decompression>("Vent");
		Rigidbody2D box = Make<Rigidbody2D>("Box", null, typeof(BoxCollider2D));
		box.gameObject.layer = 11;
		Trigger(vent, box, "OnTriggerStay2D");
		// One stay message gives a box on layer 11 an upward velocity of 10 times 15 times the
		// frame's deltaTime.
		Assert.Equal(10 * 15 * Time.deltaTime, box.velocity.y, 3);
		Trigger(vent, robot.GetComponent<CircleCollider2D>());
		Trigger(vent, player);
		Assert.True(player.dead);
	}

	/// <summary>
	/// The first press flickers the door above y 4 within 1.3 seconds, returns the camera by 3.02
	/// and leaves the door shut by 3.52. After the 3-second cooldown, a press lifts the door to 5
	/// within 0.9 seconds, and it is back at 0 a second later.
	/// </summary>
	[Fact]
	public void Level2DownButtonFlickersTheDoorFirstThenOpensItBriefly()
	{
		Start("Scene2");
		Level2DownButton button = Button<Level2DownButton>(3);
		button.door = BrokenDoorRig();
		Transform root = button.door.transform.parent;
		EngineLoop.Step();
		Trigger(button, player);
		Assert.Equal(root.transform, follow.target);
		EngineLoop.Run(1.3f);
		Assert.True(button.door.transform.position.y > 4);
		EngineLoop.Run(1.72f);
		Assert.Equal(player.transform, follow.target);
		EngineLoop.Run(0.5f);
		Assert.Equal(0, button.door.transform.position.y, 2);
		Trigger(button, player);
		EngineLoop.Run(0.9f);
		Assert.Equal(5, button.door.transform.position.y, 2);
		EngineLoop.Run(1);
		Assert.Equal(0, button.door.transform.position.y, 2);
	}

	/// <summary>
	/// The player is unparented from the lift and the floor trigger is turned off. In 2.32 seconds
	/// the lift shakes down from y 10 to 9, tilted to 356.7 degrees, that is -3.3. At speed 20 it
	/// covers the 14 units to -5 in 0.7 seconds, well inside the next 1.5. The crash sound plays
	/// and the trigger is destroyed.
	/// </summary>
	[Fact]
	public void Level2ElevatorShakesAndCrashes()
	{
		Start("Scene2");
		Level2ElevatorCrush crush = Make<Level2ElevatorCrush>("Crush", null, typeof(BoxCollider2D), typeof(AudioSource));
		crush.elevator = Make("Lift");
		crush.elevator.transform.position = new Vector3(0, 10, 0);
		Make("FloorTriger", crush.elevator.transform);
		Make<AudioSource>("Brake", crush.elevator.transform);
		Make<AudioSource>("Crash", crush.elevator.transform);
		crush.player = player.gameObject;
		player.transform.parent = crush.elevator.transform;
		crush.fallingElevatorEndPosition = new Vector3(0, -5, 0);
		crush.fallingElevatorSpeed = 20;
		Trigger(crush, player);
		Assert.Equal("Boxes", crush.elevator.tag);
		Assert.Null(player.transform.parent);
		Assert.False(crush.elevator.transform.Find("FloorTriger").gameObject.activeSelf);
		EngineLoop.Run(2.32f);
		Assert.Equal(9, crush.elevator.transform.position.y, 3);
		Assert.Equal(356.7f, crush.elevator.transform.localEulerAngles.z, 1);
		EngineLoop.Run(1.5f);
		Assert.Equal(-5, crush.elevator.transform.position.y, 3);
		Assert.True(crush.elevator.transform.Find("Crash").audio.isPlaying);
		Assert.False(crush);
	}

	/// <summary>
	/// The boxes button moves the lift from floor 1 to 2 and, after a 7-second wait, back to 1.
	/// </summary>
	[Fact]
	public void Level3ButtonsRunTheLiftsAndTheHatch()
	{
		Start("Scene3");
		Elevator lift = Make<Elevator>("Lift", null, typeof(AudioSource));
		lift.curFloor = 1;
		Make("ElevatorFloor", lift.transform);
		lift.floor2Y = 3;
		Level3BoxesLiftButton boxes = Button<Level3BoxesLiftButton>(1);
		boxes.elevator = lift;
		Trigger(boxes, player);
		EngineLoop.Run(0.5f);
		Assert.Equal(2, lift.curFloor);
		EngineLoop.Run(7);
		Trigger(boxes, player);
		EngineLoop.Run(0.5f);
		Assert.Equal(1, lift.curFloor);

		// The enemies button points the camera at the lift floor and blocks input. It releases the
		// first enemy within 0.22 seconds and the second about a second later. By about 3.22
		// seconds it hands control and the camera back.
		Level3EnemiesLiftButton enemies = Button<Level3EnemiesLiftButton>(7);
		enemies.elevator = lift;
		enemies.pm = player;
		EnemyAI first = Enemy(20, 20), second = Enemy(25, 25);
		first.standAtPoint = second.standAtPoint = true;
		enemies.enemy1 = first.gameObject;
		enemies.enemy2 = second.gameObject;
		EngineLoop.Run(7);
		Trigger(enemies, player);
		Assert.Equal(lift.transform.Find("ElevatorFloor"), follow.target);
		Assert.True(player.blockInput);
		EngineLoop.Run(0.22f);
		Assert.False(first.standAtPoint);
		Assert.True(second.standAtPoint);
		EngineLoop.Run(1);
		Assert.False(second.standAtPoint);
		EngineLoop.Run(2);
		Assert.False(player.blockInput);
		Assert.Equal(player.transform, follow.target);

		// The hatch opens within 0.32 seconds and closes by about 2 seconds.
		Level3LukeOpen hatch = Button<Level3LukeOpen>(2);
		hatch.luke = Make<Animator>("Luke", null, typeof(AudioSource)).gameObject;
		EngineLoop.Step();
		Trigger(hatch, player);
		EngineLoop.Run(0.32f);
		Assert.Contains("open", hatch.luke.GetComponent<Animator>().triggers);
		Assert.DoesNotContain("close", hatch.luke.GetComponent<Animator>().triggers);
		EngineLoop.Run(1.7f);
		Assert.Contains("close", hatch.luke.GetComponent<Animator>().triggers);
	}

	/// <summary>
	/// The remark blocks input, fires the named trigger on the robot's Animator and turns on the
	/// talk trigger. The blood trigger turns on all five stains within 0.72 seconds and moves
	/// stains 2 to 5 under gears 1 to 4.
	/// </summary>
	[Fact]
	public void Level3TriggersRemarkBleedKillAndExplode()
	{
		Start("Scene3");
		Level3ScrewYouTrigger remark = Make<Level3ScrewYouTrigger>("ScrewYou");
		remark.talkTrigger = Off("Talk");
		remark.robot = robot.AddComponent<Animator>();
		remark.triggerName = "ScrewYou";
		remark.pm = player;
		Trigger(remark, player);
		Assert.True(player.blockInput);
		Assert.Contains("ScrewYou", remark.robot.triggers);
		Assert.True(remark.talkTrigger.activeSelf);

		Level3BloodTrigger blood = Make<Level3BloodTrigger>("Blood");
		blood.blood1 = Off("b1"); blood.blood2 = Off("b2"); blood.blood3 = Off("b3"); blood.blood4 = Off("b4"); blood.blood5 = Off("b5");
		blood.Gear1 = Make("g1").transform; blood.Gear2 = Make("g2").transform; blood.Gear3 = Make("g3").transform; blood.Gear4 = Make("g4").transform;
		Trigger(blood, player);
		EngineLoop.Run(0.72f);
		Assert.True(blood.blood1.activeSelf && blood.blood5.activeSelf);
		Assert.Equal(blood.Gear1, blood.blood2.transform.parent);
		Assert.Equal(blood.Gear4, blood.blood5.transform.parent);

		Level3ExplosionTrigger boom = Make<Level3ExplosionTrigger>("Boom");
		boom.explosion = Off("Explosion");
		// The sink destroys the crate but not the player. The explosion trigger turns on its
		// explosion and destroys itself.
		Level3DestroyTrigger sink = Make<Level3DestroyTrigger>("Sink");
		GameObject crate = Make<BoxCollider2D>("Crate").gameObject;
		Trigger(boom, player);
		Trigger(sink, crate.GetComponent<BoxCollider2D>());
		Trigger(sink, player);
		EngineLoop.Step();
		Assert.True(boom.explosion.activeSelf);
		Assert.False(boom);
		Assert.False(crate);
		Assert.True(player);

		// The fall trigger ignores the enemy's BoxCollider2D, destroys the enemy through its
		// CircleCollider2D by the next frame, and kills the player.
		Level3DeathByFallTrigger fall = Make<Level3DeathByFallTrigger>("Fall");
		EnemyAI enemy = Enemy(5, 5);
		EngineLoop.Step();
		Trigger(fall, enemy.GetComponent<BoxCollider2D>());
		Assert.True(enemy);
		Trigger(fall, enemy.GetComponent<CircleCollider2D>());
		Trigger(fall, player);
		EngineLoop.Step();
		Assert.False(enemy);
		Assert.True(player.dead);
	}

	[Fact]
	public void Level4DoorButtonPlatformAndVent()
	{
		Start("Scene4");
		Level4OpenDoorButton doorButton = Button<Level4OpenDoorButton>(1);
		doorButton.door = BrokenDoorRig();
		Transform root = doorButton.door.transform.parent;
		EngineLoop.Step();
		Trigger(doorButton, player);
		Assert.Equal(root.transform, follow.target);
		Assert.True(player.blockInput);
		// A second press inside the cooldown is not taken: the door waits for the first press's flight.
		EngineLoop.Run(0.5f);
		Trigger(doorButton, player);
		EngineLoop.Run(0.5f);
		// By 1.0 seconds the door is still at 0. It is up at 5 by 4.1 seconds, input returns by
		// 8.6 and the door is shut by 9.6, with its collider's height now 1.
		Assert.Equal(0, doorButton.door.transform.position.y, 2);
		EngineLoop.Run(3.1f);
		Assert.Equal(5, doorButton.door.transform.position.y, 2);
		EngineLoop.Run(4.5f);
		Assert.False(player.blockInput);
		EngineLoop.Run(1);
		Assert.Equal(0, doorButton.door.transform.position.y, 2);
		Assert.Equal(1, doorButton.door.GetComponent<BoxCollider2D>().size.y, 2);
		Assert.Equal(player.transform, follow.target);
		Trigger(doorButton, player);
		EngineLoop.Run(0.6f);
		Assert.Equal(5, doorButton.door.transform.position.y, 2);
		// A press after the cooldown keeps the door open for the whole closeTime from then.
		EngineLoop.Run(1);
		Trigger(doorButton, player);
		EngineLoop.Run(6);
		Assert.Equal(5, doorButton.door.transform.position.y, 2);

		// Within 0.5 seconds the platform goes from local y 3 to the yPoint of 1. A second press
		// after the cooldown leaves it at 1.
		Level4PlatformDown down = Button<Level4PlatformDown>(1);
		down.platform = Make("Platform");
		down.platform.transform.localPosition = new Vector3(0, 3, 0);
		down.yPoint = 1;
		Trigger(down, player);
		EngineLoop.Run(0.5f);
		Assert.Equal(1, down.platform.transform.localPosition.y, 1);
		EngineLoop.Run(1.1f);
		Trigger(down, player);
		EngineLoop.Run(0.5f);
		Assert.Equal(1, down.platform.transform.localPosition.y, 1);

		Level4VentOnButton ventButton = Button<Level4VentOnButton>(0.5f);
		ventButton.ventEffect = Off("VentEffect");
		ventButton.ventRotation = Make<RotatingZ>("Fan");
		ventButton.ventRotation.enabled = false;
		ventButton.deadBody = Make("DeadBody");
		foreach (string part in new[] { "Body", "LeftLeg", "RightLeg", "LeftHand", "RightHand", "LeftHandBottom", "RightHandBottom", "LeftLegBottom", "RightLegBottom", "Head" })
			Make(part, ventButton.deadBody.transform);
		// Turning the vent on also moves the dead body's parts to other layers: Body to 20 and
		// Head to 18. A second press after the 0.5-second cooldown turns the effect and the fan
		// off.
		Trigger(ventButton, player);
		Assert.True(ventButton.ventEffect.activeSelf && ventButton.ventRotation.enabled);
		Assert.Equal(20, ventButton.deadBody.transform.Find("Body").gameObject.layer);
		Assert.Equal(18, ventButton.deadBody.transform.Find("Head").gameObject.layer);
		EngineLoop.Run(0.52f);
		Trigger(ventButton, player);
		Assert.False(ventButton.ventEffect.activeSelf || ventButton.ventRotation.enabled);

		Level4VentUp vent = Make<Level4VentUp>("Vent");
		Rigidbody2D limb = Make<Rigidbody2D>("Limb", null, typeof(BoxCollider2D));
		limb.gameObject.layer = 18;
		Rigidbody2D crate = Make<Rigidbody2D>("Crate", null, typeof(BoxCollider2D));
		// A rigidbody on layer 18 gets 3.7 times the upward speed that a body on the default layer
		// gets from the same vent.
		Trigger(vent, limb, "OnTriggerStay2D");
		Trigger(vent, crate);
		Assert.Equal(3.7f * crate.velocity.y, limb.velocity.y, 3);
		Trigger(vent, robot.GetComponent<CircleCollider2D>());
	}

	/// <summary>
	/// The trigger plus 0.3 seconds grows the server's Display from zero to 1.4. A tap on the
	/// server switches red on and green off, enables the door and its trigger child and turns the
	/// door light green.
	/// </summary>
	[Fact]
	public void Level5ServerDoorButtonAndStartLights()
	{
		Start("Scene5");
		Level5MainServer server = Make<Level5MainServer>("Server", null, typeof(BoxCollider2D), typeof(AudioSource));
		server.transform.position = new Vector3(3, 0, 0);
		Make("Display", server.transform).transform.localScale = new Vector3(0, 0, 1);
		server.red = Off("Red");
		server.green = Make("Green");
		server.door = DoorRig().gameObject;
		server.door.GetComponent<Door>().enabled = false;
		server.door.transform.GetChild(0).gameObject.SetActive(false);
		server.doorLight = Make<Light>("DoorLight");
		EngineLoop.Step();
		Trigger(server, player);
		EngineLoop.Run(0.3f);
		Assert.Equal(new Vector3(1.4f, 1.4f, 1), server.transform.Find("Display").localScale);
		Tap(cam.WorldToScreenPoint(server.transform.position));
		EngineLoop.Step();
		Assert.False(server.GetComponent<BoxCollider2D>().enabled);
		Assert.True(server.red.activeSelf && !server.green.activeSelf);
		Assert.True(server.door.GetComponent<Door>().enabled);
		Assert.True(server.door.transform.GetChild(0).gameObject.activeSelf);
		Assert.Equal(Color.green, server.doorLight.color);

		Level5DoorButton button = Button<Level5DoorButton>(0);
		button.door = Make<AudioSource>("Door").gameObject;
		button.light1 = Off("Light1");
		button.light2 = Off("Light2");
		// The button raises camera damping to 100000 while the camera is on the second light, and
		// puts back the stored 5 by about 2.9 seconds. By then the door object has been hidden.
		follow.damping = 5;
		EngineLoop.Step();
		Trigger(button, player);
		Assert.True(button.light1.activeSelf);
		EngineLoop.Run(0.52f);
		Assert.Equal(button.light2.transform, follow.target);
		Assert.Equal(100000, follow.damping);
		EngineLoop.Run(0.9f);
		Assert.True(button.light2.activeSelf);
		Assert.True(button.door.audio.isPlaying);
		EngineLoop.Run(1.5f);
		Assert.False(button.door.activeSelf);
		Assert.Equal(5, follow.damping);

		// The start trigger needs no touch: its light comes on by 0.72 seconds, then stops
		// blinking at intensity 8.
		Level5StartTrigger start = Make<Level5StartTrigger>("Start");
		start.robotLight = Make<Light>("RobotLight", null, typeof(LightBlinking)).gameObject;
		start.robotLight.SetActive(false);
		EngineLoop.Run(0.72f);
		Assert.True(start.robotLight.activeSelf);
		EngineLoop.Run(1);
		Assert.False(start.robotLight.GetComponent<LightBlinking>().enabled);
		Assert.Equal(8, start.robotLight.GetComponent<Light>().intensity);
	}

	/// <summary>
	/// One button of each colour per list, both pointing at the main hatch. The first green press
	/// starts the dialogue and shows the green view, and the hatch opens with its light by 2.52
	/// seconds.
	/// </summary>
	[Fact]
	public void Level7ColouredButtonsOpenTheirHatchesAndBothOpenTheMainOne()
	{
		Start("Scene7");
		Level7MainLuke main = Make<Level7MainLuke>("MainLuke", null, typeof(Animator), typeof(AudioSource));
		main.greenLukeAnimators = new[] { Make<Animator>("GreenLuke") };
		main.redLukeAnimators = new[] { Make<Animator>("RedLuke") };
		main.greenLights = new[] { Off("GreenLight") };
		main.redLights = new[] { Off("RedLight") };
		main.greenButtons = new[] { Make<Level7FloorButton>("Green") };
		main.redButtons = new[] { Make<Level7FloorButton>("Red") };
		main.greenButtons[0].mainLuke = main.redButtons[0].mainLuke = main;
		main.startDialogue = Off("Dialogue");
		main.pm = player;
		main.greenObjectToShow = Make("GreenView").transform;
		main.redObjectToShow = Make("RedView").transform;
		main.finalObjectToShow = Make("FinalView").transform;
		main.redLukeLeftCollider = Make<BoxCollider2D>("Left").gameObject;
		main.redLukeRightCollider = Make<BoxCollider2D>("Right").gameObject;
		EngineLoop.Step();

		Trigger(main.greenButtons[0], player);
		Assert.True(main.startDialogue.activeSelf);
		Assert.Equal(main.greenObjectToShow, follow.target);
		EngineLoop.Run(2.52f);
		Assert.Contains("open", main.greenLukeAnimators[0].triggers);
		Assert.True(main.greenLights[0].activeSelf);
		// Pressed again within the half second, the hatch stays open.
		Trigger(main.greenButtons[0], player, "OnTriggerExit2D");
		Trigger(main.greenButtons[0], player);
		EngineLoop.Run(0.52f);
		Assert.True(main.greenLights[0].activeSelf);
		Trigger(main.greenButtons[0], player, "OnTriggerExit2D");
		EngineLoop.Run(0.52f);
		Assert.Contains("close", main.greenLukeAnimators[0].triggers);
		Assert.False(main.greenLights[0].activeSelf);

		// The red press blocks input and opens the red hatch, enabling its left collider. With red
		// still held, a green press shows the final view and opens the main hatch. Leaving red for
		// 0.52 seconds closes the main hatch and disables the right collider.
		EngineLoop.Run(2);
		Trigger(main.redButtons[0], player);
		Assert.True(player.blockInput);
		EngineLoop.Run(3.52f);
		Assert.True(main.redLights[0].activeSelf);
		Assert.True(main.redLukeLeftCollider.GetComponent<BoxCollider2D>().enabled);
		Trigger(main.greenButtons[0], player);
		Assert.Equal(main.finalObjectToShow, follow.target);
		EngineLoop.Run(2.52f);
		Assert.Contains("open", main.GetComponent<Animator>().triggers);
		Trigger(main.redButtons[0], player, "OnTriggerExit2D");
		EngineLoop.Run(0.52f);
		Assert.Contains("close", main.GetComponent<Animator>().triggers);
		Assert.False(main.redLukeRightCollider.GetComponent<BoxCollider2D>().enabled);
	}

	[Fact]
	public void Level7PlatformButtonAndCameraFlight()
	{
		Start("Scene7");
		// The press starts the platform and turns the light on. A second press after the
		// 0.5-second cooldown stops it where it stands and turns the light off.
		Level7PlatformMovingButton button = Button<Level7PlatformMovingButton>(0.5f);
		button.platformsH = new[] { Make<MovingLeftRight>("H") };
		button.platformsH[0].startMoving = false;
		button.platformsH[0].x2 = 5;
		button.platformsH[0].speed = 0.001f;
		button.platformsV = new MovingTopBottom[0];
		button.lights = new[] { Off("Light") };
		EngineLoop.Step();
		Trigger(button, player);
		EngineLoop.Run(0.5f);
		Assert.True(button.lights[0].activeSelf);
		Assert.True(button.platformsH[0].transform.localPosition.x > 0);
		EngineLoop.Run(0.1f);
		Trigger(button, player);
		float x = button.platformsH[0].transform.localPosition.x;
		EngineLoop.Run(0.5f);
		Assert.False(button.lights[0].activeSelf);
		Assert.Equal(x, button.platformsH[0].transform.localPosition.x);

		// The camera stays on the shown object for cameraTime 2. Input is blocked for blockTime 1.
		// Afterwards the trigger destroys itself.
		Level7CameraFlightTrigger flight = Make<Level7CameraFlightTrigger>("Flight");
		flight.objectToShow = Make("Bridge").transform;
		flight.pm = player;
		flight.cameraTime = 2;
		flight.blockTime = 1;
		Trigger(flight, player);
		Assert.Equal(flight.objectToShow, follow.target);
		Assert.True(player.blockInput);
		EngineLoop.Run(1.02f);
		Assert.False(player.blockInput);
		EngineLoop.Run(1);
		Assert.Equal(player.transform, follow.target);
		Assert.False(flight);
	}

	/// <summary>
	/// The mech starts disabled, patrolling from x -5 to 5, with a clear pulsing area. All four
	/// sound fields share one AudioSource. A full enemy is built and registered under "Enemy 1" for
	/// the mech to spawn.
	/// </summary>
	Level8Mech Mech()
	{
		Level8Mech mech = Make<Level8Mech>("Mech", null, typeof(Animator), typeof(BoxCollider2D));
		mech.enabled = false;
		mech.x1 = -5;
		mech.x2 = 5;
		mech.moveSpeed = 10;
		mech.pulsingArea = Make<SpriteRenderer>("PulsingArea");
		mech.pulsingArea.color = Color.clear;
		mech.pulsingSpeed = 0.05f;
		mech.pulsingMaxOpacity = 0.5f;
		mech.pulsingTimeForEscape = 1.5f;
		mech.attackCoolDown = 0.5f;
		mech.bulletSpeed = 20;
		mech.bulletsPosition = Make("BulletsPosition", mech.transform);
		Make("BulletsDirection", mech.bulletsPosition.transform).transform.localPosition = new Vector3(-1, 0, 0);
		mech.luke = Make("Luke");
		mech.rechargeCooldown = 1;
		mech.attacksCount = new[] { 2, 2 };
		mech.wall = Make("Wall");
		mech.door = Off("Door");
		mech.gunShot = mech.rocketShot = mech.stepSound = mech.moveSound = Make<AudioSource>("Sound");
		mech.cameraTrigger = Off("CameraTrigger");
		mech.player = player.gameObject;
		mech.enemyFake = Make("EnemyFake");
		EnemyAI real = Enemy(0, 0);
		Resources.Add("Enemy 1", real.gameObject);
		return mech;
	}

	/// <summary>
	/// The start trigger turns on the wall and blocks input. After 1.32 seconds it fires
	/// Activating, enables the mech, hides the door trigger and frees input.
	/// </summary>
	[Fact]
	public void Level8MechStartsAndCyclesItsAttacks()
	{
		Start("Scene8");
		Level8Mech mech = Mech();
		Level8MechStart start = Make<Level8MechStart>("MechStart", null, typeof(BoxCollider2D));
		start.wall = Off("Wall");
		start.doorTrigger = Make("DoorTrigger");
		start.mech = mech.gameObject;
		start.pm = player;
		Trigger(start, player);
		Assert.True(start.wall.activeSelf && player.blockInput);
		EngineLoop.Run(1.32f);
		Assert.Contains("Activating", mech.GetComponent<Animator>().triggers);
		Assert.True(mech.enabled);
		Assert.False(start.doorTrigger.activeSelf);
		Assert.False(player.blockInput);

		// The host plays the attack animations' events; every kind of attack and a recharge come up.
		Random.seed = 7;
		Animator anim = mech.GetComponent<Animator>();
		float startX = mech.transform.position.x;
		bool walked = false, stopped = false, pulsed = false, fired = false, recharged = false;
		// Triggers are cleared every frame, so each check sees only that frame's. The loop sends
		// Moving on StartMoving, and sends Shoot then CallAttack on GunFire, with one new bullet
		// per Shoot. A pulse must sit at the player's x. The loop ends when all four kinds have
		// been seen, or after 5000 frames.
		for (int i = 0; i < 5000 && !(stopped && pulsed && fired && recharged); i++)
		{
			anim.triggers.Clear();
			EngineLoop.Step();
			if (anim.triggers.Contains("StartMoving"))
			{
				walked = true;
				mech.SendMessage("Moving");
			}
			stopped |= walked && anim.triggers.Contains("StopMoving") && mech.transform.position.x != startX;
			recharged |= anim.triggers.Contains("EndRecharge");
			if (mech.pulsingArea.color.a > 0)
			{
				pulsed = true;
				Assert.Equal(player.transform.position.x, mech.pulsingArea.transform.position.x);
			}
			if (anim.triggers.Contains("GunFire"))
			{
				fired = true;
				int bullets = Object.FindObjectsOfType<Bullet>().Length;
				mech.SendMessage("Shoot");
				Assert.Equal(bullets + 1, Object.FindObjectsOfType<Bullet>().Length);
				mech.SendMessage("CallAttack");
			}
		}
		Assert.True(stopped && pulsed && fired && recharged, $"{stopped} {pulsed} {fired} {recharged}");
		// A pulse ends in a blast where the area stood.
		EngineLoop.Run(1.6f);
		Assert.NotEmpty(Object.FindObjectsOfType<Explosion>());
	}

	/// <summary>
	/// The first hit fires TakeFirstDamage and raises the mech by 0.1. A second hit inside the
	/// 1-second cooldown does nothing, and the one after 1.02 seconds fires TakeLastDamage.
	/// </summary>
	[Fact]
	public void Level8MechButtonHitsUntilTheMechFalls()
	{
		Start("Scene8");
		Level8Mech mech = Mech();
		mech.enabled = true;
		Level8MechButton button = Button<Level8MechButton>(1);
		button.robot = mech;
		EngineLoop.Step();
		float y = mech.transform.position.y;
		Trigger(button, player);
		Assert.Contains("TakeFirstDamage", mech.GetComponent<Animator>().triggers);
		Assert.Equal(y + 0.1f, mech.transform.position.y, 3);
		Trigger(button, player);
		Assert.DoesNotContain("TakeLastDamage", mech.GetComponent<Animator>().triggers);
		EngineLoop.Run(1.02f);
		Trigger(button, player);
		Assert.Contains("TakeLastDamage", mech.GetComponent<Animator>().triggers);
		EngineLoop.Run(2);
		// Two seconds after the last hit, the wall is off, the door is on with input blocked and
		// the fake enemy is hidden. An enemy is spawned with its path point 50 units right of the
		// mech, and the mech's collider is off.
		Assert.False(mech.wall.activeSelf);
		Assert.True(mech.door.activeSelf && player.blockInput);
		Assert.False(mech.enemyFake.activeSelf);
		EnemyAI real = Object.FindObjectsOfType<EnemyAI>().Single();
		Assert.Equal(mech.transform.position.x + 50, real.pathPoints[0].pathPointX, 3);
		// The prefab's own path point is untouched.
		Assert.Equal(0, ((GameObject)Resources.Load("Enemy 1")).GetComponent<EnemyAI>().pathPoints[0].pathPointX);
		Assert.False(mech.GetComponent<BoxCollider2D>().enabled);
		// Five seconds later that enemy is gone, input is back and the camera trigger is on.
		EngineLoop.Run(5);
		Assert.False(real);
		Assert.False(player.blockInput);
		Assert.True(mech.cameraTrigger.activeSelf);
	}

	/// <summary>
	/// All three cores share the same wall, door, light, field, boss explosion and camera trigger.
	/// The player entering a core leaves it intact. A collider tagged Explosion breaks it: the
	/// core's light goes off, its damage shows, its collider is disabled and an object named
	/// Explosion appears.
	/// </summary>
	[Fact]
	public void Level8EnergyCoresAndStageTriggers()
	{
		Start("Scene8");
		EnemyAI rocketeer = Enemy(30, 30);
		Level8EnergyCenter[] cores = new Level8EnergyCenter[3];
		GameObject wall = Make("Wall"), door = Off("Door"), field = Make("Field"), boss = Off("BossExplosion"), view = Off("CameraTrigger");
		Light doorLight = Make<Light>("DoorLight");
		for (int i = 0; i < 3; i++)
		{
			cores[i] = Make<Level8EnergyCenter>("Core" + i, null, typeof(BoxCollider2D));
			cores[i].light = Make("Light", cores[i].transform);
			cores[i].damage = Off("Damage");
			cores[i].rocketeer = rocketeer.gameObject;
			cores[i].bossExplosion = boss;
			cores[i].pm = player;
			cores[i].wall = wall;
			cores[i].door = door;
			cores[i].doorLight = doorLight;
			cores[i].field = field;
			cores[i].cameraTrigger = view;
		}
		EngineLoop.Step();
		CircleCollider2D blast = Make<CircleCollider2D>("Blast");
		blast.tag = "Explosion";
		Trigger(cores[0], player);
		Trigger(cores[0], blast);
		EngineLoop.Run(0.22f);
		Assert.False(cores[0].light.activeSelf);
		Assert.True(cores[0].damage.activeSelf);
		Assert.False(cores[0].GetComponent<BoxCollider2D>().enabled);
		Assert.NotNull(GameObject.Find("Explosion"));
		// Once all three are broken, the rocketeer's view drops to 2, the wall opens, the door
		// shows, the light turns green and the robot camera offset becomes -7. The field goes at
		// 1.82 seconds, the boss explosion shows by 2.32, and the camera trigger and input return
		// by 3.82.
		Trigger(cores[1], blast);
		Trigger(cores[2], blast);
		EngineLoop.Run(0.22f);
		Assert.True(player.blockInput);
		Assert.Equal(2, rocketeer.GetComponentInChildren<SearchingPlayer>().rangeOfView);
		Assert.False(wall.activeSelf);
		Assert.True(door.activeSelf);
		Assert.Equal(Color.green, doorLight.color);
		Assert.Equal(-7, player.robotCameraWidthOffset);
		EngineLoop.Run(1.6f);
		Assert.False(field.activeSelf);
		EngineLoop.Run(0.5f);
		Assert.True(boss.activeSelf);
		EngineLoop.Run(1.5f);
		Assert.True(view.activeSelf);
		Assert.False(player.blockInput);

		// The stage 2 trigger raises its wall at once. After 1.32 seconds it has destroyed the
		// door, set the boss's view radius and walk-hearing range to 33, and destroyed itself.
		Level8BossStage2Trigger stage2 = Make<Level8BossStage2Trigger>("Stage2");
		stage2.BossViewRange = rocketeer.GetComponentInChildren<SearchingPlayer>().gameObject;
		stage2.wall = Off("Wall2");
		stage2.door = Make("Door2");
		Trigger(stage2, player);
		Assert.True(stage2.wall.activeSelf);
		EngineLoop.Run(1.32f);
		Assert.False(stage2.door);
		Assert.Equal(33, stage2.BossViewRange.GetComponent<CircleCollider2D>().radius);
		Assert.Equal(33, stage2.BossViewRange.GetComponent<SearchingPlayer>().rangeOfHearWalk);
		Assert.False(stage2);

		Level8BossStage3Trigger stage3 = Make<Level8BossStage3Trigger>("Stage3");
		stage3.wall = Off("Wall3");
		stage3.door = Make("Door3");
		Trigger(stage3, player);
		EngineLoop.Step();
		Assert.True(stage3.wall.activeSelf);
		Assert.False(stage3.door);
	}

	/// <summary>
	/// Holding left for 0.1 seconds walks the player left before the prompt. After the tap, the
	/// player faces right at scale 1 and covers more than 3 units within a second. Input and the
	/// menu return by 1.52 seconds.
	/// </summary>
	[Fact]
	public void Level9GoBackPromptWalksThePlayerAwayAndTheEndLoadsTheEscape()
	{
		Start("Scene9");
		Input.SetKey(KeyCode.LeftArrow, true);
		EngineLoop.Run(0.1f);
		Input.SetKey(KeyCode.LeftArrow, false);
		Level9GoBack back = Make<Level9GoBack>("GoBack");
		back.pm = player;
		back.robot = robot;
		Trigger(back, player);
		EngineLoop.Step();
		Assert.StartsWith("Where do you think", Said);
		Assert.False(InGameMenuButton.enabledMenu);
		float x = player.transform.position.x;
		TapBubble();
		EngineLoop.Run(1);
		Assert.Equal(1, player.transform.localScale.x);
		Assert.True(player.transform.position.x > x + 3);
		Assert.True(player.blockInput);
		EngineLoop.Run(0.52f);
		Assert.False(player.blockInput);
		Assert.True(InGameMenuButton.enabledMenu);

		Level9EndGame end = Make<Level9EndGame>("End");
		end.pm = player;
		end.gm = gui;
		// Time scale is set to 0.5 so the end trigger is seen restoring it to 1. It also stores 9
		// levels passed, lastLevel 0 and WinTheGame 1, and loads Escape by 1.5 seconds.
		Time.timeScale = 0.5f;
		Trigger(end, player);
		Assert.Equal(9, PlayerPrefs.GetInt("levelsPassed"));
		Assert.Equal(0, PlayerPrefs.GetInt("lastLevel"));
		Assert.Equal(1, PlayerPrefs.GetInt("WinTheGame"));
		Assert.Equal(1, Time.timeScale);
		EngineLoop.Run(1.5f);
		Assert.Equal("Escape", Application.loadedLevelName);
	}

	[Fact]
	public void FinalSequenceFliesTheCapsuleBlowsUpTheShipAndReturnsToTheMenu()
	{
		// No level is built: the final scene has only this camera, which is untagged, and the
		// objects wired here.
		FinalSequence end = Make<FinalSequence>("Main Camera");
		end.fader = Make<GUITexture>("Fader");
		end.fader.color = Color.black;
		end.fadingSpeed = 1;
		end.ms = Make<MenuShip>("Capsule");
		end.ms.enabled = false;
		end.ms.B = new Vector3(50, 0, 0);
		end.ms.speed = 5;
		end.EnemyBody = Make<Rigidbody2D>("Soldier");
		// Every public GameObject field of FinalSequence gets an inactive object named after the
		// field, so the explosion and burnmark checks can watch them switch on.
		foreach (var f in typeof(FinalSequence).GetFields().Where(f => f.FieldType == typeof(GameObject)))
			f.SetValue(end, Off(f.Name));
		EngineLoop.Step();
		Assert.Equal(0.6f, Time.timeScale, 3);
		// A default of 1 tells an absent key apart from the 0 that the sequence stores.
		Assert.Equal(0, PlayerPrefs.GetInt("Reload", 1));
		// Invokes run on time at 0.6: 2.5 s of the schedule take 2.5 / 0.6 s of frames.
		EngineLoop.Run(2.5f / 0.6f + 0.05f);
		Assert.True(end.ms.enabled);
		Assert.True(end.fader.color.a < 0.2f);
		// In game time, the capsule moves by about 2.5 seconds and the soldier is thrown by 3.5.
		// The first blast comes by 11.1, the last by 13.4, and Menu is loaded between 15.3 and
		// 15.5, with time scale back at 1.
		EngineLoop.Run(1 / 0.6f);
		Assert.True(end.EnemyBody.velocity.x > 0);
		Assert.Equal(-26, end.EnemyBody.angularVelocity);
		EngineLoop.Run(7.6f / 0.6f);
		Assert.True(end.exp1.activeSelf);
		Assert.True(end.burnmark1.activeSelf);
		Assert.False(end.exp8.activeSelf);
		EngineLoop.Run(2.3f / 0.6f);
		Assert.True(end.exp8.activeSelf && end.burnmark7.activeSelf);
		EngineLoop.Run(1.9f / 0.6f);
		Assert.True(end.fader.color.a > 0.5f);
		Assert.Equal("", Application.loadedLevelName);
		EngineLoop.Run(0.2f / 0.6f);
		Assert.Equal("Menu", Application.loadedLevelName);
		Assert.Equal(1, Time.timeScale);
		Assert.True(PlayerPrefs.HasKey("showLogo"));
	}
}
