// Doors, elevators, buttons, props, checkpoints and their loaders, dialogues.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// Exercises level scripts (doors, elevators, buttons, moving and rotating props, lights, boxes,
/// menu texts, checkpoints, checkpoint loaders and dialogues) by building each one on bare
/// GameObjects through the LevelHost helpers and advancing the simulated EngineLoop. Most tests
/// call Start first so that Scene2 exists and ground physics runs. They then set the rig's public
/// fields, send Trigger, Collide or Tap events, step frames with Step or Run, and assert positions,
/// activity, texts and sounds. ElevatorRig, Fill, Field and Dialogue are shared builders. The
/// loader theories use reflection to fill every unset GameObject field and then check which of
/// those objects the loader destroyed.
/// </summary>
public class WorldTests : LevelHost
{
	/// <summary>
	/// Builds Scene2 through the host, makes every physics pass of the loop call Ground, and runs
	/// one frame before the test body starts.
	/// </summary>
	void Start()
	{
		BuildLevel("Scene2");
		EngineLoop.Physics = () => Ground();
		EngineLoop.Step();
	}

	/// <summary>
	/// Returns an elevator with an AudioSource that starts on floor 1 with a blockTime of 1. Its
	/// child "ElevatorFloor" sits at floor1Y and carries an ElevateTrigger child; tests locate both
	/// children by these exact names.
	/// </summary>
	protected static Elevator ElevatorRig(float floor1Y, float floor2Y)
	{
		Elevator elevator = Make<Elevator>("Elevator", null, typeof(AudioSource));
		elevator.floor1Y = floor1Y;
		elevator.floor2Y = floor2Y;
		elevator.curFloor = 1;
		elevator.blockTime = 1;
		Transform floor = Make("ElevatorFloor", elevator.transform).transform;
		floor.localPosition = new Vector3(0, floor1Y, 0);
		// The child name is matched verbatim by floor.Find in the level-1 loader test, so renaming
		// it here breaks that lookup.
		Make<ElevateTrigger>("FloorTriger", floor);
		return elevator;
	}

	[Fact]
	public void DoorOpensOnItsTriggerClosesAfterCloseTimeAndLetsRobotsPass()
	{
		Start();
		Door door = DoorRig();
		door.closeTime = 0.5f;
		EngineLoop.Step();
		DoorTrigger trigger = door.GetComponentInChildren<DoorTrigger>();
		// Entry of the robot's circle collider leaves the door where it is, at y 0.
		Trigger(trigger, robot.GetComponent<CircleCollider2D>());
		EngineLoop.Run(0.2f);
		Assert.Equal(0, door.transform.position.y);
		// Only the player makes the door open, and the sibling "Sound" object starts playing at
		// once.
		Trigger(trigger, player);
		Assert.True(door.transform.parent.Find("Sound").audio.isPlaying);
		// With closeTime 0.5, the door is expected to reach y 5 within 0.6 s, with its collider
		// shrunk to zero height and its trigger switched off.
		EngineLoop.Run(0.6f);
		Assert.Equal(5, door.transform.position.y, 2);
		Assert.Equal(0, door.GetComponent<BoxCollider2D>().size.y, 2);
		Assert.False(trigger.gameObject.activeSelf);
		// The trigger is active again after another 0.6 s, and 0.6 s after that the door is back
		// at y 0 with its 4-unit collider restored, so one full cycle fits in about 1.8 s.
		EngineLoop.Run(0.6f);
		Assert.True(trigger.gameObject.activeSelf);
		EngineLoop.Run(0.6f);
		Assert.Equal(0, door.transform.position.y, 2);
		Assert.Equal(4, door.GetComponent<BoxCollider2D>().size.y, 2);
	}

	[Fact]
	public void ADoorClosingIsReopenedByACollisionButNotByTheDrone()
	{
		Start();
		Door door = DoorRig();
		EngineLoop.Step();
		door.Close();
		// Placing the door at y 2 puts it partway through closing, so the direction it moves next
		// shows the effect of each collision.
		door.transform.position = new Vector3(0, 2, 0);
		// The robot's circle collider striking from below does not interrupt the closing, so the
		// door keeps sinking below 2.
		Collide(door, robot.GetComponent<CircleCollider2D>(), Vector2.zero, Vector2.up);
		EngineLoop.Run(0.1f);
		Assert.True(door.transform.position.y < 2);
		// The player's box collider striking from below sends the door back up, and 0.1 s later it
		// is still above 1.5.
		Collide(door, player.GetComponent<BoxCollider2D>(), Vector2.zero, Vector2.up);
		EngineLoop.Run(0.1f);
		Assert.True(door.transform.position.y > 1.5f);
	}

	[Fact]
	public void ElevatorMovesBetweenFloorsAndBlocks()
	{
		Start();
		Elevator elevator = ElevatorRig(0, 10);
		ElevatorTrigger call = Make<ElevatorTrigger>("Call2", elevator.transform);
		call.thisFloor = 2;
		ElevateTrigger toggle = elevator.GetComponentInChildren<ElevateTrigger>();
		EngineLoop.Step();
		// While the elevator travels it reports floor 0. The 10-unit climb is expected to finish
		// within 1.02 s, and the sound stops on arrival.
		Trigger(call, player);
		Assert.True(elevator.audio.isPlaying);
		Assert.Equal(0, elevator.curFloor);
		EngineLoop.Run(1.02f);
		Assert.Equal(2, elevator.curFloor);
		Assert.Equal(10, elevator.transform.Find("ElevatorFloor").localPosition.y);
		Assert.False(elevator.audio.isPlaying);

		// Asked while blocked, it waits out blockTime before going down.
		Trigger(toggle, player);
		// Half a second into the 1 s blockTime, the floor has not left y 10.
		EngineLoop.Run(0.5f);
		Assert.Equal(10, elevator.transform.Find("ElevatorFloor").localPosition.y);
		EngineLoop.Run(1.6f);
		Assert.Equal(1, elevator.curFloor);
		Assert.Equal(0, elevator.transform.Find("ElevatorFloor").localPosition.y);
	}

	[Fact]
	public void PressButtonSwapsItsLookAndRearms()
	{
		Start();
		PressButton button = Make<PressButton>("Button", null, typeof(AudioSource));
		button.buttonActive = Make("On");
		button.buttonNotActive = Make("Off");
		// Off starts inactive so the swap made by the press can be observed.
		button.buttonNotActive.SetActive(false);
		Trigger(button, player);
		Assert.False(button.buttonActive.activeSelf);
		Assert.True(button.buttonNotActive.activeSelf);
		// After a press the button is disarmed, and it re-arms with On shown again within 1.02 s.
		Assert.False(button.canBePressed);
		EngineLoop.Run(1.02f);
		Assert.True(button.canBePressed);
		Assert.True(button.buttonActive.activeSelf);

		// With coolDown 0, a press leaves canBePressed false even after 2 s, so the re-arming seen
		// above depends on the coolDown value.
		button.coolDown = 0;
		Trigger(button, player);
		EngineLoop.Run(2);
		Assert.False(button.canBePressed);
	}

	[Fact]
	public void FloorButtonShowsPressedWhileSomethingStandsOnIt()
	{
		Start();
		FloorButton button = Make<FloorButton>("Button", null, typeof(AudioSource));
		button.buttonActive = Make("On");
		button.buttonNotActive = Make("Off");
		Trigger(button, player);
		Assert.False(button.buttonActive.activeSelf);
		Assert.True(button.buttonNotActive.activeSelf);
		// Passing the message name makes Trigger deliver an exit, which restores the unpressed
		// look.
		Trigger(button, player, "OnTriggerExit2D");
		Assert.True(button.buttonActive.activeSelf);
		Assert.False(button.buttonNotActive.activeSelf);
	}

	[Fact]
	public void MovingPropsGoBackAndForth()
	{
		// No Start call is made here, because these props need no scene.
		MovingLeftRight platform = Make<MovingLeftRight>("Platform");
		platform.x1 = 0;
		platform.x2 = 4;
		platform.speed = 0.002f;
		platform.x2StopTime = 0.5f;
		MovingTopBottom lift = Make<MovingTopBottom>("Lift");
		lift.y1 = 0;
		lift.y2 = 4;
		lift.speed = 0.002f;
		lift.startMoving = false;
		FlyingShip ship = Make<FlyingShip>("Ship");
		ship.A = -10;
		ship.B = 10;
		ship.speed = 10;
		ship.cooldown = 1;
		// At the 0.1-per-frame step given below, 0.002 / 0.1 implies 0.02 s frames, so 0.1 s is
		// about five frames and at most 0.5 of travel, which the range allows for.
		EngineLoop.Run(0.1f);
		// The step is speed / deltaTime: 0.1 a frame.
		Assert.InRange(platform.transform.localPosition.x, 0.3f, 0.5f);
		Assert.Equal(0, lift.transform.localPosition.y);
		Assert.Equal(10, ship.transform.position.x);
		EngineLoop.Run(1);
		Assert.Equal(4, platform.transform.localPosition.x);
		Assert.True(ship.transform.position.x < 0);
		EngineLoop.Run(0.5f);
		Assert.True(platform.transform.localPosition.x < 4);
		// One return to A a rest: the ship flies on.
		Assert.True(ship.transform.position.x > -6);
		// The lift, built with startMoving false, is still at 0 until this call, and within 0.5 s
		// afterwards it rises above 1.
		lift.MovingAgain();
		EngineLoop.Run(0.5f);
		Assert.True(lift.transform.localPosition.y > 1);
		// Paused, the lift stands still.
		Time.timeScale = 0;
		float y = lift.transform.localPosition.y;
		EngineLoop.Step();
		Assert.Equal(y, lift.transform.localPosition.y);
	}

	[Fact]
	public void RotatingPropsTurnWithinTheirRange()
	{
		// Twenty degrees after 0.2 s matches 2 degrees on each of ten 0.02 s frames.
		RotatingZ wheel = Make<RotatingZ>("Wheel");
		wheel.speed = 2;
		RotatingZRange fan = Make<RotatingZRange>("Fan");
		fan.speed = 5;
		fan.min = 10;
		fan.max = 40;
		// Starting at 20 puts the fan inside its 10 to 40 range, so it never reads as a wrapped
		// angle near 360 that would spoil the minimum.
		fan.transform.localEulerAngles = new Vector3(0, 0, 20);
		EngineLoop.Run(0.2f);
		Assert.Equal(20, wheel.transform.localEulerAngles.z, 2);
		// The extremes are seeded with opposite bounds so the first sample sets both. The ranges
		// then allow the fan to overshoot each limit by one 5-degree step.
		float low = 360, high = 0;
		for (int i = 0; i < 40; i++)
		{
			EngineLoop.Step();
			float z = fan.transform.localEulerAngles.z;
			low = Math.Min(low, z);
			high = Math.Max(high, z);
		}
		Assert.InRange(low, 5, 15);
		Assert.InRange(high, 35, 45);
	}

	[Fact]
	public void LightsParticlesAndAnimatorsComeAlive()
	{
		Light lamp = Make<Light>("Lamp", null, typeof(LightBlinking));
		ParticleSystem sparks = Make<ParticleSystem>("Sparks", null, typeof(Renderer), typeof(ParticleRandomEmission), typeof(ParticleSortingLayer));
		sparks.GetComponent<ParticleRandomEmission>().possibility = 1;
		sparks.GetComponent<ParticleSortingLayer>().sortingLayerName = "ForeGround";
		sparks.enableEmission = false;
		Animator door = Make<Animator>("Door", null, typeof(StartAnimatorAfterTime));
		door.enabled = false;
		// Equal minimum and maximum make the delay exactly 0.5 s. The step here plus the 25 below
		// make 26 frames, or 0.52 s at 0.02 s a frame, which is enough for the animator to be
		// enabled.
		door.GetComponent<StartAnimatorAfterTime>().minTime = door.GetComponent<StartAnimatorAfterTime>().maxTime = 0.5f;
		// A possibility of 1 means a single frame is enough to turn emission on and set
		// maxParticles within 3 to 14.
		EngineLoop.Step();
		Assert.True(sparks.enableEmission);
		Assert.InRange(sparks.maxParticles, 3, 14);
		Assert.Equal("ForeGround", sparks.GetComponent<Renderer>().sortingLayerName);
		// The intensity extremes are seeded at opposite ends so the first frame sets both.
		float dim = 1, bright = 0;
		for (int i = 0; i < 25; i++)
		{
			EngineLoop.Step();
			dim = Math.Min(dim, lamp.intensity);
			bright = Math.Max(bright, lamp.intensity);
		}
		// The lamp moves between targets inside its range.
		Assert.InRange(dim, 0.6f, bright - 0.01f);
		Assert.InRange(bright, dim, 1);
		Assert.True(door.enabled);
		// Once the animator has been started, the starter component disables itself.
		Assert.False(door.GetComponent<StartAnimatorAfterTime>().enabled);
	}

	[Fact]
	public void BoxesSortByPlaceKeepTheirTiltAndThudOnHardLandings()
	{
		// Within 1.02 s the box is expected to take sortingOrder 998 at this position, and its
		// 50-degree tilt to settle at 20.
		BoxOrdering box = Make<BoxOrdering>("Box", null, typeof(SpriteRenderer), typeof(Rigidbody2D), typeof(AudioSource), typeof(BoxCollider2D));
		box.transform.position = new Vector3(2.5f, -3.2f, 0);
		box.transform.localEulerAngles = new Vector3(0, 0, 50);
		EngineLoop.Run(1.02f);
		Assert.Equal(998, box.renderer.sortingOrder);
		Assert.Equal(20, box.transform.localEulerAngles.z, 2);
		// The box falls at speed 6 for one frame before the contact. It is then put back so that
		// the contact point lies 0.5 below its centre, and the impact plays its sound.
		box.rigidbody2D.velocity = new Vector2(0, -6);
		EngineLoop.Step();
		box.transform.position = new Vector3(2.5f, -3.2f, 0);
		Collide(box, Make<BoxCollider2D>("Floor"), new Vector2(2.5f, -3.7f), Vector2.up);
		Assert.True(box.audio.isPlaying);
	}

	[Fact]
	public void MenuTextsSizeThemselvesAndTranslate()
	{
		// A Ukrainian system language is expected to yield the Cyrillic texts checked below. Each
		// text component also sets its own font size on the first frame.
		Application.systemLanguage = SystemLanguage.Ukrainian;
		GUIText title = Make<GUIText>("Title", null, typeof(Title));
		GUIText loading = Make<GUIText>("Loading", null, typeof(MenuLoading));
		GUIText ads = Make<GUIText>("Ads", null, typeof(DisableAdsButton));
		EngineLoop.Step();
		Assert.Equal(70, title.fontSize);
		Assert.Equal("[загрузка]", loading.text);
		Assert.Equal(52, loading.fontSize);
		Assert.Equal("Отключить\nрекламу", ads.text);
	}

	[Fact]
	public void CheckPointSavesBlinksAndGoes()
	{
		Start();
		CheckPoint point = Make<CheckPoint>("CheckPoint2");
		point.checkPoint = 2;
		// Touching the checkpoint stores its number under "checkPoint" in PlayerPrefs and shows
		// the saving indicator straight away.
		Trigger(point, player);
		Assert.Equal(2, PlayerPrefs.GetInt("checkPoint"));
		Assert.True(gui.saving.gameObject.activeSelf);
		EngineLoop.Step();
		// A destroyed Unity object converts to false, so this checks that the checkpoint removed
		// itself within one frame. The indicator then hides within 1.6 s.
		Assert.False(point);
		EngineLoop.Run(1.6f);
		Assert.False(gui.saving.gameObject.activeSelf);
	}

	/// <summary>Gives each unset GameObject field of the script its own object, set apart by its place.</summary>
	static void Fill(MonoBehaviour script)
	{
		int i = 1;
		// Only public GameObject fields are considered. Fields that already hold an object keep it
		// and take no slot in the spacing.
		foreach (FieldInfo f in script.GetType().GetFields().Where(f => f.FieldType == typeof(GameObject)))
			if (f.GetValue(script) == null)
			{
				GameObject go = Make(f.Name);
				// Positions start at x 10 and step by 10, so each filled object is distinct, and
				// the player's final position shows which object a loader chose.
				go.transform.position = new Vector3(10 * i++, 3, 0);
				f.SetValue(script, go);
			}
	}

	/// <summary>
	/// Reads a public GameObject field by name. An unknown name makes GetField return null, and the
	/// call then throws.
	/// </summary>
	static GameObject Field(MonoBehaviour script, string name) { return (GameObject)script.GetType().GetField(name).GetValue(script); }

	[Theory]
	[InlineData(typeof(Level2CheckPointLoader), 0, 0, "", "")]
	[InlineData(typeof(Level2CheckPointLoader), 0, 1, "StartDialogue", "")]
	[InlineData(typeof(Level2CheckPointLoader), 1, 0, "CheckPoint1 Enemy Enemy2 StartDialogue", "CheckPoint1")]
	[InlineData(typeof(Level2CheckPointLoader), 2, 1, "CheckPoint1 CheckPoint2 StartDialogue", "CheckPoint2")]
	[InlineData(typeof(Level3CheckPointLoader), 1, 0, "CheckPoint1 ShooterToDestroy1 ShooterToDestroy2 ShooterToDestroy3 ShooterToDestroy4", "CheckPoint1")]
	[InlineData(typeof(Level3CheckPointLoader), 2, 0, "CheckPoint1 CheckPoint2 EnemyToDestroy ShooterToDestroy1 ShooterToDestroy2 ShooterToDestroy3 ShooterToDestroy4", "CheckPoint2")]
	[InlineData(typeof(Level4CheckPointLoader), 1, 0, "CheckPoint1", "CheckPoint1")]
	[InlineData(typeof(Level4CheckPointLoader), 2, 0, "CheckPoint1 CheckPoint2 dialogueToDestroy", "CheckPoint2")]
	[InlineData(typeof(Level5CheckPointLoader), 1, 0, "CheckPoint1", "CheckPoint1")]
	[InlineData(typeof(Level5CheckPointLoader), 2, 0, "CheckPoint1 CheckPoint2 field boss2", "CheckPoint2")]
	[InlineData(typeof(Level6CheckPointLoader), 1, 0, "CheckPoint1", "CheckPoint1")]
	[InlineData(typeof(Level6CheckPointLoader), 2, 0, "CheckPoint1 CheckPoint2 EnemyToDestroy", "CheckPoint2")]
	[InlineData(typeof(Level7CheckPointLoader), 1, 0, "CheckPoint1", "CheckPoint1")]
	[InlineData(typeof(Level7CheckPointLoader), 1, 1, "CheckPoint1 CameraTrigger", "CheckPoint1")]
	[InlineData(typeof(Level7CheckPointLoader), 2, 1, "CheckPoint1 CheckPoint2", "CheckPoint2")]
	[InlineData(typeof(Level8CheckPointLoader), 1, 0, "CheckPoint1", "CheckPoint1")]
	[InlineData(typeof(Level8CheckPointLoader), 2, 0, "CheckPoint1 CheckPoint2", "CheckPoint2")]
	public void LoadersRebuildTheirLevelFromTheSavedCheckpoint(Type type, int checkPoint, int reload, string destroyed, string placedAt)
	{
		// Each row gives the loader type, the saved checkpoint and the Reload flag, the
		// space-separated names of the fields expected to be destroyed, and the field the player
		// should end up on. An empty name means the player stays at (-50, 0, 0).
		PlayerPrefs.SetInt("checkPoint", checkPoint);
		PlayerPrefs.SetInt("Reload", reload);
		BuildLevel("Scene2", -50);
		// The player starts facing left (-1), so the facing assertion can tell which loaders turn
		// the player around.
		player.transform.localScale = new Vector3(-1, 1, 1);
		MonoBehaviour loader = (MonoBehaviour)Make("Loader").AddComponent(type);
		type.GetField("player").SetValue(loader, player.gameObject);
		Door door = DoorRig();
		if (type == typeof(Level5CheckPointLoader))
			type.GetField("doorTrigger").SetValue(loader, door.transform.Find("GameObject").gameObject);
		Elevator elevator = ElevatorRig(-4, 6);
		// The floor starts at floor 2 (y 6), so the level-7 rows can see it brought back down to
		// -4.
		elevator.transform.Find("ElevatorFloor").localPosition = new Vector3(0, 6, 0);
		if (type == typeof(Level7CheckPointLoader))
			type.GetField("ElevatorFloor").SetValue(loader, elevator.transform.Find("ElevatorFloor"));
		// Fill runs after the fields set by hand, so doorTrigger, ElevatorFloor and player keep
		// the objects given to them.
		Fill(loader);
		// The wall starts inactive, so the level-5 checkpoint-1 check that it is active shows the
		// loader turned it on.
		if (type == typeof(Level5CheckPointLoader)) Field(loader, "wall").SetActive(false);
		// The target is read before stepping, because its object may be destroyed in that frame.
		Vector3 target = placedAt == "" ? new Vector3(-50, 0, 0) : Field(loader, placedAt).transform.position;
		EngineLoop.Step();

		// A field must be gone exactly when its name is in the list. Splitting "" gives one empty
		// name that matches no field, so those rows expect nothing destroyed.
		foreach (FieldInfo f in type.GetFields().Where(f => f.FieldType == typeof(GameObject) && f.Name != "player"))
			Assert.True(destroyed.Split(' ').Contains(f.Name) != (bool)(GameObject)f.GetValue(loader), f.Name);
		Assert.Equal(target, player.transform.position);
		// In the rows shown, levels 4, 6 and 7 appear only at checkpoints 1 and 2, so keepsFacing
		// is never true. The -1 comes from the level-6 rows, and every other row expects the
		// player facing right.
		bool keepsFacing = checkPoint == 0 && (type == typeof(Level4CheckPointLoader) || type == typeof(Level6CheckPointLoader) || type == typeof(Level7CheckPointLoader));
		Assert.Equal(keepsFacing ? -1 : type == typeof(Level6CheckPointLoader) && checkPoint == 1 ? -1 : checkPoint == 2 && type == typeof(Level6CheckPointLoader) ? -1 : 1, player.transform.localScale.x);

		// Camera limits are checked only for the loaders that set them, with the expected value
		// depending on the checkpoint.
		if (type == typeof(Level4CheckPointLoader)) Assert.Equal(checkPoint == 2 ? 300 : 1000, follow.maxX);
		if (type == typeof(Level5CheckPointLoader) && checkPoint == 1)
		{
			Assert.Equal(38, follow.minX);
			Assert.True(Field(loader, "wall").activeSelf);
			// At checkpoint 1, the level-5 loader also disables the door script and re-activates
			// the wall.
			Assert.False(door.enabled);
		}
		if (type == typeof(Level5CheckPointLoader) && checkPoint == 2) Assert.Equal(-7, player.robotCameraWidthOffset);
		if (type == typeof(Level7CheckPointLoader))
		{
			Assert.Equal(-4, elevator.transform.Find("ElevatorFloor").localPosition.y);
			Assert.Equal(checkPoint == 2 ? 400 : 1000, follow.maxX);
		}
		if (type == typeof(Level8CheckPointLoader)) Assert.Equal(checkPoint == 2 ? 38 : -1000, follow.minX);
	}

	[Theory]
	[InlineData(1, "ships JumpTrigger BoyTrigger boy PushTrigger startDialogue ElevatorCameraTrigger CheckPoint1 talkTrigger")]
	[InlineData(2, "ships JumpTrigger BoyTrigger boy PushTrigger startDialogue ElevatorCameraTrigger CheckPoint1 PipeTrigger RobotTrigger CrouchTrigger PanelsTrigger ToDisactivate CheckPoint2 Loader")]
	[InlineData(3, "ships JumpTrigger BoyTrigger boy PushTrigger startDialogue ElevatorCameraTrigger CheckPoint1 PipeTrigger RobotTrigger CrouchTrigger PanelsTrigger ToDisactivate CheckPoint2 CheckPoint3 firstSoldierTrigger firstSoldier geneticTrigger Loader")]
	[InlineData(4, "ships JumpTrigger BoyTrigger boy PushTrigger startDialogue ElevatorCameraTrigger CheckPoint1 PipeTrigger RobotTrigger CrouchTrigger PanelsTrigger ToDisactivate CheckPoint2 CheckPoint3 CheckPoint4 strikeTrigger firstSoldierTrigger firstSoldier geneticTrigger Loader")]
	public void Level1LoaderRebuildsEachCheckpoint(int checkPoint, string destroyed)
	{
		PlayerPrefs.SetInt("checkPoint", checkPoint);
		// No Reload value is set here; only the saved checkpoint drives the level-1 loader.
		BuildLevel("Scene1", -50);
		Level1CheckPointLoader loader = Make<Level1CheckPointLoader>("Loader");
		loader.player = player.gameObject;
		loader.pm = player;
		loader.gm = gui;
		loader.elevator = ElevatorRig(-4, 6);
		loader.ElevatorCameraTrigger = Make<CameraTrigger>("ElevatorCameraTrigger");
		loader.ElevatorCameraTrigger.newSize = 6;
		loader.ElevatorCameraTrigger.newMaxX = 90;
		loader.pipe = Make<Rigidbody2D>("pipe", null, typeof(SpriteRenderer)).gameObject;
		loader.Acid = Make<BoxCollider2D>("Acid").gameObject;
		loader.Acid.SetActive(false);
		Make<ParticleSystem>("ParticleSystem", loader.Acid.transform);
		loader.ControlHidence = Make<Level1ActivatePanel>("ControlHidence").gameObject;
		loader.ToActivate = Make("ToActivate");
		loader.ToActivate.SetActive(false);
		Fill(loader);
		// The player is expected to land on the CheckPoint field whose number matches the saved
		// checkpoint.
		Vector3 target = ((GameObject)typeof(Level1CheckPointLoader).GetField("CheckPoint" + checkPoint).GetValue(loader)).transform.position;
		// The loader is given 0.3 s rather than a single frame before anything is checked.
		EngineLoop.Run(0.3f);

		foreach (FieldInfo f in typeof(Level1CheckPointLoader).GetFields().Where(f => f.FieldType == typeof(GameObject) && f.Name != "player"))
			Assert.True(destroyed.Split(' ').Contains(f.Name) != (bool)(GameObject)f.GetValue(loader), f.Name);
		// The "Loader" entry is matched against the loader component itself, which is expected to
		// be gone at checkpoints 2 to 4.
		Assert.Equal(destroyed.Contains("Loader"), !loader);
		// At every checkpoint the camera trigger is destroyed after its size 6 and maxX 90 have
		// been applied to cam and follow.
		Assert.False(loader.ElevatorCameraTrigger);
		Assert.Equal(6, cam.orthographicSize);
		Assert.Equal(90, follow.maxX);
		Assert.Equal(new Vector3(21.25f, -63.46f, 0), loader.box.transform.position);
		Assert.Equal(target, player.transform.position);
		Transform floor = loader.elevator.transform.Find("ElevatorFloor");
		// Only checkpoint 4 moves the elevator floor away from its rig height of -4. Its
		// FloorTriger child is active only at checkpoints 2 and 3.
		Assert.Equal(checkPoint == 4 ? -27.59f : -4, floor.position.y, 3);
		Assert.Equal(checkPoint != 1 && checkPoint != 4, floor.Find("FloorTriger").gameObject.activeSelf);
		Assert.Equal(checkPoint > 1, loader.ToActivate.activeSelf);
		// From checkpoint 2 onward, the acid is active with its collider disabled, ToActivate is
		// on, and the pipe draws on ForeGround.
		Assert.Equal(checkPoint > 1, loader.Acid.activeSelf && !loader.Acid.GetComponent<BoxCollider2D>().enabled);
		Assert.Equal(checkPoint > 1 ? "ForeGround" : "Default", loader.pipe.renderer.sortingLayerName);
		// The strike button is shown only at checkpoint 4, and the robot button is hidden only at
		// checkpoint 1.
		Assert.Equal(checkPoint != 4, !gui.strikeButton.gameObject.activeSelf);
		Assert.Equal(checkPoint == 1, !gui.robotButton.gameObject.activeSelf);
	}

	/// <summary>A dialogue of two units on the robot's bubble, started by a trigger.</summary>
	UniversalDialogue Dialogue(SpeechBubble bubble)
	{
		UniversalDialogue talk = Make<UniversalDialogue>("Talk", null, typeof(BoxCollider2D));
		talk.pm = player;
		talk.startDialogueOffset = 0;
		talk.activateAfterDialogue = Make("After");
		// The object starts inactive so the end of the dialogue can be seen turning it on.
		talk.activateAfterDialogue.SetActive(false);
		// The second unit's direction of 0 is the value the test expects to be replaced by the
		// player's facing.
		talk.DialogueUnits = new[]
		{
			new DialogueUnit { enString = "Hello.", ruString = "Привет.", bubble = bubble, bubbleDirection = 1 },
			new DialogueUnit { enString = "Go on.", ruString = "Дальше.", bubble = bubble, bubbleDirection = 0 },
		};
		return talk;
	}

	[Fact]
	public void DialogueShowsItsUnitsInTurnAndFreesThePlayerAtTheEnd()
	{
		Start();
		SpeechBubble bubble = robot.AddComponent<SpeechBubble>();
		// The bubble starts disabled, so it shows text only when the dialogue drives it.
		bubble.enabled = false;
		UniversalDialogue talk = Dialogue(bubble);
		EngineLoop.Step();
		// Starting the dialogue blocks player input, turns off the in-game menu flag and disables
		// the trigger collider, so it cannot be started again.
		Trigger(talk, player);
		Assert.True(player.blockInput);
		Assert.False(InGameMenuButton.enabledMenu);
		Assert.False(talk.GetComponent<BoxCollider2D>().enabled);
		EngineLoop.Step();
		Assert.Equal("Hello.", GUI.labels.Single().Value);
		// Direction 1 gives offsetX -2. The second unit shows the same value once its direction
		// has resolved to 1.
		Assert.Equal(-2, bubble.offsetX);
		Vector2 onBubble = cam.WorldToScreenPoint(bubble.bubbleWorldPos);

		// A tap far from the bubble does nothing.
		Tap(onBubble + new Vector2(500, 0));
		Assert.Equal("Hello.", GUI.labels.Single().Value);
		// A tap at the bubble's screen point clears the label. The next unit appears after a short
		// gap that 0.14 s covers.
		Tap(onBubble);
		Assert.Empty(GUI.labels);
		EngineLoop.Run(0.14f);
		Assert.Equal("Go on.", GUI.labels.Single().Value);
		// The automatic direction is the player's facing, written back into the unit.
		Assert.Equal(1, talk.DialogueUnits[1].bubbleDirection);
		Assert.Equal(-2, bubble.offsetX);
		Tap(cam.WorldToScreenPoint(bubble.bubbleWorldPos));
		// The last tap ends the dialogue. It frees input, re-enables the menu, activates the After
		// object and destroys the dialogue object.
		Assert.False(player.blockInput);
		Assert.True(InGameMenuButton.enabledMenu);
		Assert.True(talk.activateAfterDialogue.activeSelf);
		Assert.Empty(GUI.labels);
		Assert.False(talk);
	}

	[Fact]
	public void SpeechBubbleSpeaksTheSystemsLanguageByItsObject()
	{
		Application.systemLanguage = SystemLanguage.Russian;
		Start();
		// This bubble stays enabled, so it draws its own label on the next frame with no dialogue
		// behind it.
		SpeechBubble bubble = robot.AddComponent<SpeechBubble>();
		bubble.englishString = "Hi";
		bubble.russianString = "Привет";
		bubble.offsetX = 1;
		EngineLoop.Step();
		Assert.Equal("Привет", GUI.labels.Single().Value);
		// The bubble is placed offsetX units to the right of the robot's position.
		Assert.Equal(robot.transform.position + new Vector3(1, 0, 0), bubble.bubbleWorldPos);
		Vector3 screen = cam.WorldToScreenPoint(bubble.bubbleWorldPos);
		// GUI rectangles measure y from the top of the screen, while WorldToScreenPoint measures
		// from the bottom, so y is flipped before the containment check.
		Assert.True(GUI.labels.Single().Key.Contains(new Vector2(screen.x, Screen.height - screen.y)));
	}
}
