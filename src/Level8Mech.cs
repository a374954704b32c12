/*
 * Runs the mech boss fight as a loop of calls chained by Invoke. CallAttack counts the attacks in
 * the current stage and either schedules Attack after attackCoolDown or plays a recharge that ends
 * in StopRecharge, which calls CallAttack again. Attack picks a walk, a pulse or a gunfire at
 * random. The walk ends in StopMovingAnimation and the pulse in StopPulsing, and both call
 * CallAttack again. TakeDamage moves the stage index (currentDamageCount) forward and drops
 * pending Attack and StopRecharge calls. The last hit sets off explosions and, 2 s later,
 * AfterDeath swaps in a fleeing enemy and opens the exit.
 */
using UnityEngine;

public class Level8Mech : MonoBehaviour {

	public float x1,x2,moveSpeed=0.5f;
	public SpriteRenderer pulsingArea;
	public float pulsingSpeed,pulsingMaxOpacity,pulsingTimeForEscape;
	public float attackCoolDown,bulletSpeed;
	public GameObject bulletsPosition,luke;
	public float rechargeCooldown;
	/// <summary>
	/// Each entry is the number of attacks in one stage; the number of entries is the number of
	/// hits needed to kill the mech.
	/// </summary>
	public int[] attacksCount;
	int damageCount;
	public GameObject wall,door;
	public AudioSource gunShot,rocketShot,stepSound,moveSound;
	public GameObject cameraTrigger;
	int currentAttacksCount,currentDamageCount;
	float pulsingSpeedCurrent;
	bool pulsing;
	public GameObject player;
	bool moving,movingKey;
	Animator anim;
	public GameObject enemyFake;
	GameObject enemyReal;
	
	// Use this for initialization
	void Start () {
		CallAttack ();
		anim = GetComponent<Animator> ();
		// With attacksCount {2,3,1}, damageCount is 3, so the third TakeDamage is the last.
		damageCount = attacksCount.Length;
	}

	void Turn(){
		transform.localScale = new Vector3(-transform.localScale.x,transform.localScale.y,transform.localScale.z);
	}

	void FixedUpdate () {
		if (movingKey&&moving) {
			// The target is one unit along the sign of the x scale, so the mech walks the way it
			// faces at moveSpeed units per second. Both movingKey (set by WalkAttack) and moving
			// (toggled by Moving and PauseMoving) must be true for it to move.
			transform.position = Vector3.MoveTowards(transform.position, new Vector3(transform.position.x + transform.localScale.x,transform.position.y,transform.position.z), moveSpeed*Time.deltaTime);
			// Reaching either bound, x1 or x2, clamps the position and ends the walk.
			if (transform.position.x<x1){
				transform.position = new Vector3(x1,transform.position.y,transform.position.z);
				StopMoving();
			}else if (transform.position.x>x2){
				transform.position = new Vector3(x2,transform.position.y,transform.position.z);
				StopMoving();
			}
		}

		// Alpha steps by pulsingSpeed on each fixed update, not scaled by time. It climbs from 0
		// until it passes pulsingMaxOpacity, then falls back to 0, and can overshoot the maximum
		// by up to one step. With 0.05 and 0.5 it rises for about 11 steps. After pulsing ends,
		// the alpha drains at the same rate.
		if (pulsing) {
			if (pulsingArea.color.a<=0f){
				pulsingSpeedCurrent = pulsingSpeed;
			}else if (pulsingArea.color.a>pulsingMaxOpacity){
				pulsingSpeedCurrent = -pulsingSpeed; 
			}
			pulsingArea.color = new Color(pulsingArea.color.r,pulsingArea.color.g,pulsingArea.color.b,pulsingArea.color.a+pulsingSpeedCurrent);
		}else if (pulsingArea.color.a>0f)
			pulsingArea.color = new Color (pulsingArea.color.r,pulsingArea.color.g,pulsingArea.color.b,pulsingArea.color.a-pulsingSpeed);
	}

	public void Moving(){
		moving = true;
	}

	public void PauseMoving(){
		moving = false;
	}

	public void StopMoving(){
		movingKey = false;
		moving = false;
		// The stop animation, and the next CallAttack, come at 0.3 s. The flip comes at 0.5 s, so
		// the next walk heads the other way.
		Invoke ("StopMovingAnimation", 0.3f);
		Invoke ("Turn", 0.5f);
	}

	void StopMovingAnimation(){
		anim.SetTrigger("StopMoving");
		CallAttack ();
	}

	void WalkAttack(){
		movingKey = true;
		anim.SetTrigger("StartMoving");
	}

	void PulsingAttack(){
		pulsing = true;
		// The danger zone is centred on the player's x at the moment the attack starts.
		pulsingArea.transform.position = new Vector3(player.transform.position.x,pulsingArea.transform.position.y,pulsingArea.transform.position.z);
		pulsingArea.color = new Color (pulsingArea.color.r,pulsingArea.color.g,pulsingArea.color.b,0f);
		// The shot animation starts 1.2 s before StopPulsing places the explosion.
		Invoke("PulsingShoot",pulsingTimeForEscape-1.2f);
		Invoke ("StopPulsing", pulsingTimeForEscape);
	}

	void PulsingShoot(){
		anim.SetTrigger ("Shoot");
	}

	void PulsingShootSound(){
		rocketShot.Play();
	}

	void StepSound(){
		stepSound.Play();
	}

	void MoveSound(){
		moveSound.Play();
	}

	void StopPulsing(){
		pulsing = false;
		GameObject exp = (GameObject)Instantiate (Resources.Load ("Explosion"));
		// The explosion appears 2.5 units above the pulsing area.
		exp.transform.position = new Vector3(pulsingArea.transform.position.x,pulsingArea.transform.position.y+2.5f,pulsingArea.transform.position.z);
		CallAttack ();
	}

	void GunFire(){
		anim.SetTrigger ("GunFire");
	}

	void Shoot(){
		gunShot.Play();
		GameObject b = (GameObject)Instantiate (Resources.Load ("Bullet"));
		b.transform.localScale = new Vector3(transform.localScale.x,1,1);
		b.transform.parent = bulletsPosition.transform;
		b.transform.localPosition = Vector3.zero;
		b.transform.localRotation = Quaternion.identity;
		// The direction points from the BulletsDirection child to bulletsPosition, so the bullet
		// flies away from that child.
		Vector2 v = bulletsPosition.transform.position-bulletsPosition.transform.FindChild("BulletsDirection").position;
		b.rigidbody2D.velocity = v.normalized * bulletSpeed;
		// After the bullet is placed at the muzzle, it is moved under the mech's parent so it no
		// longer follows the mech.
		b.transform.parent = transform.parent;
		if (transform.localScale.x<0)
			b.transform.localRotation = new Quaternion (b.rigidbody2D.velocity.x,b.rigidbody2D.velocity.y,0,0);
		b.transform.localScale = new Vector3(transform.localScale.x,1,1);

		b.GetComponent<Renderer> ().sortingLayerName = "Mech";

		ShowShootFire ();
	}

	void ShowShootFire(){
		GameObject sf = (GameObject)Instantiate (Resources.Load ("ShootFire"));
		// The muzzle flash is flipped against the mech's x scale.
		sf.transform.localScale = new Vector3 (transform.localScale.x*-1, 1, 1);
		sf.transform.parent = bulletsPosition.transform;
		sf.transform.localPosition = Vector3.zero;
		sf.transform.localRotation = Quaternion.identity;
		ShakeCamera ();
	}

	void ShakeCamera(){
		player.GetComponent<PlayerMove> ().playerCamera.SingleShake ();
	}

	void StopRecharge(){
		anim.SetTrigger ("EndRecharge");
		MoveSound();
		CallAttack ();
	}
	
	void CallAttack(){
		// The counter goes past attacksCount[stage] to trigger a recharge. With an entry of 2, it
		// makes two attacks, then recharges, and StopRecharge starts the cycle again.
		// After the final hit no stage is left, so an attack that ends then starts no other.
		if (currentDamageCount==attacksCount.Length)
			return;
		currentAttacksCount += 1;
		if (currentAttacksCount>attacksCount[currentDamageCount]){
			currentAttacksCount = 0;
			anim.SetTrigger ("Recharge");
			MoveSound();
			// The counter was reset to 0, so the CallAttack after the recharge makes it 1 and the
			// new cycle starts.
			Invoke("StopRecharge", rechargeCooldown);
		}else{
			Invoke ("Attack", attackCoolDown);
		}
	}

	void Attack(){
		// Only on the last stage, and only on its last attack: facing x scale 1 always walks, and
		// otherwise it is a 50/50 pulse or gunfire. With {2,3,1}, this is stage index 2 with its
		// count at 1.
		if (currentDamageCount==damageCount-1&&attacksCount[currentDamageCount]==currentAttacksCount){
			if (transform.localScale.x==1)
				WalkAttack();
			else{
				float d = Random.Range(0f,1f);
				if (d>0.5f)
					PulsingAttack();
				else GunFire();
			}
		}else{
			// Otherwise the draw splits in near thirds: above 0.66 pulses, above 0.33 fires the
			// gun, and the rest walks.
			float x = Random.Range(0f,1f);
			if (x>0.66f)
				PulsingAttack();
			else if (x>0.33f)
				GunFire();
			else WalkAttack();
		}
	}

	void ChangeLukeParent(){
		luke.transform.position = new Vector3 (2.2f,4.42f,0f);
		luke.transform.localRotation = Quaternion.Euler (new Vector3 (0, 0, 14));
	}

	public void TakeDamage(){
		// currentAttacksCount is not reset here, so the new stage goes on from the count already
		// reached. A pulse or walk still running will later call CallAttack against the new
		// stage's entry.
		currentDamageCount+=1;
		CancelInvoke("StopRecharge");
		CancelInvoke("Attack");
		if (currentDamageCount==damageCount){
			anim.SetTrigger("TakeLastDamage");
			// The final hit puts explosions at 0, 0.5, 1 and 1.5 s, plus one extra straight away,
			// then calls AfterDeath at 2 s. Each Main or Additional explosion lifts the mech by
			// 0.1.
			Invoke("AfterDeath",2f);
			MainExplosion();
			Invoke("AdditionalExplosion",0.5f);
			Invoke("MainExplosion",1f);
			Invoke("AdditionalExplosion",1.5f);
			GameObject exp = (GameObject)Instantiate (Resources.Load("Explosion"));
			exp.GetComponent<Explosion>().burnmark = false;
			exp.transform.position = new Vector3 (transform.position.x-1,transform.position.y+1,pulsingArea.transform.position.z);
		}else if(currentDamageCount==1){
			anim.SetTrigger("TakeFirstDamage");
			MainExplosion();
		}else{
			anim.SetTrigger("TakeDamage");
			MainExplosion();
			Invoke("AdditionalExplosion",0.5f);
		}
	}

	void MainExplosion(){
		GameObject exp = (GameObject)Instantiate (Resources.Load("Explosion"));
		exp.GetComponent<Explosion>().burnmark = false;
		// The explosion takes its z from pulsingArea, not from the mech.
		exp.transform.position = new Vector3 (transform.position.x+1,transform.position.y,pulsingArea.transform.position.z);
		transform.position = new Vector3 (transform.position.x,transform.position.y+0.1f,transform.position.z);
	}

	void AdditionalExplosion(){
		GameObject exp = (GameObject)Instantiate (Resources.Load("Explosion"));
		exp.GetComponent<Explosion>().burnmark = false;
		exp.transform.position = new Vector3 (transform.position.x-1,transform.position.y+1,pulsingArea.transform.position.z);
		transform.position = new Vector3 (transform.position.x,transform.position.y+0.1f,transform.position.z);
	}
	
	void AfterDeath(){
		wall.SetActive (false);
		door.SetActive (true);
		player.GetComponent<PlayerMove> ().blockInput = true;
		enemyReal = (GameObject)Instantiate(Resources.Load("Enemy 1"));
		// The fake enemy is hidden and a real one is spawned next to it. Its first path point is
		// set 50 units right of the mech, it always runs, and its senses are cut to 0.1 so it
		// flees without reacting to the player.
		enemyReal.transform.position = enemyFake.transform.position+new Vector3 (-1, -2, 0);
		EnemyAI ai = enemyReal.GetComponent<EnemyAI>();
		ai.pathPoints [0].pathPointX = transform.position.x + 50; 
		ai.isAlwaysRun = true;
		ai.startPatrollingOffset = 1.1f;
		enemyReal.transform.localScale =  new Vector3 (-1,1,1);
		SearchingPlayer sp = enemyReal.transform.FindChild ("FieldOfReaction").GetComponent<SearchingPlayer> ();
		sp.rangeOfView = 0.1f; 
		sp.rangeOfHearRun = 0.1f; 
		sp.rangeOfHearWalk = 0.1f;
		enemyFake.SetActive (false);
		// Every child sprite moves to the Objects layer and its box, circle and polygon colliders
		// are turned off; GetComponent finds only the first collider of each type.
		Transform[] chs = GetComponentsInChildren<Transform>();
		foreach (Transform child in chs) {
			if (child.GetComponent<SpriteRenderer>())
				child.GetComponent<SpriteRenderer>().sortingLayerName = "Objects";
			if (child.GetComponent<BoxCollider2D>())
				child.GetComponent<BoxCollider2D>().enabled = false;
			if (child.GetComponent<CircleCollider2D>())
				child.GetComponent<CircleCollider2D>().enabled = false;
			if (child.GetComponent<PolygonCollider2D>())
				child.GetComponent<PolygonCollider2D>().enabled = false;
		}
		// After 5 s, EnemyDestroy gives back input, removes the spawned enemy and turns on the
		// camera trigger.
		Invoke ("EnemyDestroy", 5f);
	}
	
	void EnemyDestroy(){
		player.GetComponent<PlayerMove> ().blockInput = false;
		Destroy (enemyReal);
		cameraTrigger.SetActive (true);
	}
}
