// A level scene as the game builds it: the main camera, the "_GUI" with its controls and in-game menu,
// and the "_Player" with the children that PlayerMove looks up.
using AppodealAds.Unity.Api;
using UnityEngine;

/// <summary>
/// The fields are set again by every BuildLevel call. A test that builds twice, as the level-end
/// test does, is left pointing at the newest level's pieces, while the first level's objects stay
/// in the scene.
/// </summary>
public abstract class LevelHost : Host
{
	protected Camera cam;
	protected CameraFollow follow;
	protected GuiManager gui;
	protected PlayerMove player;
	protected Animator anim;
	protected RagDoll ragDoll;
	protected GameObject robot;
	protected Weapon wrench;
	protected GameObject menuButton;
	protected GameObject menu;

	/// <summary>
	/// GUI elements keep viewport coordinates from 0 to 1 in their position, so scaling by the
	/// screen size gives pixels. On an 800 by 600 screen, x 0.9 and y 0.2 give the point (720,
	/// 120). Unlike OnText, it adds no nudge.
	/// </summary>
	protected static Vector2 ScreenOf(Component c)
	{
		return new Vector2(c.transform.position.x * Screen.width, c.transform.position.y * Screen.height);
	}

	/// <summary>
	/// When T is GUITexture itself, no extra type is passed, so Make does not add a second
	/// GUITexture. The inset of -40, -40, 80, 80 puts an 80-pixel square centred on the control's
	/// position.
	/// </summary>
	static T Control<T>(string name, Transform gui, float x, float y) where T : Behaviour
	{
		GUITexture texture = Make<GUITexture>(name, gui, typeof(T) == typeof(GUITexture) ? new System.Type[0] : new[] { typeof(T) });
		texture.transform.position = new Vector3(x, y, 0);
		texture.pixelInset = new Rect(-40, -40, 80, 80);
		return texture.GetComponent<T>();
	}

	/// <summary>A GUI text with its shadow child, as the in-game menu's texts are made.</summary>
	protected static T MenuText<T>(string name, Transform parent, float y) where T : MonoBehaviour
	{
		// The text shows its own name, and the Shadow child is a second GUIText under it. All menu
		// texts share x 0.4 and differ only in y.
		GUIText text = Make<GUIText>(name, parent, typeof(T));
		// Tests find these texts by hierarchy path, so the object name and the displayed text
		// start out the same.
		text.text = name;
		text.transform.position = new Vector3(0.4f, y, 0);
		Make<GUIText>("Shadow", text.transform);
		return text.GetComponent<T>();
	}

	/// <summary>
	/// Walks the slash-separated path one name at a time, reusing a child that already exists and
	/// creating a missing one. Later paths that share a prefix therefore grow the same tree.
	/// Components go only on the last object, and asking again for a path that already has them
	/// adds them a second time.
	/// </summary>
	protected static GameObject Part(string path, Transform root, params System.Type[] components)
	{
		Transform t = root;
		foreach (string name in path.Split('/'))
			t = t.Find(name) ?? Make(name, t).transform;
		foreach (System.Type c in components)
			t.gameObject.AddComponent(c);
		return t.gameObject;
	}

	static GameObject Limb(string path, Transform root)
	{
		GameObject limb = Part(path, root, typeof(SpriteRenderer), typeof(Rigidbody2D), typeof(HingeJoint2D));
		// Every limb starts kinematic, with hinge limits from -30 to 60 degrees.
		limb.rigidbody2D.isKinematic = true;
		limb.GetComponent<HingeJoint2D>().limits = new JointAngleLimits2D { min = -30, max = 60 };
		return limb;
	}

	/// <summary>The root's RagDoll with its body and hinged limbs under "Model".</summary>
	static RagDoll Doll(Transform root)
	{
		// The root must already carry a RagDoll and a Model/Body child, both made earlier by the
		// caller. Otherwise the GetComponent result or the Find result is null, and the next line
		// throws.
		RagDoll doll = root.GetComponent<RagDoll>();
		doll.body = root.Find("Model/Body").gameObject;
		doll.head = Limb("Model/Body/Head", root);
		doll.leftHand = Limb("Model/Body/LeftHand", root);
		doll.leftHandBottom = Limb("Model/Body/LeftHand/LeftHandBottom", root);
		doll.rightHand = Limb("Model/Body/RightHand", root);
		doll.rightHandBottom = Limb("Model/Body/RightHand/RightHandBottom", root);
		doll.leftLeg = Limb("Model/LeftLeg", root);
		doll.leftLegBottom = Limb("Model/LeftLeg/LeftLegBottom", root);
		doll.rightLeg = Limb("Model/RightLeg", root);
		doll.rightLegBottom = Limb("Model/RightLeg/RightLegBottom", root);
		return doll;
	}

	/// <summary>The player standing at x, the camera following it, the controls and the in-game menu.</summary>
	protected void BuildLevel(string sceneName = "Scene1", float x = 0)
	{
		// Set first, so the scene name is in place before any component, including AdManager,
		// exists.
		Application.loadedLevelName = sceneName;
		cam = MainCamera(typeof(AudioSource), typeof(CameraFollow), typeof(AdManager));
		follow = cam.GetComponent<CameraFollow>();
		// Camera limits of plus and minus 1000 cover every x the tests use.
		follow.minX = -1000;
		follow.maxX = 1000;
		follow.wantedSize = 5;
		follow.zoomSpeed = 1;

		// PlayerMove comes first in the Make call, so it is the one returned. The other components
		// sit on the same root object.
		player = Make<PlayerMove>("_Player", null, typeof(RagDoll), typeof(Animator), typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(CircleCollider2D));
		player.tag = "Player";
		player.transform.position = new Vector3(x, 0, 0);
		// A 1 by 2 box centred on the player puts its feet one unit below the centre.
		player.GetComponent<BoxCollider2D>().size = new Vector2(1, 2);
		anim = player.GetComponent<Animator>();
		anim.Play("Idle", 0);
		Transform p = player.transform;
		// Model/Body is created before Doll runs, which Doll's Find needs.
		Part("Model/Body", p, typeof(SpriteRenderer), typeof(Rigidbody2D), typeof(DragByTouch)).rigidbody2D.isKinematic = true;
		Part("Model/Body/Meat", p, typeof(SpriteRenderer)).renderer.enabled = false;
		Part("Model/Body/Wrench", p, typeof(SpriteRenderer));
		Part("Model/Body/WrenchMirror", p, typeof(SpriteRenderer));
		wrench = Part("Model/Body/RightHand/RightHandBottom/WrenchStrike", p, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(AudioSource), typeof(Weapon)).GetComponent<Weapon>();
		wrench.gameObject.layer = 13;
		Part("Model/RightLeg/RightLegDevice", p, typeof(SpriteRenderer));
		Part("Model/LeftLeg/RightLegDeviceMirror", p, typeof(SpriteRenderer));
		Part("Model/Body/LeftHand/LeftHandDevice", p, typeof(SpriteRenderer));
		Part("Model/Body/RightHand/LeftHandDeviceMirror", p, typeof(SpriteRenderer));
		Part("Model/Body/RobotDisplay", p, typeof(SpriteRenderer));
		Part("Model/Body/RobotDisplay/ProgressBarContainer/ProgressBar", p, typeof(SpriteRenderer));
		Part("Model/Body/Lamp", p, typeof(Light));
		ragDoll = Doll(p);
		Part("Model/Body/Head/Eye", p, typeof(SpriteRenderer));

		robot = Part("Robot", p, typeof(CircleCollider2D), typeof(AudioSource), typeof(RobotCollisionsBypass));
		robot.tag = "Robot";
		robot.layer = 9;
		// The robot's collider starts disabled, and the robot sits one unit left of and 1.5 units
		// above the player.
		robot.GetComponent<CircleCollider2D>().enabled = false;
		robot.transform.localPosition = new Vector3(-1, 1.5f, 0);
		Part("Robot/RobotSphere/RobotBarContainer/RobotBar", p, typeof(SpriteRenderer)).renderer.enabled = false;
		Part("Robot/Spotlight", p, typeof(Light));
		Part("Sounds/Steps/Step1", p, typeof(AudioSource));
		Part("Sounds/Steps/Step2", p, typeof(AudioSource));
		Part("Sounds/Strikes/Strike1", p, typeof(AudioSource));
		foreach (string sound in new[] { "Beep", "Jump", "RobotFly" })
			Part("Sounds/" + sound, p, typeof(AudioSource));
		// BoxDrag is a separate root object, not a child of the player.
		player.boxDrag = Make("BoxDrag");
		// The true argument includes renderers on inactive children, so every part of the model is
		// on the Player sorting layer.
		foreach (Renderer r in player.GetComponentsInChildren<Renderer>(true))
			r.sortingLayerName = "Player";

		gui = Make<GuiManager>("_GUI");
		Transform g = gui.transform;
		gui.fadingSpeed = 2;
		gui.jumpButton = Control<MobileButton>("JumpButton", g, 0.9f, 0.2f);
		gui.robotButton = Control<MobileButton>("RobotButton", g, 0.9f, 0.45f);
		gui.crouchButton = Control<MobileButton>("CrouchButton", g, 0.75f, 0.2f);
		gui.strikeButton = Control<MobileButton>("StrikeButton", g, 0.75f, 0.45f);
		gui.joystick = Control<Joystick>("Joystick", g, 0.15f, 0.2f);
		gui.fader = Make<GUITexture>("Fader", g);
		gui.saving = Control<GUITexture>("Saving", g, 0.95f, 0.95f);
		// The saving icon starts hidden.
		gui.saving.gameObject.SetActive(false);
		gui.loadingText = Make<GUIText>("LoadingText", g);

		// The menu button sits at y 0.95 and the menu text at 0.8. Inside the menu, Yes, No,
		// Restart and Hint are spaced 0.1 apart from 0.6 down to 0.3.
		InGameMenuButton button = MenuText<InGameMenuButton>("MenuButton", g, 0.95f);
		menuButton = button.gameObject;
		gui.inGameMenuButton = menuButton;
		InGameMenu inGameMenu = MenuText<InGameMenu>("InGameMenu", g, 0.8f);
		menu = inGameMenu.gameObject;
		// The button knows the menu and the GUI manager, and the No button knows the menu button
		// back. This lets opening hide the button and No bring it back.
		button.inGameMenu = menu;
		button.gm = gui;
		button.noButton = MenuText<InGameMenuNoButton>("No", menu.transform, 0.5f);
		button.noButton.gm = gui;
		button.noButton.menuButton = menuButton;
		MenuText<InGameMenuYesButton>("Yes", menu.transform, 0.6f).gm = gui;
		MenuText<InGameMenuRestartButton>("Restart", menu.transform, 0.4f).gm = gui;
		MenuText<InGameMenuHintButton>("Hint", menu.transform, 0.3f);

		// The camera follows the player's root transform. Its audio is started so a restart test
		// can watch the volume fall.
		follow.target = p;
		cam.audio.Play();
	}

	/// <summary>Sends the ground contact under the player, as the physics engine reports standing.</summary>
	protected void Ground(Collider2D floor = null)
	{
		// The contact point is two units below the player's centre, with an upward normal. When no
		// floor is given, Floor() supplies the shared one for both the collider and the contact.
		Vector3 at = player.transform.position;
		player.SendMessage("OnCollisionStay2D", new Collision2D(floor ?? Floor(), new ContactPoint2D(new Vector2(at.x, at.y - 2), Vector2.up, floor ?? Floor())));
	}

	protected static Hidence Locker(float x)
	{
		// The door collider starts disabled, and the door's Display is scaled to zero on x and y.
		Hidence spot = Make<Hidence>("Locker", null, typeof(BoxCollider2D));
		spot.transform.position = new Vector3(x, 0, 0);
		Make<BoxCollider2D>("Door", spot.transform).enabled = false;
		Make("Display", spot.transform.Find("Door"));
		spot.transform.Find("Door/Display").localScale = new Vector3(0, 0, 1);
		return spot;
	}

	/// <summary>A door as the levels build it: a root with the sound, the door and its trigger child.</summary>
	protected static BrokenDoor BrokenDoorRig()
	{
		GameObject root = Make("DoorRoot");
		Make<AudioSource>("Sound", root.transform);
		// The door sits under a root that also holds the Sound child. BrokenDoor gets a
		// BoxCollider2D but no trigger child.
		return Make<BrokenDoor>("Door", root.transform, typeof(BoxCollider2D));
	}

	protected static Door DoorRig()
	{
		GameObject root = Make("DoorRoot");
		Make<AudioSource>("Sound", root.transform);
		Door door = Make<Door>("Door", root.transform, typeof(BoxCollider2D));
		// The door's collider is 1 by 4, and its DoorTrigger child is named "GameObject".
		door.GetComponent<BoxCollider2D>().size = new Vector2(1, 4);
		Make<DoorTrigger>("GameObject", door.transform, typeof(BoxCollider2D));
		return door;
	}

	/// <summary>
	/// Made lazily once per test-class instance. xUnit creates a new instance for each test, so
	/// every test gets its own floor.
	/// </summary>
	BoxCollider2D floorCollider;

	protected BoxCollider2D Floor()
	{
		if (floorCollider == null)
		{
			// The floor is 1000 wide and 1 thick, centred at y -2.5, so its top is at y -2.
			floorCollider = Make<BoxCollider2D>("Floor");
			floorCollider.size = new Vector2(1000, 1);
			floorCollider.transform.position = new Vector3(0, -2.5f, 0);
		}
		return floorCollider;
	}

	/// <summary>Steps frames with the player standing on the floor from now on.</summary>
	protected void Walk(int frames)
	{
		// Replaces EngineLoop.Physics with a ground contact on every physics step. The hook stays
		// in place after Walk returns.
		EngineLoop.Physics = () => Ground();
		for (int i = 0; i < frames; i++)
			EngineLoop.Step();
	}

	/// <summary>An enemy as its prefab is made, facing right at x and patrolling between its points.</summary>
	protected EnemyAI Enemy(float x, params float[] points)
	{
		EnemyAI enemy = Make<EnemyAI>("Enemy", null, typeof(RagDoll), typeof(Animator), typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(CircleCollider2D), typeof(AudioSource));
		enemy.tag = "Enemy";
		enemy.gameObject.layer = 12;
		enemy.transform.position = new Vector3(x, 0, 0);
		enemy.GetComponent<BoxCollider2D>().size = new Vector2(1, 2);
		enemy.walkSpeed = 2;
		enemy.runSpeed = 4;
		// Only layer 0, Unity's Default layer, counts as floor.
		enemy.floorMask = 1 << 0;
		// Each patrol x becomes a path point that turns and waits with both values set to 1.
		enemy.pathPoints = new pathPoint[points.Length];
		for (int i = 0; i < points.Length; i++)
			enemy.pathPoints[i] = new pathPoint { pathPointX = points[i], turnAtPoint = 1, pathPointTime = 1 };
		Transform e = enemy.transform;
		SearchingPlayer eyes = Part("FieldOfReaction", e, typeof(SearchingPlayer), typeof(CircleCollider2D)).GetComponent<SearchingPlayer>();
		// Layer 2 is Unity's built-in Ignore Raycast layer, so the field of reaction does not
		// block rays.
		eyes.gameObject.layer = 2;
		// Both masks cover layers 0 and 8, which is the value 257.
		eyes.playerSeeRayHitMask = (1 << 0) | (1 << 8);
		eyes.playerHearRayHitMask = (1 << 0) | (1 << 8);
		Part("SilentKill", e, typeof(SilentKill), typeof(BoxCollider2D)).layer = 2;
		Part("Model/Body", e, typeof(SpriteRenderer), typeof(Rigidbody2D)).rigidbody2D.isKinematic = true;
		Part("Model/Body/Meat", e, typeof(SpriteRenderer)).renderer.enabled = false;
		Doll(e);
		Part("Model/Body/Head/Face", e, typeof(SpriteRenderer));
		Part("Model/Body/Head/Helm", e, typeof(SpriteRenderer), typeof(Rigidbody2D)).rigidbody2D.isKinematic = true;
		Part("Model/Body/LeftHand/LeftHandBottom/Rifle", e, typeof(SpriteRenderer), typeof(Rigidbody2D)).rigidbody2D.isKinematic = true;
		foreach (string sound in new[] { "Steps/Step1", "Jump", "HeadExplode", "Punch", "Huh" })
			Part("Model/Sounds/" + sound, e, typeof(AudioSource));
		// The bullets position is one unit right and half a unit up. Its direction child sits half
		// a unit back toward -x.
		enemy.bulletsPosition = Part("BulletsPosition", e);
		enemy.bulletsPosition.transform.localPosition = new Vector3(1, 0.5f, 0);
		Part("BulletsPosition/BulletsDirection", e).transform.localPosition = new Vector3(-0.5f, 0, 0);
		return enemy;
	}

	/// <summary>The prefabs that the scripts load by name.</summary>
	protected static void Prefabs()
	{
		Bullet bullet = Make<Bullet>("Bullet", null, typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(SpriteRenderer));
		// Each prefab is a live scene object registered under the name the scripts load.
		Resources.Add("Bullet", bullet.gameObject);
		Resources.Add("Rocket", Make<Rocket>("Rocket", null, typeof(Rigidbody2D), typeof(CircleCollider2D)).gameObject);
		Resources.Add("ShootFire", Make<ShootFire>("ShootFire").gameObject);
		Resources.Add("BloodFromBullet", Make<BloodFromBullet>("BloodFromBullet").gameObject);
		Resources.Add("BloodFromStrike", Make<SpriteRenderer>("BloodFromStrike").gameObject);
		Explosion explosion = Make<Explosion>("Explosion", null, typeof(CircleCollider2D));
		Resources.Add("Explosion", explosion.gameObject);
		// Burnmark1 to Burnmark3, one per index.
		for (int i = 1; i <= 3; i++)
			Resources.Add("Burnmark" + i, Make<SpriteRenderer>("Burnmark" + i).gameObject);
	}

	/// <summary>The trigger message that the physics engine sends when that collider meets the object.</summary>
	protected static void Trigger(Component on, Component collider, string message = "OnTriggerEnter2D")
	{
		// A collider passed in is sent as is. For any other component, the Collider2D that
		// GetComponent returns on its object is sent. A test that needs a particular collider,
		// such as an enemy's CircleCollider2D, passes it directly.
		on.SendMessage(message, collider is Collider2D c ? c : collider.GetComponent<Collider2D>());
	}

	/// <summary>The collision message that the physics engine sends, with one contact.</summary>
	protected static void Collide(Component on, Collider2D other, Vector2 point, Vector2 normal, string message = "OnCollisionEnter2D")
	{
		// The Collision2D carries the other collider both as the collider hit and inside its
		// single contact.
		on.SendMessage(message, new Collision2D(other, new ContactPoint2D(point, normal, other)));
	}
}
