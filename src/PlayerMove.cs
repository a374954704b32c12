/*
 * Drives a 2D platformer player and the small drone it carries. Update turns the keyboard, the
 * on-screen joystick and the mobile buttons into fields (h, v, jump, strike, crouch, drone
 * toggle). FixedUpdate then applies those fields as Rigidbody2D velocity, animator parameters,
 * ladder steps, crouch ceiling checks and wrench strikes. Toggling drone mode detaches the child
 * Robot with its own Rigidbody2D and points the camera at it until robotPossibleTime runs out,
 * after which RobotComebacking flies it home and docks it. hideInHidence and unhideInHidence walk
 * the player into and out of a hiding spot over several physics steps. Collision callbacks set
 * onGround and pushing, which FixedUpdate resets at its end, and call Die on hard landings or when
 * something crushes the player from above.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class PlayerMove : MonoBehaviour {

	public float walkSpeed = 4;
	public float runSpeed = 7;
	public float crouchSpeed = 3;
	/// <summary>
	/// Passed to AddForce once per jump, so it is a force and not a velocity.
	/// </summary>
	public float jumpSpeed = 170;
	/// <summary>
	/// Largest angle, in degrees, between a contact normal and straight up that CheckCollision
	/// still counts as ground.
	/// </summary>
	public float slopeLimit = 45;

	/// <summary>
	/// Horizontal drone speed; its vertical speed is 0.6 times this.
	/// </summary>
	public float robotSpeed = 5.5f;
	/// <summary>
	/// Units per second at which a returning drone moves back to RobotPosition, and also the rate
	/// at which the docked drone slides between its standing and crouch heights.
	/// </summary>
	public float robotComebackSpeed = 17;
	/// <summary>
	/// Added to the camera width when the camera starts following the drone, and subtracted again
	/// when the drone returns.
	/// </summary>
	public float robotCameraWidthOffset = 11;
	/// <summary>
	/// Added to the camera height on the same switches as robotCameraWidthOffset.
	/// </summary>
	public float robotCameraHeightOffset = -1.5f;
	/// <summary>
	/// Overwritten in Start with the drone's starting local y, which becomes its standing dock
	/// height.
	/// </summary>
	public float robotPositionY;

	/// <summary>
	/// Seconds from Die to the level reload; the fade starts 0.4 s earlier.
	/// </summary>
	public float dieOffset = 2f;
	/// <summary>
	/// Seconds after the latest strike before the wrench goes back to its carried look.
	/// </summary>
	public float hideWeaponTime = 10;

	/// <summary>
	/// Layers that the two upward rays test before a crouching player may stand or jump.
	/// </summary>
	public LayerMask crouchMask; 
	
	/// <summary>
	/// Flight time in wall-clock seconds; the remaining part of it sets the progress bar fraction.
	/// </summary>
	public double robotPossibleTime = 10;
	/// <summary>
	/// Seconds into a return after which RobotComebacking turns off the drone's collider and zeroes
	/// its velocity, so from then on the drone moves home only through MoveTowards.
	/// </summary>
	public double maxRobotComebackingTime = 3;

	/// <summary>
	/// Given to the camera's horizontalFixation in Start, and restored when the drone returns while
	/// the player is not on a ladder.
	/// </summary>
	[FormerlySerializedAs("currentHorisontalFixation")] public bool currentHorizontalFixation = true;
	/// <summary>
	/// Smallest change in ground height that CheckCollision passes on to the camera as a new
	/// floorOffset.
	/// </summary>
	[FormerlySerializedAs("accountedVerticalDelimeter")] public float accountedVerticalDelimiter = 0.5f;
	/// <summary>
	/// Height of one ladder step; each step moves the target lastLadderPosition up or down by this
	/// much.
	/// </summary>
	public float ladderClimbLength = 0.48f;
	/// <summary>
	/// Lerp factor per second toward the step target, so each step slows as it nears its end.
	/// </summary>
	public float climbSpeed = 0.2f;

	/// <summary>
	/// Local y of the docked drone while the player crouches, against robotPositionY when standing.
	/// </summary>
	public float robotCrouchPositionY = -0.2f;

	[HideInInspector]
	public bool hidden;
	[HideInInspector]
	public bool dead;
	[HideInInspector]
	public LadderTrigger ladder;
	[HideInInspector]
	public bool onLadder;
	[HideInInspector]
	public bool fake;
	
	public bool canRun = true;

	private GuiManager guiManager;
	private bool pushing = false;
	/// <summary>
	/// Vertical velocity is clamped to no lower than this on each physics step.
	/// </summary>
	private float maxFallingSpeed = -31;
	/// <summary>
	/// Set true by CheckCollision during collision callbacks and reset at the end of FixedUpdate
	/// unless the body is kinematic, so it reflects the contacts of the last physics step.
	/// </summary>
	private bool onGround = true;
	/// <summary>
	/// Edge latch for the drone key: it stays false until the key is released, so one press toggles
	/// robotLook once.
	/// </summary>
	private bool notRobotLookAgainKey = true;

	/// <summary>
	/// Horizontal input rebuilt on each Update; FixedUpdate snaps any nonzero value to -1 or 1 when
	/// walking.
	/// </summary>
	private float h = 0;
	private float v = 0;
	private bool jump = false;
	private bool strike = false;
	/// <summary>
	/// Crouch state the player asks for; crouching follows it in FixedUpdate, unless a ceiling
	/// forces it back on.
	/// </summary>
	private bool crouchingButton = false;
	private bool crouchKeyHeld;

	[HideInInspector]
	public Animator anim;

	private BoxCollider2D boxCollider;
	private CircleCollider2D circleCollider;

	/// <summary>
	/// Facing: 1 right, -1 left. It starts at 0, so the first CheckAndTurn always applies.
	/// </summary>
	private sbyte currentTurn = 0;
	/// <summary>
	/// World target for the current hide or unhide slide; Vector3.zero means no spot is set.
	/// </summary>
	private Vector3 positionForHidence = Vector3.zero;
	/// <summary>
	/// Local target of the drone during a hide or unhide; zero means none is set, and CheckAndTurn
	/// then leaves it alone.
	/// </summary>
	private Vector3 robotPositionForHidence = Vector3.zero;
	private bool robotLook = false;

	/// <summary>
	/// False from the first step of a flight until RobotComebacking docks the drone.
	/// </summary>
	private bool robotAtBase = true;
	
	/// <summary>
	/// Last ground height handed to the camera's floorOffset.
	/// </summary>
	private float currentFloorOffset;
	/// <summary>
	/// Cleared by a jump and set again only when jump input is released, so holding jump gives a
	/// single jump.
	/// </summary>
	private bool sayNoToSecondJump = true;
	/// <summary>
	/// Cleared by a strike and restored by SecondStrike 0.5 s later, which gives the strike
	/// cooldown.
	/// </summary>
	private bool sayNoToSecondStrike = true;

	private bool running = false;
	private float initialCameraWidth;
	[HideInInspector]
	public bool crouching = false;
	public bool blockInput = false;

	[HideInInspector]
	public CameraFollow playerCamera;
	private GameObject hidence;
	private Hidence hidenceScript;
	private GameObject WrenchRender;
	private GameObject WrenchMirror;
	private GameObject WrenchWeapon;
	private GameObject RightLegDeviceRender;
	private GameObject RightLegDeviceMirror;
	private GameObject LeftHandDeviceRender;
	private GameObject LeftHandDeviceMirror;
	private GameObject RobotDisplay;
	private GameObject RobotDisplayProgressBar;
	private GameObject Robot;
	private Transform RobotBody;
	/// <summary>
	/// Docked local position that returns aim at; turns, crouch height changes and hiding update
	/// it.
	/// </summary>
	private Vector3 RobotPosition;
	/// <summary>
	/// DateTime.Now is wall-clock time, so the flight and return timers are not slowed by
	/// Time.timeScale.
	/// </summary>
	private System.DateTime RobotLookStartTime;
	private System.DateTime RobotComeBackStartTime;
	private Transform RobotBar;
	private bool unhiding = false;
	private bool hiding = false;
	private System.DateTime lastStrikeTime;
	[HideInInspector]
	public bool silentKill;

	/// <summary>
	/// Player y when a hiding spot first opens; it becomes the exit height.
	/// </summary>
	private float yPosBeforeHidence;
	/// <summary>
	/// Target y of the current ladder step; a new step starts only when the player is within 0.01
	/// of it.
	/// </summary>
	private float lastLadderPosition;
	private bool climbing;
	private Joystick joystick;
	private MobileButton RobotLookButton;
	private MobileButton JumpButton;
	private MobileButton CrouchButton;
	private MobileButton StrikeButton;
	private RagDoll ragDoll;
	private AudioSource[] Steps;
	private AudioSource[] Strikes;
	/// <summary>
	/// Kept active only while pushing is true.
	/// </summary>
	public GameObject boxDrag;
	private bool robotComebacking = false;
	private AudioSource beepSound;
	private AudioSource jumpSound;
	private AudioSource robotFly;
	private GameObject robotLight;
	/// <summary>
	/// True when the last physics step fell faster than 25 units per second; the next ground
	/// contact then kills.
	/// </summary>
	private bool gonnaDieFromFalling = false;

	/// <summary>
	/// Caches child objects by fixed hierarchy paths and GUI objects by scene path, so all of these
	/// paths must exist before the first frame.
	/// </summary>
	private void Start () {
		anim = GetComponent<Animator>();
		boxCollider = GetComponent<BoxCollider2D>();
		circleCollider = GetComponent<CircleCollider2D>();
		WrenchRender = transform.FindChild("Model/Body/Wrench").gameObject;
		WrenchMirror = transform.FindChild("Model/Body/WrenchMirror").gameObject;
		WrenchWeapon = transform.FindChild("Model/Body/RightHand/RightHandBottom/WrenchStrike").gameObject;
		Robot = transform.FindChild("Robot").gameObject;
		RobotBar = Robot.transform.FindChild("RobotSphere").FindChild("RobotBarContainer").FindChild("RobotBar");
		RobotBody = Robot.transform.FindChild("RobotSphere");
		RightLegDeviceRender = transform.FindChild("Model/RightLeg/RightLegDevice").gameObject;
		RightLegDeviceMirror = transform.FindChild("Model/LeftLeg/RightLegDeviceMirror").gameObject;
		LeftHandDeviceRender = transform.FindChild("Model/Body/LeftHand/LeftHandDevice").gameObject;
		LeftHandDeviceMirror = transform.FindChild("Model/Body/RightHand/LeftHandDeviceMirror").gameObject;
		RobotDisplay = transform.FindChild("Model/Body/RobotDisplay").gameObject;
		RobotDisplayProgressBar = transform.FindChild("Model/Body/RobotDisplay/ProgressBarContainer/ProgressBar").gameObject;
		ragDoll = GetComponent<RagDoll>();

		// Because currentTurn starts at 0, this always applies the facing given by the scene's
		// localScale.x.
		CheckAndTurn((sbyte)transform.localScale.x);

		playerCamera = Camera.main.GetComponent<CameraFollow>();
		playerCamera.horizontalFixation = currentHorizontalFixation;

		robotLight = transform.FindChild("Robot/Spotlight").gameObject;

		Steps = transform.FindChild("Sounds/Steps").GetComponentsInChildren<AudioSource>();
		Strikes = transform.FindChild("Sounds/Strikes").GetComponentsInChildren<AudioSource>();
		beepSound = transform.FindChild("Sounds/Beep").GetComponent<AudioSource>();
		jumpSound = transform.FindChild("Sounds/Jump").GetComponent<AudioSource>();
		robotFly = transform.FindChild("Sounds/RobotFly").GetComponent<AudioSource>();

		// Records the standing dock height that crouch and hiding offsets are measured from.
		robotPositionY = Robot.transform.localPosition.y;

		// Starts the camera one width ahead in the facing direction; with width 3 and facing left,
		// it sits 3 units left of the player.
		playerCamera.transform.position = new Vector3(transform.position.x + playerCamera.width * transform.localScale.x, transform.position.y, playerCamera.transform.position.z);

		joystick = GameObject.Find("/_GUI/Joystick").GetComponent<Joystick>();
		RobotLookButton = GameObject.Find("/_GUI/RobotButton").GetComponent<MobileButton>();
		JumpButton = GameObject.Find("/_GUI/JumpButton").GetComponent<MobileButton>();
		CrouchButton = GameObject.Find("/_GUI/CrouchButton").GetComponent<MobileButton>();
		StrikeButton = GameObject.Find("/_GUI/StrikeButton").GetComponent<MobileButton>();

		// Kept so that lastWidth can be restored after a flight has widened the camera.
		initialCameraWidth = playerCamera.width;
		
		h = 0;
		v = 0;
		guiManager = GameObject.Find("_GUI").GetComponent<GuiManager>();


	}

	/// <summary>
	/// Gathers input each frame for FixedUpdate. h, v, running and jump reset first, so blocked
	/// input or death leaves them at zero; strike and crouchingButton are not reset and keep their
	/// last values.
	/// </summary>
	private void Update () {
		h = 0;
		v = 0;
		running = false;
		jump = false;

		if(!blockInput && !dead){
			if(Input.GetKey(KeyCode.RightArrow)){
				h = 1;
			}
			// Left overrides right, and down overrides up, when both are held, because the later
			// check writes last.
			if(Input.GetKey(KeyCode.LeftArrow)){
				h = -1;
			}
			if(Input.GetKey(KeyCode.UpArrow)){
				v = 1;
			}
			if(Input.GetKey(KeyCode.DownArrow)){
				v = -1;
			}

			// The joystick is read only on an axis the arrow keys left at zero.
			if(h == 0){
				h = joystick.position.x;
			}

			if(v == 0){
				v = joystick.position.y;
			}

			// Dead zone: a horizontal value between -0.3 and 0.3 counts as no input; v has no dead
			// zone here.
			if(h > -0.3f && h < 0.3f){
				h = 0;
			}

			// Crouch, run, jump and strike input are read only outside drone mode.
			if(!robotLook){
				if(CrouchButton.pressed || Input.GetKey(KeyCode.LeftShift)) {
					// One toggle a press: a held key or button does not flip crouch again.
					if(!crouchKeyHeld)
						crouchingButton = !crouchingButton;
					crouchKeyHeld = true;
				}else{
					crouchKeyHeld = false;
				}

				if(canRun){
					// Only a full push, magnitude above 0.99, runs; RightShift can also start a
					// run.
					if(h < -0.99f || h > 0.99f){
						running = true;
					}
					if(!running){
						running = Input.GetKey(KeyCode.RightShift);
					}
				}

				jump = Input.GetKey(KeyCode.Space);
				if(!jump)
					jump = JumpButton.pressed;
				// Releasing jump re-arms it; this is the only place sayNoToSecondJump is set back
				// to true.
				if(!jump)
					sayNoToSecondJump = true;

				strike = StrikeButton.pressed;
				if(!strike)
					strike = Input.GetKey(KeyCode.LeftControl);
			}

			// If the key is held when a return starts, the latch stays closed after the return
			// until the key is released.
			if(notRobotLookAgainKey && robotComebacking){
				notRobotLookAgainKey = false;
			}

			bool robotKey = RobotLookButton.pressed;
			if(!robotKey) {
				robotKey = Input.GetKey(KeyCode.RightControl);
			}

			if(!notRobotLookAgainKey && !robotKey) {
				notRobotLookAgainKey = true;
			}

			// Toggling is refused during a return and on a ladder.
			if(!robotComebacking && robotKey && notRobotLookAgainKey && !onLadder){
				// A held key toggles once; it has to be released before the next toggle.
				notRobotLookAgainKey = false;
				robotLook = !robotLook;
			}
		}
	}

	/// <summary>
	/// Applies the input from Update. In walking mode it handles the drone's return, ladders,
	/// hiding, crouch, jump, strike and velocity. In drone mode it starts the flight on its first
	/// step and then steers the drone until time runs out. The shared tail feeds the animator,
	/// checks falls, advances hiding slides and resets the contact flags.
	/// </summary>
	private void FixedUpdate () {
		if(!robotLook){
			// After death, the body's drone display shrinks to zero height and slides to x 0.24.
			if(dead){
				if(RobotDisplay.transform.localScale.y > 0){
					RobotDisplay.transform.localScale = Vector3.MoveTowards(RobotDisplay.transform.localScale, new Vector3(0, 0, 1), 4 * Time.deltaTime);
					if(RobotDisplay.transform.localPosition.x > 0.24f){
						RobotDisplay.transform.localPosition = Vector3.MoveTowards(RobotDisplay.transform.localPosition, new Vector3(0.24f, 0, 0), 2 * Time.deltaTime);
					}
				}
			}
			// While the drone is away, this branch skips all player movement, ladder and hiding
			// logic until RobotComebacking docks it.
			if(!robotAtBase){
				RobotComebacking();

			}else if(!dead){
				if(RobotDisplay.transform.localScale.y > 0){
					RobotDisplay.transform.localScale = Vector3.MoveTowards(RobotDisplay.transform.localScale, new Vector3(0, 0, 1), 4 * Time.deltaTime);
					if(RobotDisplay.transform.localPosition.x > 0.24f){
						RobotDisplay.transform.localPosition = Vector3.MoveTowards(RobotDisplay.transform.localPosition, new Vector3(0.24f, 0, 0), 2 * Time.deltaTime);
					}
				}
				if(!onLadder){
					// Any nonzero h becomes -1 or 1, so speed does not follow joystick tilt; an h
					// of 0.4 still walks at full walkSpeed.
					if(h < 0){
						h = -1;
						if(currentTurn == 1){
							CheckAndTurn(-1);
						}
					}else if(h > 0){
						h = 1;
						if(currentTurn == -1){
							CheckAndTurn(1);
						}
					}
				}
				if(!hidden){	
					bool startedClimbing = false;
					// Getting onto a ladder needs v above 0.75 at its bottom or below -0.75 at its
					// top.
					if(!onLadder && ladder){
						if(
							ladder.bottom && v > 0.75 ||
						    !ladder.bottom && v < -0.75
						){
							onLadder = true;
							HideWeapon();
							// Snaps to the ladder's x, and to 2.5 above its origin from the bottom
							// or 0.8 above it from the top.
							transform.position = new Vector3(ladder.GetPosition(), ladder.bottom?ladder.transform.position.y + 2.5f:ladder.transform.position.y + 0.8f, transform.position.z);
							if(ladder.right && currentTurn == -1){
								CheckAndTurn(1);
							}else if(!ladder.right && currentTurn == 1){
								CheckAndTurn(-1);
							}
							anim.SetTrigger("Climb");
							// Kinematic and parented to the ladder, so the player moves only
							// through the climb Lerp below.
							rigidbody2D.isKinematic = true;
							transform.parent = ladder.transform;
							// Clearing ladder matters: a non-null ladder while onLadder is true is
							// the exit signal in the next block.
							ladder = null;
							lastLadderPosition = transform.position.y;
							climbing = false;

							playerCamera.horizontalFixation = false;
							// Keeps the step logic below from running on the same step as the
							// entry.
							startedClimbing = true;
						}
					}
					
					// Exit happens when ladder is assigned again while the player is climbing.
					if(onLadder && ladder){
						onLadder = false;
						anim.SetTrigger("Unclimb");
						rigidbody2D.isKinematic = false;
						// The height at which the player leaves the ladder becomes the camera's
						// floor.
						currentFloorOffset = transform.position.y;
						playerCamera.floorOffset = currentFloorOffset;
						playerCamera.horizontalFixation = true;
						anim.SetBool("ClimbHeadDown", false);
						anim.SetBool("ClimbHeadUp", false);
						transform.parent = null;
					}else if(onLadder && !startedClimbing){
						// A new step starts only once the last one is within 0.01 of its target;
						// going up from y 5 sets the target to 5.48 with the default step length.
						if(Mathf.Abs(transform.position.y - lastLadderPosition) < 0.01){
							climbing = false;
							if(v > 0.1){
								climbing = true;
								lastLadderPosition += ladderClimbLength;
								anim.SetTrigger("Climb");
								anim.SetBool("ClimbHeadDown", false);
								anim.SetBool("ClimbHeadUp", true);
							}else if(v < -0.1){
								climbing = true;
								lastLadderPosition -= ladderClimbLength;
								anim.SetTrigger("Climb");
								anim.SetBool("ClimbHeadUp", false);
								anim.SetBool("ClimbHeadDown", true);
							}
						}

						// Crouch toggles made on the ladder are carried over, and the GUI button
						// is relit only on a change.
						if(crouching != crouchingButton){
							guiManager.LightCrouchButton(crouchingButton);
						}
						crouching = crouchingButton;

						// Each step covers the fraction climbSpeed * deltaTime of the remaining
						// gap.
						if(climbing){
							transform.position = Vector3.Lerp(transform.position, new Vector3(transform.position.x, lastLadderPosition, transform.position.z), climbSpeed * Time.deltaTime);
						}
					}else if(!onLadder){
						// Standing up or jumping from a crouch is refused when either of two
						// upward rays, 0.75 left and right of the center and 1.6 long, hits
						// crouchMask; crouch is then forced back on and the jump is dropped.
						if(crouching){
							if(!crouchingButton || jump){
								RaycastHit2D hit1 = Physics2D.Raycast((Vector2)transform.position - 0.75f * Vector2.right, Vector2.up, 1.6f, crouchMask);
								RaycastHit2D hit2 = Physics2D.Raycast((Vector2)transform.position + 0.75f * Vector2.right, Vector2.up, 1.6f, crouchMask);
								if(hit1.collider != null || hit2.collider != null){
									crouchingButton = true;
									jump = false;
								}
							}
						}

						if(crouching != crouchingButton){
							guiManager.LightCrouchButton(crouchingButton);
						}
						crouching = crouchingButton;

						// The docked drone follows the crouch height unless a return or a hide is
						// placing it.
						if(!robotComebacking && !hiding && !hidden){
							if(crouching){
								Robot.transform.localPosition = Vector3.MoveTowards(Robot.transform.localPosition, new Vector3(Robot.transform.localPosition.x, robotCrouchPositionY, Robot.transform.localPosition.z), Time.deltaTime * robotComebackSpeed);
								RobotPosition = Robot.transform.localPosition;
							}else{
								Robot.transform.localPosition = Vector3.MoveTowards(Robot.transform.localPosition, new Vector3(Robot.transform.localPosition.x, robotPositionY, Robot.transform.localPosition.z), Time.deltaTime * robotComebackSpeed);
								RobotPosition = Robot.transform.localPosition;
							}
						}

						// onGround comes from the last step's contacts, and sayNoToSecondJump
						// requires a release between jumps.
						if(onGround && jump && sayNoToSecondJump){
							rigidbody2D.AddForce(Vector2.up * jumpSpeed);
							sayNoToSecondJump = false;
							if(!crouching && !jumpSound.isPlaying){
								jumpSound.Play();
							}
						}
						float velocity = 0;
						// A crouched push averages over 1.5: with run 7 and crouch 3, (7 + 3) /
						// 1.5 gives about 6.67 per unit of h.
						if(crouching){
							if(pushing){
								velocity = (h * runSpeed + h * crouchSpeed) / 1.5f;
							}else{
								velocity = h * crouchSpeed;
							}
						}else if(pushing){
							velocity = h * runSpeed;
						}else if(running){
							velocity = h * runSpeed;
						}else{
							velocity = h * walkSpeed;
						}
						// Animator value HM: 2 when running upright, 1 when moving, 0 when still.
						if(running && !crouching){
							anim.SetFloat("HM", 2f);
						}else if(velocity != 0){
							anim.SetFloat("HM", 1f);
						}else{
							anim.SetFloat("HM", 0f);
						}
						anim.SetBool("Crouching", crouching);

						// The pulsing strike prompt keeps going only while silentKill is set and
						// the player crouches.
						if(guiManager.strikeButtonIsPulsing){
							if(!silentKill){
								guiManager.StopPulseStrikeButton();
							}else if(!crouching){
								guiManager.StopPulseStrikeButton();
							}
						}

						// A strike needs the 0.5 s cooldown, no pushing, empty clip lists on
						// animator layers 2 and 3, and layer 0 not playing SilentKill.
						if(sayNoToSecondStrike && !pushing &&
							strike &&
							anim.GetCurrentAnimationClipState(2).Length == 0 &&
							anim.GetCurrentAnimationClipState(3).Length == 0 &&
						    anim.GetCurrentAnimationClipState(0)[0].clip.name != "SilentKill"
						){
							// A silent kill stops horizontal motion and blocks input.
							if(silentKill && onGround){
								anim.SetTrigger("SilentKill");
								rigidbody2D.velocity = new Vector2(0, rigidbody2D.velocity.y);
								anim.SetFloat("HM", 0f);
								guiManager.StopPulseStrikeButton();
								blockInput = true;
							}else if(anim.GetCurrentAnimationClipState(0).Length != 0 && anim.GetCurrentAnimationClipState(0)[0].clip.name == "Idle"){
								anim.SetTrigger("StrikeIdle");
							}else{
								anim.SetTrigger("Strike");
							}
							// Swaps the carried wrench for the striking one until HideWeapon runs.
							WrenchRender.renderer.enabled = false;
							WrenchMirror.renderer.enabled = false;
							WrenchWeapon.renderer.enabled = true;

							lastStrikeTime = System.DateTime.Now;
							// Each strike schedules its own check, and only a check that finds
							// hideWeaponTime elapsed since the latest strike hides the wrench, so
							// repeated strikes extend how long it stays out.
							Invoke("HideWeaponAfterTime", hideWeaponTime);
							sayNoToSecondStrike = false;
							Invoke("SecondStrike", 0.5f);
							Invoke("StartShaking", 0.35f);
						}

						// On the ground, input sets the velocity directly; in the air the old
						// velocity decays and input adds to it.
						if(onGround){
							rigidbody2D.velocity = new Vector2(velocity, rigidbody2D.velocity.y);
						}else{
							// With an old velocity of 7 and input velocity 7: 6.79 + 4.67 = 11.46,
							// which is over runSpeed 7 and so is clamped to 7 times the facing.
							float velocityShouldBe = rigidbody2D.velocity.x * 0.97f + velocity / 1.5f;
							if(crouching){
								if(Mathf.Abs(velocityShouldBe) > crouchSpeed){
									// The clamp takes its sign from facing, not from the current
									// velocity.
									velocityShouldBe = crouchSpeed * currentTurn;
								}
							}else{
								if(Mathf.Abs(velocityShouldBe) > runSpeed){
									velocityShouldBe = runSpeed * currentTurn;
								}
							}
							rigidbody2D.velocity = new Vector2(velocityShouldBe, rigidbody2D.velocity.y);
						}
					}
				}else{
					// While hidden, unhiding starts here only from a touch that begins within 2.7
					// units of the spot and not on a GUI button.
					if(!blockInput && Input.touchCount > 0 && !guiManager.ButtonsHitTest(true)){
				       foreach(Touch touch in Input.touches){
				           if(touch.phase == TouchPhase.Began){
					            Vector3 screenToWorldPos = Camera.main.ScreenToWorldPoint(new Vector3(touch.position.x, touch.position.y, 0));
					            if(Vector2.Distance(screenToWorldPos, hidence.transform.position) < 2.7f){
					            	if(crouching != crouchingButton){
										guiManager.LightCrouchButton(crouchingButton);
									}
									crouching = crouchingButton;
									unhiding = true;
								}
						   }
					   }
				   }else{
						if(crouching != crouchingButton){
							guiManager.LightCrouchButton(crouchingButton);
						}
						crouching = crouchingButton;
				   }

				}
			}
		}else{
			// The player stands still while the drone flies.
			anim.SetFloat("HM", 0f);
			rigidbody2D.velocity = new Vector2(0, rigidbody2D.velocity.y);

			// First step of a flight: the drone gets its own weightless, non-rotating Rigidbody2D,
			// which is destroyed again when it docks.
			if(robotAtBase){
				guiManager.LightRobotButton(true);
				robotAtBase = false;
				// The camera target and size switch only if the camera was following the player;
				// lastWidth and lastTarget are set either way.
				if(playerCamera.target == transform){
					playerCamera.target = Robot.transform;
					playerCamera.width += robotCameraWidthOffset;
					playerCamera.height += robotCameraHeightOffset;
					playerCamera.horizontalFixation = false;
				}
				playerCamera.lastWidth = initialCameraWidth + robotCameraWidthOffset;
				playerCamera.lastTarget = Robot.transform;

				Robot.AddComponent<Rigidbody2D>();
				Robot.rigidbody2D.gravityScale = 0;
				Robot.rigidbody2D.fixedAngle = true;
				Robot.rigidbody2D.mass = 0.01f;
				Robot.GetComponent<CircleCollider2D>().enabled = true;
				RobotLookStartTime = System.DateTime.Now;
				// Unparenting lets the drone move independently of the player.
				Robot.transform.parent = null;
				if(!hidden){
					anim.SetBool("RobotLook", true);
				}
				RobotBar.renderer.enabled = true;
				if(!RobotDisplayProgressBar.renderer.enabled){
					RobotDisplayProgressBar.renderer.enabled = true;
				}
				HideWeapon();
				if(!robotFly.isPlaying){
					robotFly.Play();
				}
			}

			// The drone display on the body grows to full size and slides to x 0.96 unless the
			// player is hidden.
			if(!hidden){
				if(RobotDisplay.transform.localScale.y < 1){
					RobotDisplay.transform.localScale = Vector3.MoveTowards(RobotDisplay.transform.localScale, Vector3.one, 3.5f * Time.deltaTime);
					if(RobotDisplay.transform.localPosition.x < 0.96f){
						RobotDisplay.transform.localPosition = Vector3.MoveTowards(RobotDisplay.transform.localPosition, new Vector3(0.96f, 0, 0), 2.5f * Time.deltaTime);
					}
				}
			}

			// The flight continues while the elapsed wall-clock time is below robotPossibleTime.
			if(
			   	(System.DateTime.Now - RobotLookStartTime).TotalSeconds < robotPossibleTime
			){
				// Remaining drone time as a fraction of robotPossibleTime, from 1 down toward 0;
				// with 10 s allowed and 7.5 s used, 2.5 / 10 gives 0.25.
				float barScale = (float)((robotPossibleTime - (System.DateTime.Now - RobotLookStartTime).TotalSeconds) / robotPossibleTime);
				RobotBar.localScale = new Vector3(barScale, RobotBar.localScale.y, RobotBar.localScale.z);
				RobotDisplayProgressBar.transform.localScale = new Vector3(barScale, RobotDisplayProgressBar.transform.localScale.y, RobotDisplayProgressBar.transform.localScale.z);

				// Colors only move toward red during a flight; RobotComebacking resets them to
				// green. Above 0.55 the current color is left as it is.
				if(barScale < 0.25){
					((SpriteRenderer)RobotBar.renderer).color = Color.red;
					((SpriteRenderer)RobotDisplayProgressBar.renderer).color = Color.red;
				}else if(barScale < 0.55){
					((SpriteRenderer)RobotBar.renderer).color = Color.yellow;
					((SpriteRenderer)RobotDisplayProgressBar.renderer).color = Color.yellow;
				}

				// Drone and light face the direction of the last horizontal input; zero input
				// keeps the last facing.
				if(h < 0){
					Robot.transform.localScale = new Vector3(-1, 1, 1);
					if(robotLight){
						robotLight.transform.rotation = Quaternion.Euler(robotLight.transform.rotation.eulerAngles.x, 270, robotLight.transform.rotation.eulerAngles.z);
					}
				}else if(h > 0){
					Robot.transform.localScale = new Vector3(1, 1, 1);
					if(robotLight){
						robotLight.transform.rotation = Quaternion.Euler(robotLight.transform.rotation.eulerAngles.x, 90, robotLight.transform.rotation.eulerAngles.z);
					}
				}
				float currentH = h * robotSpeed;
				// Vertical speed is 0.6 of horizontal speed: with robotSpeed 5.5, full up input
				// gives 3.3.
				float currentV = v * robotSpeed * 0.6f;
				Robot.rigidbody2D.velocity = new Vector2(currentH, currentV);

				// Degrees per second for RotateTowards: the body tilts toward 15° when rising and
				// -40° when sinking, scaled by its x scale, and levels out otherwise.
				float slerpSpeed = 350f;
				if(v > 0.4f){
					RobotBody.localRotation = Quaternion.RotateTowards(RobotBody.localRotation, Quaternion.Euler(new Vector3(0f, 0f, 15f * RobotBody.localScale.x)), slerpSpeed * Time.deltaTime);
					if(robotLight){
						robotLight.transform.localRotation = Quaternion.RotateTowards(robotLight.transform.localRotation, Quaternion.Euler(new Vector3(-10, robotLight.transform.localEulerAngles.y, 0)), slerpSpeed * Time.deltaTime);
					}
				}else if(v < -0.4f){
					RobotBody.localRotation = Quaternion.RotateTowards(RobotBody.localRotation, Quaternion.Euler(new Vector3(0f, 0f, -40f * RobotBody.localScale.x)), slerpSpeed * Time.deltaTime);
					if(robotLight){
						robotLight.transform.localRotation = Quaternion.RotateTowards(robotLight.transform.localRotation, Quaternion.Euler(new Vector3(40, robotLight.transform.localEulerAngles.y, 0)), slerpSpeed * Time.deltaTime);
					}
				}else{
					RobotBody.localRotation = Quaternion.RotateTowards(RobotBody.localRotation, Quaternion.identity, slerpSpeed * Time.deltaTime);
					if(robotLight){
						robotLight.transform.localRotation = Quaternion.RotateTowards(robotLight.transform.localRotation, Quaternion.Euler(new Vector3(20, robotLight.transform.localEulerAngles.y, 0)), slerpSpeed * Time.deltaTime);
					}
				}
			}else{
				// Time is up: drone mode ends and the return starts on this same step.
				robotLook = false;
				Robot.audio.Play ();
				RobotComebacking();
			}
		}


		// Shared tail that runs in every mode, dead or alive.
		anim.SetFloat ("VM", Mathf.Abs(rigidbody2D.velocity.y));
		anim.SetBool ("Grounded", onGround);
		anim.SetBool ("Pushing", pushing);
		anim.SetBool ("WrenchVisible", WrenchWeapon.renderer.enabled);
		if(pushing){
			if(!boxDrag.activeSelf){
				boxDrag.SetActive(true);
			}
		}else{
			boxDrag.SetActive(false);
		}
		
		// Checked before the clamp below, so a body clamped at -31 still counts as a fatal fall;
		// -28 counts, -20 does not.
		if(rigidbody2D.velocity.y < -25f){
			gonnaDieFromFalling = true;
		}else{
			gonnaDieFromFalling = false;
		}

		if(rigidbody2D.velocity.y < maxFallingSpeed){
			rigidbody2D.velocity = new Vector2(rigidbody2D.velocity.x, maxFallingSpeed);
		}

		// hideInHidence and unhideInHidence are re-entered on each step until their slides arrive.
		if(!dead && !onLadder){
			if(hiding){
				hideInHidence(hidence);
			}
			if(unhiding){
				unhideInHidence();
			}
		}
		// Kinematic states such as ladders and hiding keep onGround; otherwise it must be renewed
		// by the next collision callbacks.
		if(!rigidbody2D.isKinematic){
			onGround = false;
		}
		pushing = false;
	}

	/// <summary>
	/// Hides the wrench only if no strike came after the one that scheduled this call.
	/// </summary>
	private void HideWeaponAfterTime(){
		if((System.DateTime.Now - lastStrikeTime).TotalSeconds >= hideWeaponTime){
			HideWeapon();
		}
	}

	private void StartShaking(){
		playerCamera.SingleShake();
	}
	private void SecondStrike(){
		sayNoToSecondStrike = true;
	}
	private void HideWeapon(){
		WrenchRender.renderer.enabled = true;
		WrenchMirror.renderer.enabled = true;
		WrenchWeapon.renderer.enabled = false;
	}

	/// <summary>
	/// Flips the player by setting localScale.x to wantedTurn and swaps the render and mirror
	/// variants of the wrench and devices. It puts the docked drone at negative local x when facing
	/// right and positive local x when facing left. It does nothing if the player already faces
	/// that way.
	/// </summary>
	public void CheckAndTurn(sbyte wantedTurn){
		if(currentTurn != wantedTurn){
			if(wantedTurn > 0){
				// When dead and turning right, as Die does, the device swap is skipped and the
				// drone's x scale is inverted instead.
				if(!dead){
					WrenchRender.SetActive(true);
					WrenchMirror.SetActive(false);
					RightLegDeviceRender.SetActive(true);
					RightLegDeviceMirror.SetActive(false);
					LeftHandDeviceRender.SetActive(true);
					LeftHandDeviceMirror.SetActive(false);
				}else{
					Robot.transform.localScale = new Vector3(-Robot.transform.localScale.x, Robot.transform.localScale.y, Robot.transform.localScale.z);
				}
				Robot.transform.localPosition = new Vector3(-Mathf.Abs(Robot.transform.localPosition.x), Robot.transform.localPosition.y, Robot.transform.localPosition.z);
				if(robotLight){
					robotLight.transform.rotation = Quaternion.Euler(robotLight.transform.rotation.eulerAngles.x, 90, robotLight.transform.rotation.eulerAngles.z);
				}
			}else{
				WrenchRender.SetActive(false);
				WrenchMirror.SetActive(true);
				RightLegDeviceRender.SetActive(false);
				RightLegDeviceMirror.SetActive(true);
				LeftHandDeviceRender.SetActive(false);
				LeftHandDeviceMirror.SetActive(true);
				Robot.transform.localPosition = new Vector3(Mathf.Abs(Robot.transform.localPosition.x), Robot.transform.localPosition.y, Robot.transform.localPosition.z);
				if(robotLight){
					robotLight.transform.rotation = Quaternion.Euler(robotLight.transform.rotation.eulerAngles.x, 270, robotLight.transform.rotation.eulerAngles.z);
				}
			}
			transform.localScale = new Vector3(wantedTurn, transform.localScale.y, transform.localScale.z);
			RobotPosition = Robot.transform.localPosition;
			// A pending hiding target for the drone takes the new side's x.
			if(robotPositionForHidence != Vector3.zero){
				robotPositionForHidence = new Vector3(RobotPosition.x, robotPositionForHidence.y, robotPositionForHidence.z);
			}
			currentTurn = wantedTurn;
		}
	}

	/// <summary>
	/// Runs on every FixedUpdate while the drone is away. The first call switches to return mode:
	/// the camera goes back, the drone is reparented, and the bars are reset and hidden. Each call
	/// then moves the drone toward RobotPosition and, once it is within 0.6, docks it and ends the
	/// return.
	/// </summary>
	void RobotComebacking(){
		if(!robotComebacking){
			robotComebacking = true;
			Robot.GetComponent<RobotCollisionsBypass>().robotComebacking = true;
			Robot.layer = 30;
			if(playerCamera.target == Robot.transform ){
				playerCamera.target = transform;
				playerCamera.width -= robotCameraWidthOffset;
				playerCamera.height -= robotCameraHeightOffset;
				if(!onLadder){
					playerCamera.horizontalFixation = currentHorizontalFixation;	
				}
			}else{
				playerCamera.ResetHeightAfterComebacking(-robotCameraHeightOffset);
			}
			playerCamera.lastTarget = transform;
			playerCamera.lastWidth = initialCameraWidth;
			RobotComeBackStartTime = System.DateTime.Now;
			// Reparenting makes the local RobotPosition the target, in the player's space.
			Robot.transform.parent = transform;
			RobotBody.localRotation = Quaternion.identity;
			RobotBar.renderer.enabled = false;
			RobotBar.localScale = new Vector3(1, RobotBar.localScale.y, RobotBar.localScale.z);
			((SpriteRenderer)RobotBar.renderer).color = new Color(0, 255, 0);

			RobotDisplayProgressBar.transform.localScale = new Vector3(1, RobotDisplayProgressBar.transform.localScale.y, RobotDisplayProgressBar.transform.localScale.z);
			((SpriteRenderer)RobotDisplayProgressBar.renderer).color = Color.green;
			RobotDisplayProgressBar.renderer.enabled = false;
			notRobotLookAgainKey = false;
			Robot.rigidbody2D.velocity = Vector2.zero;
			if(robotLight){
				robotLight.transform.localRotation = Quaternion.Euler(20, 90, 0);
			}
		}
		// After a timed-out flight, the body display blinks every 0.3 s of return: floor(t / 0.3)
		// even gives red, so 0–0.3 s is red and 0.3–0.6 s is white.
		if((System.DateTime.Now - RobotLookStartTime).TotalSeconds > robotPossibleTime){
			if(Mathf.Floor((float)(System.DateTime.Now - RobotComeBackStartTime).TotalSeconds / 0.3f) % 2 == 0){
				((SpriteRenderer)RobotDisplay.renderer).color = Color.red;
			}else{
				((SpriteRenderer)RobotDisplay.renderer).color = Color.white;
			}
		}
		
		if((System.DateTime.Now - RobotComeBackStartTime).TotalSeconds > maxRobotComebackingTime){
			Robot.GetComponent<CircleCollider2D>().enabled = false;
			Robot.rigidbody2D.velocity = Vector2.zero;
		}
		// While farther than 0.6, the drone faces its direction of travel; the light's world yaw
		// depends on currentTurn because the parent's scale flips it.
		if(Vector3.Distance(Robot.transform.localPosition, RobotPosition) > 0.6f) {
			if(RobotPosition.x < Robot.transform.localPosition.x){
				Robot.transform.localScale = new Vector3(-1, 1, Robot.transform.localScale.z);
				if(robotLight){
					if(currentTurn == 1){
						robotLight.transform.rotation = Quaternion.Euler(robotLight.transform.rotation.eulerAngles.x, 270, robotLight.transform.rotation.eulerAngles.z);
					}else{
						robotLight.transform.rotation = Quaternion.Euler(robotLight.transform.rotation.eulerAngles.x, 90, robotLight.transform.rotation.eulerAngles.z);
					}
				}
			}else{
				Robot.transform.localScale = new Vector3(1, 1, Robot.transform.localScale.z);
				if(robotLight){
					if(currentTurn == 1){
						robotLight.transform.rotation = Quaternion.Euler(robotLight.transform.rotation.eulerAngles.x, 90, robotLight.transform.rotation.eulerAngles.z);
					}else{
						robotLight.transform.rotation = Quaternion.Euler(robotLight.transform.rotation.eulerAngles.x, 270, robotLight.transform.rotation.eulerAngles.z);
					}
				}
			}
			Robot.transform.localPosition = Vector3.MoveTowards(Robot.transform.localPosition, RobotPosition, Time.deltaTime * robotComebackSpeed);

		}else{
			// Docking: robotAtBase turns true, which lets FixedUpdate resume player movement.
			guiManager.LightRobotButton(false);
			robotComebacking = false;
			robotAtBase = true;
			Robot.transform.localScale = new Vector3(1, Robot.transform.localScale.y, Robot.transform.localScale.z);
			if(robotLight){
				if(currentTurn == 1){
					robotLight.transform.rotation = Quaternion.Euler(robotLight.transform.rotation.eulerAngles.x, 90, robotLight.transform.rotation.eulerAngles.z);
				}else{
					robotLight.transform.rotation = Quaternion.Euler(robotLight.transform.rotation.eulerAngles.x, 270, robotLight.transform.rotation.eulerAngles.z);
				}
			}
			Robot.transform.localPosition = RobotPosition;
			// Removes the Rigidbody2D added at flight start, so each flight adds a fresh one.
			Destroy(Robot.rigidbody2D);
			Robot.GetComponent<RobotCollisionsBypass>().robotComebacking = false;
			Robot.GetComponent<RobotCollisionsBypass>().movingDirection  = true;
			anim.SetBool("RobotLook", false);
			Robot.GetComponent<CircleCollider2D>().enabled = false;
			((SpriteRenderer)RobotDisplay.renderer).color = Color.white;
			Robot.layer = 9;
			if(!robotFly.isPlaying){
				robotFly.Play();
			}
		}
	}

	/// <summary>
	/// Called first with the spot, then on every FixedUpdate while hiding is set. It walks the
	/// player to within 0.1 of the spot's x at the current speed, then opens the spot and, once it
	/// is opened, makes the body kinematic and slides it to positionForHidence. On arrival within
	/// 0.02 it moves renderers to the Objects sorting layer, turns off model lights and stores the
	/// exit targets.
	/// </summary>
	public void hideInHidence(GameObject hidenceInput){
		if(
			!robotLook &&
			!dead &&
			!onLadder
		){
			hiding = true;
			blockInput = true;
			hidence = hidenceInput;
			if(!hidenceScript){
				hidenceScript = hidence.GetComponent<Hidence>();
			}
			// The walk speed follows the same crouch and push rules as FixedUpdate, without
			// running.
			if( Mathf.Abs (hidence.transform.position.x - transform.position.x) > 0.1f ){
				float velocity = 0;
				if(crouching){
					if(pushing){
						velocity = (runSpeed + crouchSpeed) / 1.5f;
					}else{
						velocity = crouchSpeed;
					}
				}else if(pushing){
					velocity = runSpeed;
				}else {
					velocity = walkSpeed;
				}
				anim.SetFloat("HM", 1f);
				anim.SetBool("Crouching", crouching);
				if(hidence.transform.position.x < transform.position.x){
					if(currentTurn == 1){
						CheckAndTurn(-1);
					}
					rigidbody2D.velocity = new Vector2(-1 * velocity, rigidbody2D.velocity.y);
				}else{
					if(currentTurn == -1){
						CheckAndTurn(1);
					}
					rigidbody2D.velocity = new Vector2(velocity, rigidbody2D.velocity.y);
				}
			}else{
				// yPosBeforeHidence is taken only before the spot reports opened, so the height
				// from before the slide is kept.
				if(!hidenceScript.opened){
					yPosBeforeHidence = transform.position.y;
				}
				// Open is called on each step until the spot reports opened.
				hidenceScript.Open();
				if(hidenceScript.opened){
					circleCollider.enabled = false;
					boxCollider.enabled = false;
					rigidbody2D.isKinematic = true;
					hidenceScript.MakeShooting();
					hidenceScript.currentUsing = true;
					onGround = true;
					pushing = false;
					transform.position = Vector3.MoveTowards(transform.position, positionForHidence, Time.deltaTime * 2f);
					Robot.transform.localPosition = Vector3.MoveTowards(Robot.transform.localPosition, robotPositionForHidence, Time.deltaTime * 7f);
					anim.SetFloat("HM", 1f);
					if(
						Vector3.Distance(transform.position, positionForHidence) < 0.02f
					){
						Robot.transform.localPosition = robotPositionForHidence;
						RobotPosition = Robot.transform.localPosition;
						Renderer[] models = transform.GetComponentsInChildren<Renderer>(true);
						foreach(Renderer model in models){
							if(model.sortingLayerName == "Player"){
								model.sortingLayerName = "Objects";
							}
						}
						Light[] lights = transform.FindChild("Model").GetComponentsInChildren<Light>(true);
						foreach(Light l in lights){
							l.enabled = false;
						}
						blockInput = false;
						hidenceScript.Close();
						hiding = false;
						HideWeapon();
						hidden = true;
						anim.SetBool("Crouching", false);
						anim.SetFloat("HM", 0f);
						// Exit target: the same x at the floor height from before hiding.
						positionForHidence = new Vector3(transform.position.x, yPosBeforeHidence, transform.position.z);
						// The drone's exit target uses the opposite offset from the one
						// SetPositionForHidence adds.
						robotPositionForHidence = new Vector3(Robot.transform.localPosition.x, robotPositionY - hidenceScript.yRobotOffset, Robot.transform.localPosition.z);
					}
				}
			}
		}
	}
	/// <summary>
	/// Reverse of hiding, re-entered on each step while unhiding is set: opens the spot and slides
	/// back to positionForHidence. On arrival it restores colliders, physics, sorting layers and
	/// lights, and resets the targets to the spot's position plus yOffset for a later hide.
	/// </summary>
	public void unhideInHidence(){
		if(
			!robotLook &&
			!dead
		){
			blockInput = true;
			if(!hidenceScript){
				hidenceScript = hidence.GetComponent<Hidence>();
			}
			hidenceScript.Open();
			if(hidenceScript.opened){
				transform.position = Vector3.MoveTowards(transform.position, positionForHidence, Time.deltaTime * 2f);
				Robot.transform.localPosition = Vector3.MoveTowards(Robot.transform.localPosition, robotPositionForHidence, Time.deltaTime * 7f);
				anim.SetFloat("HM", 1f);
				anim.SetBool("Crouching", crouching);
				
				if(
					Vector3.Distance(transform.position, positionForHidence) < 0.02f
				){
					Robot.transform.localPosition = robotPositionForHidence;
					circleCollider.enabled = true;
					boxCollider.enabled = true;
					rigidbody2D.isKinematic = false;
					onGround = true;
					hidenceScript.UnMakeShooting();
					hidenceScript.currentUsing = false;
					RobotPosition = Robot.transform.localPosition;
					Renderer[] models = transform.GetComponentsInChildren<Renderer>(true);
					foreach(Renderer model in models){
						if(model.sortingLayerName == "Objects"){
							model.sortingLayerName = "Player";
						}
					}
					Light[] lights = transform.FindChild("Model").GetComponentsInChildren<Light>(true);
					foreach(Light l in lights){
						l.enabled = true;
					}
					hidenceScript.Close();
					hidenceScript.showDisplay();
					unhiding = false;
					blockInput = false;
					hidden = false;
					anim.SetFloat("HM", 0f);
					// The next hide enters from the spot's own position plus its yOffset.
					positionForHidence = new Vector3(hidence.transform.position.x, hidence.transform.position.y + hidenceScript.yOffset, transform.position.z);
					robotPositionForHidence = new Vector3(Robot.transform.localPosition.x, robotPositionY + hidenceScript.yRobotOffset, Robot.transform.localPosition.z);
					// Both are cleared on exit; the next hideInHidence call supplies a spot again.
					hidenceScript = null;
					hidence = null;
				}
			}
		}
	}

	/// <summary>
	/// Sets the entry targets before a hide: a world position for the player and a drone local y of
	/// robotPositionY plus yRobotOffset.
	/// </summary>
	public void SetPositionForHidence(Vector3 positionForHidenceInit, float yRobotOffset){
		positionForHidence = positionForHidenceInit;
		robotPositionForHidence = new Vector3(Robot.transform.localPosition.x, robotPositionY + yRobotOffset, Robot.transform.localPosition.z);
	}

	/// <summary>
	/// Zero targets mean no spot; CheckAndTurn skips the drone target while it is zero.
	/// </summary>
	public void UnsetPositionForHidence(){
		positionForHidence = Vector3.zero;
		robotPositionForHidence = Vector3.zero;
	}

	/// <summary>
	/// A positive time unblocks after that many seconds through Invoke; zero or less blocks until
	/// UnblockInput is called.
	/// </summary>
	public void BlockInput(float time = 0){
		blockInput = true;
		if(time > 0){
			Invoke("UnblockInput", time);
		}
	}

	public void UnblockInput(){
		blockInput = false;
	}

	/// <summary>
	/// Runs once per life. It switches to a ragdoll pushed by the given forces, turns a left-facing
	/// player right before flipping the joints, and points the camera at the ragdoll body with zero
	/// width.
	/// </summary>
	public void Die(float xForce = 0, float yForce = 0){
		if(!dead){
			blockInput = true;
			robotLook = false;
			dead = true;
			circleCollider.enabled = false;
			boxCollider.enabled = false;
			rigidbody2D.isKinematic = false;
			rigidbody2D.velocity = Vector2.zero;
			CancelInvoke("HideWeaponAfterTime");

			ragDoll.MakeRagDoll(xForce, yForce, false);
			if(currentTurn < 0){
				CheckAndTurn(1);
				ragDoll.FlipJoints();
			}

			playerCamera.target = ragDoll.body.transform;
			playerCamera.width = 0;

			anim.enabled = false;
			WrenchWeapon.GetComponent<BoxCollider2D>().enabled = false;
			WrenchWeapon.GetComponent<Weapon>().enabled = false;
			if(!fake){
				// Half-speed slow motion; Invoke delays count scaled time, so with dieOffset 2 the
				// fade begins after 1.6 scaled seconds, about 3.2 real seconds.
				Time.timeScale = 0.5f;
				Invoke("FadeIn", dieOffset - 0.4f);
				PlayerPrefs.SetInt("Reload", 1);
				Invoke("ReloadLevel", dieOffset);
				InGameMenuButton.enabledMenu = false;
			}
		}
	}

	private void FadeIn(){
		guiManager.Fade();
		guiManager.FadeMusic();
	}

	private void ReloadLevel(){
		// Time.timeScale is not reset by loading a scene, so normal speed is restored first.
		Time.timeScale = 1f;
		Application.LoadLevel(Application.loadedLevelName);
	}

	/// <summary>
	/// Both new and ongoing contacts are checked, so ground and push flags are renewed on each
	/// physics step while touching.
	/// </summary>
	private void OnCollisionEnter2D(Collision2D c) {
		CheckCollision(c);
	}
	private void OnCollisionStay2D(Collision2D c) {
		CheckCollision(c);
	}

	/// <summary>
	/// Random.Range with ints excludes its maximum, so every clip in Steps can be picked. Volume is
	/// 0.3 crouching, 1 running and 0.7 walking.
	/// </summary>
	public void StepSound(){
		AudioSource a = Steps[Random.Range(0, Steps.Length)];
		if(crouching){
			a.volume = 0.3f;
		}else if(running){
			a.volume = 1f;
		}else{
			a.volume = 0.7f;
		}
		a.Play();
	}	
	public void StrikeSound(){
		AudioSource a = Strikes[Random.Range(0, Strikes.Length)];
		a.Play();
	}
	public void BeepSound(){
		beepSound.Play();
	}
	/// <summary>
	/// Clears both the actual and the requested crouch, so the next FixedUpdate does not crouch
	/// again.
	/// </summary>
	public void StandUp(){
		crouching = false;
		crouchingButton = false;
		guiManager.LightCrouchButton(false);
	}

	/// <summary>
	/// Forces an early return from drone mode; does nothing when no flight is active.
	/// </summary>
	public void HardRobotComebacking(){
		if(robotLook){
			robotLook = false;
			Robot.audio.Play ();
			RobotComebacking();
		}
	}

	/// <summary>
	/// Sorts each contact. A point at or below the feet line, with its normal within slopeLimit of
	/// up, is ground. Any other contact is measured against the right vector to decide on pushing
	/// boxes or being crushed.
	/// </summary>
	private void CheckCollision(Collision2D c) {
		foreach(var contact in c.contacts){
			float angle = Vector2.Angle(Vector2.up, contact.normal);
			// Feet line: half of the box height plus the circle radius below the center; box
			// height 2 and radius 0.5 put it 1.25 below.
			if(contact.point.y <= transform.position.y - (boxCollider.size.y + circleCollider.radius) / 2 && angle <= slopeLimit){
				onGround = true;
				if(gonnaDieFromFalling){
					// A landing after a fall marked fatal kills, throwing the ragdoll toward the
					// facing side and down.
					Die(4000 * currentTurn, -7000);
				}
				// Standing on an Elevator parents the player to it; stepping onto anything else
				// afterwards unparents and resets the floor height.
				if(c.gameObject.tag == "Elevator"){
					playerCamera.horizontalFixation = false;
					transform.parent = c.transform;
				}else if(transform.parent && transform.parent.tag == "Elevator"){
					playerCamera.horizontalFixation = true;
					currentFloorOffset = transform.position.y;
					playerCamera.floorOffset = currentFloorOffset;
					transform.parent = null;
				}
				if(currentFloorOffset != transform.position.y){
					// The camera floor height follows only changes larger than
					// accountedVerticalDelimiter, and not those caused by standing on boxes.
					if(Mathf.Abs (currentFloorOffset - transform.position.y) > accountedVerticalDelimiter && contact.collider.gameObject.tag != "Boxes"){
						currentFloorOffset = transform.position.y;
						playerCamera.floorOffset = currentFloorOffset;
					}
				}
			}else{
				angle = Vector2.Angle(Vector2.right, contact.normal);
				// A near-horizontal contact, within about 5 degrees, on the side matching both
				// facing and horizontal motion counts as pushing when the object is tagged Boxes;
				// continue then skips the crush test for it.
				if(
				   ((angle <= 5 || angle >= 355) && currentTurn == -1 && rigidbody2D.velocity.x < 0) || 
				   (angle <= 185 && angle >= 175 && currentTurn == 1 && rigidbody2D.velocity.x > 0)
				){
					if(contact.collider.gameObject.tag == "Boxes" && !robotLook){
						HideWeapon();
						pushing = true;
						continue;
					}
				}
				// A roughly vertical contact, 65 to 115 degrees from the right vector, with a box
				// or elevator at or above the player's center kills by crushing.
				if(
					(angle >= 65 && angle <= 115 ) || 
					(angle >= 245 && angle <= 295 )
				){
					if( contact.collider.gameObject.tag == "Boxes" || contact.collider.gameObject.tag == "Elevator"){
						if(contact.point.y >= transform.position.y){
							Die(3000 * currentTurn, -8000);
						}
					}
				}
			}
		}
	}
}
