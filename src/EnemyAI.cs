/*
 * Drives a 2D enemy through patrol, chase and attack. Timers started in Start call SearchPlayer
 * every reactionRate seconds and CheckFloor every checkingFloorRate seconds. SearchPlayer switches
 * between patrolling and followingPlayer and picks a target x. FixedUpdate walks toward that
 * target through MoveToPoint and reacts once per arrival, guarded by firstReachPoint. Follow-up
 * actions are scheduled and cancelled by name with Invoke, so the flags and the pending
 * invocations together hold the state. Die cancels every timer and hands the body to the ragdoll.
 */
using UnityEngine;
using UnityEngine.Serialization;

[System.Serializable]
public class pathPoint{
	public float pathPointX;
	public float turnAtPoint;
	public float pathPointTime = 1f;
}

public class EnemyAI : MonoBehaviour {

	public pathPoint[] pathPoints;
	public bool rifle;
	public bool rocketeer;
	public bool helm;
	/// <summary>
	/// Besides raising draw order in Start, this value also delays the first SearchPlayer call by
	/// that many seconds.
	/// </summary>
	public int sortingLayer;
	public LayerMask floorMask;
	[FormerlySerializedAs("startPatroolingOffset")] public float startPatrollingOffset;
	public GameObject bulletsPosition;
	public bool standAtPoint;
	public bool isAlwaysRun;


	public float reactionRate = 0.6f;
	public float walkSpeed = 40000f;
	public float runSpeed = 65000f;
	public float maxCloserDistance = 5.5f;
	public float minCloserDistance = 3f;
	public float lostCoolDown = 5f;
	public float strikeForce = 8000f;
	public float shootDelay = 2f;
	public float shootDelayAfterStrike = 0.2f;
	public float shootRate = 2f;
	public float strikePossibility = 0.3f;
	public float slopeLimit = 45f;
	public float checkingFloorRate = 0.2f;
	public float jumpSpeed = 3500f;
	public float bulletSpeed = 20f;

	/// <summary>
	/// Index of the next patrol stop; it advances as soon as a stop is reached, so
	/// ComebackPatrolling resumes at the following one.
	/// </summary>
	private int currentPoint;
	private float aimingAngleForAnimator = 0.5f; //0.5 - straight, 1 - 180, 0 - 0
	private float currentPointToMove;
	[HideInInspector]
	public bool patrolling;
	private bool followingPlayer;
	private bool tryLosingPlayer;
	/// <summary>
	/// Set once the current target is reached and cleared by NewPointToMove, so FixedUpdate handles
	/// each arrival only once.
	/// </summary>
	private bool firstReachPoint;
	private bool dontMove;
	private float hm;
	private bool running;
	private bool crouch;
	private bool onPoint;
	/// <summary>
	/// Facing as 1 or -1, kept equal to localScale.x by Flip and used as the sign of movement.
	/// </summary>
	private sbyte currentTurn;
	private SearchingPlayer searchingPlayer;
	private Transform player;
	private float edge; //coordinate - edge for moving to player
	private Vector2 lastSeenPlayerPosition = Vector2.zero;
	private float curAimingAngleForAnimator = 0.5f;
	private Animator anim;
	private bool onGround;
	private BoxCollider2D boxCollider;
	private CircleCollider2D circleCollider;
	/// <summary>
	/// While set, a close enemy always strikes; CheckBox sets it and NotOnlyStrikes clears it 5
	/// seconds later.
	/// </summary>
	private bool onlyStrikes;
	[HideInInspector]
	public GameObject hidence;
	private GameObject oldHidence; //when player leave hidence, enemy try find him there again
	private RagDoll ragDoll;
	private AudioSource[] Steps;
	private AudioSource jumpSound;
	private AudioSource headExplodeSound;
	private AudioSource punchSound;
	private AudioSource huhSound;
	private bool dead;

	private void Start () {
//		set target
		player = GameObject.Find ("_Player").transform;

//		start to patrol
		patrolling = false;
		followingPlayer = false;

		tryLosingPlayer = false;

		running = isAlwaysRun;
		
		boxCollider = GetComponent<BoxCollider2D>();
		circleCollider = GetComponent<CircleCollider2D>();
		
		onPoint = false;

		currentPoint = 0;
		currentTurn = (sbyte)transform.localScale.x;

		Invoke ("StartPatrolling", startPatrollingOffset);

		// The first search waits reactionRate plus sortingLayer seconds (0.6 + 2 = 2.6 with
		// sortingLayer 2); later searches run every reactionRate.
		InvokeRepeating ("SearchPlayer", reactionRate + sortingLayer, reactionRate);
		InvokeRepeating ("CheckFloor", checkingFloorRate, checkingFloorRate);
		
		anim = GetComponent<Animator>();
	
		searchingPlayer = GetComponentInChildren<SearchingPlayer>();

		if(rocketeer){
			rifle = true;
		}
		anim.SetBool ("Rifle", rifle);

//		change sorting layer
		if(sortingLayer > 0){
			Renderer[] renderers = GetComponentsInChildren<Renderer>();
			int rendersCounter = renderers.Length;
			foreach(Renderer rend in renderers){
				// Every renderer is raised by sortingLayer times the renderer count; for example,
				// 10 renderers with sortingLayer 2 add 20 to each order.
				rend.sortingOrder += sortingLayer * rendersCounter;
			}
		}


		
		anim.SetBool("Aiming", false);

		onGround = true;
		ragDoll = GetComponent<RagDoll>();

		Steps = transform.FindChild ("Model/Sounds/Steps").GetComponentsInChildren<AudioSource>();
		jumpSound = transform.FindChild ("Model/Sounds/Jump").GetComponent<AudioSource>();
		headExplodeSound = transform.FindChild ("Model/Sounds/HeadExplode").GetComponent<AudioSource>();
		punchSound = transform.FindChild ("Model/Sounds/Punch").GetComponent<AudioSource>();
		huhSound = transform.FindChild ("Model/Sounds/Huh").GetComponent<AudioSource>();


	}

	/// <summary>
	/// Needs at least one path point; this only sets the target, and FixedUpdate does the walking.
	/// </summary>
	public void StartPatrolling(){
		//set point
		NewPointToMove(pathPoints[currentPoint].pathPointX);

		patrolling = true;
	}
	
	void FixedUpdate () {

		// Cleared every step; MoveToPoint sets 1 for walking or 2 for running, so it stays 0 while
		// standing.
		hm = 0;
		
		if(patrolling){

			//check if enemy reach point
			if(!firstReachPoint && MoveToPoint()){
				//if reach

				firstReachPoint = true;

				//wait and go to next point
				if(pathPoints.Length > 1){
					// GoToNextPoint reads currentPoint after the increment below, so it targets
					// the following stop. With a single point nothing is scheduled and the enemy
					// stays put.
					Invoke ("GoToNextPoint", pathPoints[currentPoint].pathPointTime);
				}

				//turn to point turn direc
				if(transform.localScale.x != pathPoints[currentPoint].turnAtPoint){
					Flip ();
				}
				//new point to move
				currentPoint++;
				if(currentPoint == pathPoints.Length){
					currentPoint = 0;
				}

			}


			aimingAngleForAnimator = 0.5f;
			anim.SetBool ("Aiming", false);


		}else if(followingPlayer && !firstReachPoint && MoveToPoint()){

			firstReachPoint = true;

			//reset edge if enemy is not standing on it
			if(edge != 0){
				if(edge != transform.position.x){
					edge = 0;
				}
			}

			//turn to player
			if(player.position.x > transform.position.x && currentTurn == -1 || player.position.x < transform.position.x && currentTurn == 1){
				Flip ();
			}

			// Arriving during a chase starts the shot timer; MoveToPoint cancels it if the enemy
			// has to move before it fires.
			Invoke ("Shoot", shootDelay);
		}


		anim.SetFloat("HM", hm);

		if(searchingPlayer.seeingPlayer){
			lastSeenPlayerPosition = player.position;
			searchingPlayer.getCurrentSeeingAngle();
			float currentSeeingAngle; //-22.5 - 22.5
			// A seeingAngle above half the field of view is shifted by -360, so angles just below
			// 360 become small negatives.
			if(searchingPlayer.seeingAngle < searchingPlayer.fieldOfView/2){
				currentSeeingAngle = searchingPlayer.seeingAngle;
			}else{
				currentSeeingAngle = searchingPlayer.seeingAngle - 360;
			}
			
			// Maps the angle into 0..1: with a 45-degree field, 22.5 gives 0, 0 gives 0.5 and
			// -22.5 gives 1.
			aimingAngleForAnimator = (searchingPlayer.fieldOfView/2 - currentSeeingAngle)/searchingPlayer.fieldOfView;
		}

		if(curAimingAngleForAnimator != aimingAngleForAnimator){
			// Eases by Time.deltaTime per step, so a full 0-to-1 swing takes about one second.
			curAimingAngleForAnimator = Mathf.MoveTowards(curAimingAngleForAnimator, aimingAngleForAnimator, Time.deltaTime);
		}
		
		anim.SetFloat("AimingAngle", curAimingAngleForAnimator);
		anim.SetFloat ("VM", Mathf.Abs (rigidbody2D.velocity.y));
		anim.SetBool ("Grounded", onGround);

		// Reset after use; CheckCollision sets it again on each contact that counts as floor, so
		// Grounded follows the latest contacts.
		onGround = false;
		
		anim.SetBool ("Crouch", crouch);
			
	}

	private void CheckFloor (){
		// The ray points along the facing with this downward slope; the shallower slope used while
		// running reaches floor farther ahead.
		float offsetY = -1.3f;
		if(running){
			offsetY = -0.7f;
		}

		// Only colliders in floorMask within 25 units count, and no hit means no floor ahead.
		RaycastHit2D floor = Physics2D.Raycast(transform.position, new Vector2(transform.localScale.x, offsetY), 25, floorMask);
		if(floor.collider != null){
			//check if floor is box
			if(floor.collider.tag == "Boxes"){
				//check if it at x in coridor
				float boxPositionX = floor.collider.transform.position.x;
				// The cast assumes every collider tagged Boxes is a BoxCollider2D; any other type
				// throws here.
				float sizeOfBoxX = ((BoxCollider2D)floor.collider).size.x / 2;
				float distBetBoxYPlusHalfSize = transform.position.y - floor.collider.transform.position.y;
				// Jumps only when all three hold: the enemy is still heading somewhere, the target
				// lies at or past the box's near edge, and the enemy's centre is above the box
				// centre by less than half its own collider height plus circle radius.
				if(!onPoint){

					//check if we are under box to move!!
					if((boxPositionX < transform.position.x && currentPointToMove <= boxPositionX + sizeOfBoxX) ||
					   (boxPositionX > transform.position.x && currentPointToMove >= boxPositionX - sizeOfBoxX)){

						if(distBetBoxYPlusHalfSize > 0){
						
							if(distBetBoxYPlusHalfSize < (boxCollider.size.y + circleCollider.radius)/2){
								Jump();
							}
						}
					}		
				}
			}
		}else{
			//no floor ahead - stop at the edge
			Stop();
			// The stop position is kept as edge, which later forces strikes at close range.
			edge = transform.position.x;

		}

	}

	private void Jump(){
		//jump
		if(onGround){
			// The force needs ground contact, but the sound below plays on every call unless it is
			// already playing.
			rigidbody2D.AddForce(Vector2.up * jumpSpeed);
		}
		//check if dont play sound
		if(!jumpSound.isPlaying){
			jumpSound.Play();
		}

	}

	private bool MoveToPoint(){
		// While dontMove or standAtPoint is set, this returns false without moving, so the arrival
		// branches in FixedUpdate never run.
		if(!dontMove && !standAtPoint){
		onPoint = false;
		//to point
		//need define point, cause zero value missed
		if(Mathf.Abs(transform.position.x - currentPointToMove) < 0.1f) {
			
			//reset force
			rigidbody2D.velocity = new Vector2(0, rigidbody2D.velocity.y);
			
			// Being within 0.1 units counts as arrival, and the method keeps returning true on
			// every call while the enemy stays there. Moving away cancels any pending shot.
			onPoint = true;
			return true;
		}else{

			CancelInvoke("Shoot");
			anim.SetBool ("Aiming", false);
			aimingAngleForAnimator = 0.5f;


			if(running){
				hm = 2;
				//set force to run
				rigidbody2D.velocity = new Vector2(currentTurn * runSpeed, rigidbody2D.velocity.y);
			}else{
				hm = 1;
				//set force to walk
				rigidbody2D.velocity = new Vector2(currentTurn * walkSpeed, rigidbody2D.velocity.y);
			}

			//flip
			if(currentPointToMove > transform.position.x && currentTurn == -1){
				Flip();
			}else if(currentPointToMove < transform.position.x && currentTurn == 1){
				Flip();
			}
		}
		}
		return false;
	}

	public void Stop(){
		//stop moving
		NewPointToMove(transform.position.x);
		//reset force
		rigidbody2D.velocity = new Vector2(0, rigidbody2D.velocity.y);
	}

	public void Flip(){
		transform.localScale = new Vector3(-currentTurn, transform.localScale.y, transform.localScale.z);
		currentTurn = (sbyte)transform.localScale.x;
	}

	private void GoToNextPoint(){
		NewPointToMove(pathPoints[currentPoint].pathPointX);
		patrolling = true;
	}

	private void CheckBox(Collider2D box){
		// Sends the enemy running to the box's x in chase mode, clears pending patrol timers and
		// opens a 5-second strikes-only window.
		NewPointToMove(box.transform.position.x);
		patrolling = false;
		followingPlayer = true;
		running = true;
		tryLosingPlayer = true;

		//length of strikes session
		onlyStrikes = true;

		CancelInvoke ("GoToNextPoint");
		CancelInvoke ("ComebackPatrolling");
		CancelInvoke ("LastCheck");
		Invoke ("NotOnlyStrikes", 5f);
	}

	public void SearchPlayer(){
		//function need to check is player on view
		
		searchingPlayer.CheckPlayer();
		// Any sight or hearing puts the enemy in chase mode. The patrolling checks inside this
		// branch see the state from before this call, so they mark the first detection.
		if(searchingPlayer.seeingPlayer || searchingPlayer.hearingPlayer){
			
			running = true;
			CancelInvoke ("GoToNextPoint");
			CancelInvoke ("ComebackPatrolling");
			CancelInvoke ("LastCheck");
			if(patrolling){

				Stop();

				if(!huhSound.isPlaying){
					huhSound.Play();
				}
			}

			
			if(searchingPlayer.seeingPlayer){
				anim.SetBool ("Aiming", true);
				
				// On first sighting the aim snaps instead of easing, and the first shot is
				// scheduled.
				if(patrolling){
					lastSeenPlayerPosition = player.position;
					//calculate angle, to make animation right
					//set to -22.5 - 22.5, make those coordinates 0 - 45
					float currentSeeingAngle; //-22.5 - 22.5
					if(searchingPlayer.seeingAngle < searchingPlayer.fieldOfView/2){
						currentSeeingAngle = searchingPlayer.seeingAngle;
					}else{
						currentSeeingAngle = searchingPlayer.seeingAngle - 360;
					}
					
					aimingAngleForAnimator = (searchingPlayer.fieldOfView/2 - currentSeeingAngle)/searchingPlayer.fieldOfView;
					//for animation update
					curAimingAngleForAnimator = aimingAngleForAnimator;


					Invoke ("Shoot", shootDelay);


				}
				
			}else{
				
				//flip for player
				if(transform.position.x > player.position.x && transform.localScale.x == 1 || transform.position.x < player.position.x && transform.localScale.x == -1){
					// When only hearing the player, the enemy turns to face them; if it is already
					// chasing, a turn restarts the shot delay.
					Flip ();
					if(!patrolling){
						CancelInvoke("Shoot");
						Invoke("Shoot", shootDelay);
					}
				}
				
				aimingAngleForAnimator = 0.5f;
				anim.SetBool ("Aiming", false);

				//check in case hearing box
				if(searchingPlayer.seeingBox){
					CheckBox(searchingPlayer.seeingBox);
				}
			}
			
			//check distance - move to player or backward, then try attack, strike
			//move to closer if player too far
			if(Mathf.Abs(player.position.x - transform.position.x) > maxCloserDistance ){
				aimingAngleForAnimator = 0.5f;
				anim.SetBool ("Aiming", false);

					// Too far: move to a point midway between min and max from the player on this
					// side; with the defaults that is 4.25 units away.
					if(player.position.x > transform.position.x)
						NewPointToMove(player.position.x - (maxCloserDistance + minCloserDistance) / 2f);
					else
						NewPointToMove(player.position.x + (maxCloserDistance + minCloserDistance) / 2f);
				CancelInvoke("Shoot");

			}else if(Mathf.Abs(player.position.x - transform.position.x) < minCloserDistance){
				//strike to player

				if(onlyStrikes || edge != 0 || Random.Range(0.0f, 1.0f) < strikePossibility)
				{
					// Strikes always during a strikes-only window or at a recorded edge, and
					// otherwise with chance strikePossibility (30% by default).
					Strike ();

					CancelInvoke ("Shoot");
					
					// Shoot fires only if the player is seen, and then keeps repeating.
					Shoot ();
					
				}else{
					aimingAngleForAnimator = 0.5f;
					anim.SetBool ("Aiming", false);
					// Otherwise the enemy backs off to the standing distance. For example, with
					// the player at 10 and the enemy at 8, the target becomes 10 - 4.25 = 5.75.
					if(player.position.x > transform.position.x)
						NewPointToMove(player.position.x - (maxCloserDistance + minCloserDistance) / 2f);
					else
						NewPointToMove(player.position.x + (maxCloserDistance + minCloserDistance) / 2f);
				}
				
			}
			
			// Makes sure a seen player has a shot pending, since the branches above may have
			// cancelled it.
			if(searchingPlayer.seeingPlayer && !IsInvoking("Shoot")){
				Invoke ("Shoot", shootDelay);
			}


			patrolling = false;
			followingPlayer = true;
			tryLosingPlayer = true;


		}else{

			//has box info, - follow to box self
			if(!patrolling && searchingPlayer.seeingBox){
				// When nothing is detected, a seen box or a newly used hiding place is checked
				// first. Otherwise losing the player schedules one LastCheck and one return to
				// patrol.
				CheckBox(searchingPlayer.seeingBox);
			}else if(!patrolling && hidence && hidence != oldHidence && hidence.GetComponent<Hidence>().currentUsing){ //if player left hidence

				//stop for a while
				Stop();
				//mark hidence as checked
				oldHidence = hidence;
				aimingAngleForAnimator = 0.5f;
				anim.SetBool ("Aiming", true);
				//shoot to hidence
				Invoke ("ShootHidence", 0.35f);
			}else if(tryLosingPlayer){

				// Clearing tryLosingPlayer below means this pair is scheduled only once per loss
				// of contact; later misses only keep a single return pending.
				Invoke ("LastCheck", 2f);
				tryLosingPlayer = false;

			


				Invoke ("ComebackPatrolling", lostCoolDown);

			}else if(!patrolling && !IsInvoking("ComebackPatrolling")){
				Invoke ("ComebackPatrolling", lostCoolDown);
			}
		}
		
	}

	public void SearchPlayerReinvoke(){
		// Runs a check now and restarts the timer, so the next check comes a full reactionRate
		// later.
		SearchPlayer();
		CancelInvoke("SearchPlayer");
		InvokeRepeating ("SearchPlayer", reactionRate, reactionRate);
	}

	private void NotOnlyStrikes(){
		onlyStrikes = false;
	}

	public void ShootHidence() {
					// Fires one shot at the hiding place without checking sight, and does not
					// repeat.
					audio.Play();
					anim.SetTrigger("Shoot");
					
					//if need make custom bullet
					
					GameObject bullet;
					
					if(rocketeer){
						bullet = (GameObject)Instantiate(Resources.Load("Rocket"));
					}else{
						bullet = (GameObject)Instantiate(Resources.Load("Bullet"));
					}

				
				// The shot flies along the vector from the BulletsDirection child to
				// bulletsPosition, at bulletSpeed.
				Vector2 direction = bulletsPosition.transform.position - bulletsPosition.transform.FindChild ("BulletsDirection").position;

				// Vector2.Angle is unsigned (0 to 180), so the sign is restored from which of the
				// two points is higher.
				float angle = Vector2.Angle(Vector2.right*transform.localScale.x, direction);
				
				if(angle > 0){
					if(bulletsPosition.transform.position.y > bulletsPosition.transform.FindChild ("BulletsDirection").position.y){
						angle = -angle;
					}
				}

				
				
				// Facing left adds 180 degrees to the sprite rotation.
				if(currentTurn == -1){
					bullet.transform.localRotation = Quaternion.Euler(0,0,180f + angle);
				}else{
					bullet.transform.localRotation = Quaternion.Euler(0,0,0-angle);
				}
				bullet.transform.position = bulletsPosition.transform.position;
				bullet.rigidbody2D.velocity = direction.normalized * bulletSpeed;
				bullet.transform.parent = null;
				
				if(!rocketeer){
					// Bullet uses this facing to decide which side a hit came from.
					bullet.GetComponent<Bullet>().scale = transform.localScale.x;
				}				
				
				showShootFire(rocketeer ? 3 : 1);
				
				anim.SetTrigger("Shoot");
			
	}

	private void Shoot () {

		CancelInvoke("Shoot");

		// Fires only while the player is seen, then reschedules itself every shootRate seconds;
		// once sight is lost nothing is rescheduled and fire stops.
		if(searchingPlayer.seeingPlayer){
			

			audio.Play();
			
			//set new shoot - for endless shooting
			Invoke ("Shoot", shootRate);
			
			anim.SetTrigger("Shoot");
			
			//if need make custom bullet
			
			GameObject bullet;
			
			if(rocketeer){
				bullet = (GameObject)Instantiate(Resources.Load("Rocket"));
			}else{
				bullet = (GameObject)Instantiate(Resources.Load("Bullet"));
			}

			Vector2 direction = bulletsPosition.transform.position - bulletsPosition.transform.FindChild ("BulletsDirection").position;

			float angle = Vector2.Angle(Vector2.right*transform.localScale.x, direction);

			if(angle > 0){
				if(bulletsPosition.transform.position.y > bulletsPosition.transform.FindChild ("BulletsDirection").position.y){
					angle = -angle;
				}
			}

		
			
			if(currentTurn == -1){
				bullet.transform.localRotation = Quaternion.Euler(0,0,180f + angle);
			}else{
				bullet.transform.localRotation = Quaternion.Euler(0,0,0-angle);
			}
			bullet.transform.position = bulletsPosition.transform.position;
			bullet.rigidbody2D.velocity = direction.normalized * bulletSpeed;
			bullet.transform.parent = null;
			
			if(!rocketeer){
				bullet.GetComponent<Bullet>().scale = transform.localScale.x;
			}

			
		

			showShootFire(rocketeer ? 3 : 1);
			
			anim.SetTrigger("Shoot");
			
			
		}
	
	}

	public void Crouch(){
		//animation crouch
		crouch = true;

	}

	public void StandUp(){
		crouch = false;
	}

	/// <summary>
	/// The scale argument sets the flash's y and z (3 for rockets), while x takes the facing so the
	/// flash mirrors with the enemy.
	/// </summary>
	private void showShootFire(float scale = 1){
		//show fire anim
			GameObject fire = (GameObject)Instantiate(Resources.Load("ShootFire"));
			fire.transform.localScale = new Vector3(currentTurn, scale, scale);
			fire.transform.parent = bulletsPosition.transform;
			fire.transform.localPosition = Vector3.zero;
			fire.transform.localRotation = Quaternion.identity;

			player.GetComponent<PlayerMove>().playerCamera.SingleShake();

	}

	/// <summary>
	/// Only this clears the dontMove set by Strike; until it is called, MoveToPoint does nothing.
	/// </summary>
	public void CanMoveAgain(){
		dontMove = false;
	}

	private void Strike(){
		dontMove = true;
		player.rigidbody2D.AddForce(Vector2.right * currentTurn * strikeForce);
		anim.SetTrigger("Strike");

		if(!jumpSound.isPlaying){
			jumpSound.Play();
		}
	}

	private void LastCheck(){
		//if doesnot see player after some time, check last seen player position
		running = isAlwaysRun;
		// The target sits 3.5 units short of the last sighting, on the enemy's side; for example,
		// an enemy at 0 and a sighting at 10 give 6.5.
		float lastPosition = lastSeenPlayerPosition.x;
		if(transform.position.x < lastPosition){
			//subtract 3m
			lastPosition -= 3.5f;
		}else{
			//add 3m
			lastPosition += 3.5f;
		}

		aimingAngleForAnimator = 0.5f;
		anim.SetBool ("Aiming", true);
		// Vector2.zero stands for no sighting, since ComebackPatrolling resets it to zero.
		if(lastSeenPlayerPosition != Vector2.zero){
			NewPointToMove(lastPosition);
		}
	}

	/// <summary>
	/// Every retarget goes through here, so the arrival flag is cleared for the new target.
	/// </summary>
	private void NewPointToMove(float point){
		currentPointToMove = point;
		//set that enemy not count first reach point
		firstReachPoint = false;
	}

	private void ComebackPatrolling(){
		// Ends a chase by resuming the path at currentPoint and clearing the sighting, the edge
		// and the checked hiding place.
		patrolling = true;
		followingPlayer = false;
		running = isAlwaysRun;
		NewPointToMove(pathPoints[currentPoint].pathPointX);

		aimingAngleForAnimator = 0.5f;
		anim.SetBool ("Aiming", false);

		CancelInvoke ("Shoot");

		lastSeenPlayerPosition = Vector2.zero;

		edge = 0;

		oldHidence = null;
	}

	private void OnCollisionEnter2D(Collision2D c){
		
		CheckCollision(c);
		
	}

	private void OnCollisionStay2D(Collision2D c){
		
		CheckCollision (c);

	}

	private void CheckCollision(Collision2D c){
				foreach (ContactPoint2D contact in c.contacts) {

						float angle = Vector2.Angle(Vector2.up, contact.normal);
			
			// A contact counts as floor when it is at or below the feet line (centre minus half of
			// collider height plus radius) and its normal is within slopeLimit of straight up.
			if(contact.point.y <= transform.position.y - (boxCollider.size.y  + circleCollider.radius)/2 && angle <= slopeLimit){
				// Standing on an Elevator parents the enemy to it; floor contact with anything
				// else undoes an earlier Elevator parent.
				onGround = true;


				//set parent if enemy on elevator
				if(c.gameObject.tag == "Elevator"){
					//setparent
					transform.parent = c.transform;
				}else if(transform.parent && transform.parent.tag == "Elevator"){
					transform.parent = null;
				}
				
			}else if(angle == 90 || angle == 270 || angle == -90){
								//collide with head of with a wall(something between)

								if(contact.collider.gameObject.layer != 11 &&
									contact.collider.gameObject.layer != 26)
								{
									// A sideways contact with anything outside layers 11 and 26
									// halts the enemy, records the spot as an edge and schedules a
									// return to patrol.
									Stop();

									edge = transform.position.x;
									Invoke("ComebackPatrolling", lostCoolDown);

								}
			}else{
				//collision from side of box
				angle = Vector2.Angle(Vector2.right, contact.normal);
				// Measured from the right axis, 75 to 105 degrees means the normal is near
				// vertical.
				if((angle >= 75 && angle <= 105) ||  (angle >= 255 && angle <= 285)){

					if(contact.collider.gameObject.tag == "Boxes"){
						// A box touching above the centre plus a third of the height kills the
						// enemy, pushed along its facing and downward.
						if(contact.point.y >= transform.position.y + (boxCollider.size.y  + circleCollider.radius)/3){
							if(!dead)
								player.GetComponent<PlayerMove>().playerCamera.ChangeTargetAndReturn(transform.FindChild("Model/Body"), 1.2f);
							Die(2000 * transform.localScale.x, -2000);
						}
					}
				}
			}
		}
	}

	public void DropHelm(){
			DropObj(transform.FindChild("Model").FindChild("Body").FindChild("Head").FindChild("Helm"), 7);
			helm = false;
	}

	public void DropObj(Transform obj, int order){
		// A missing object is ignored. Otherwise it is detached to the enemy's parent, moved to
		// layer 18, made dynamic with a spin, and drawn order higher.
		if(obj){
			obj.gameObject.layer = 18;
			obj.rigidbody2D.isKinematic = false;
			obj.rigidbody2D.angularVelocity = 150;
			obj.renderer.sortingOrder += order;
			obj.parent = transform.parent;

		}
	}

	public void StepSound(){
		// Needs at least one step source; integer Random.Range excludes the upper bound, so any
		// index it returns is valid.
		AudioSource step = Steps[Random.Range(0, Steps.Length)];
		if(running){
			step.volume = 1f;
		}else{
			step.volume = 0.7f;
		}
		step.Play();

	}

	public void Die(float xForce = 0, float yForce = 0, bool silentKill = false){

		// Guard so that later calls do nothing.
		if(!dead){
			dead = true;
			GameObject fieldOfReaction = transform.FindChild("FieldOfReaction").gameObject;
			fieldOfReaction.GetComponent<SearchingPlayer>().enabled = false;
			fieldOfReaction.SetActive(false);
			GameObject silentKillArea = transform.FindChild("SilentKill").gameObject;
			silentKillArea.GetComponent<SilentKill>().enabled = false;
			silentKillArea.SetActive(false);
			circleCollider.enabled = false;
			boxCollider.enabled = false;

			if(rifle){
				DropObj(transform.FindChild ("Model").FindChild("Body").FindChild("LeftHand").FindChild ("LeftHandBottom").FindChild ("Rifle"), 6);
			}
			// DropHelm clears the flag, so whether the enemy wore one is kept for the silent kill.
			bool woreHelm = helm;
			if(helm){
				DropHelm();
			}
			
			// The slowed-time head effect applies only to a silent kill on an enemy without a
			// helm.
			if(silentKill && !woreHelm){
				player.GetComponent<PlayerMove>().playerCamera.ChangeTargetAndReturn(transform.FindChild("Model/Body"), 1.2f);
				Time.timeScale = 0.39f;
				headExplodeSound.Play();
			}else{
				punchSound.Play();
			}
			
			ragDoll.MakeRagDoll(xForce, yForce, silentKill);
			
			CancelInvoke("SearchPlayer");
			CancelInvoke("Shoot");
			CancelInvoke("GoToNextPoint");
			CancelInvoke("CheckFloor");
			CancelInvoke("LastCheck");
			CancelInvoke("ComebackPatrolling");
			
			if(currentTurn < 0){
				Flip();
				ragDoll.FlipJoints();
			}
			
			// Model is moved out first so it is not destroyed along with this object.
			transform.FindChild("Model").parent = transform.parent;
			
			Destroy(gameObject);
		}
	}

}
