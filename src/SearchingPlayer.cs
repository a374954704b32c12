/*
 * Gives an enemy sight and hearing of the player, working from a child object whose parent carries
 * EnemyAI. Trigger callbacks keep playerInRange and bodyInRange current inside a circle as wide as
 * the larger of the view and running-hearing ranges. While the enemy patrols, they also report
 * noisy player animations to EnemyAI. CheckPlayer rebuilds seeingPlayer, hearingPlayer, seeingBox,
 * direction and seeingAngle from a view-cone test and raycasts, and getCurrentSeeingAngle
 * recomputes the angle with an optional offset.
 */
using UnityEngine;

public class SearchingPlayer : MonoBehaviour
{
	public LayerMask playerSeeRayHitMask;
	public LayerMask playerHearRayHitMask;
	public float angleModificator;
	public bool randomizeAngleModificator;
	
	[HideInInspector] public bool hearingPlayer;
	[HideInInspector] public bool seeingPlayer;
	[HideInInspector] public float seeingAngle;
	[HideInInspector] public Vector2 direction;
	[HideInInspector] public bool playerInRange;
	[HideInInspector] public GameObject bodyInRange;
	[HideInInspector] public Collider2D seeingBox;
	
	private Transform player;
	private PlayerMove playerMove;
	private Transform enemySelf;
	private EnemyAI enemyAi;
	private Animator playerAnim;
	
	public float rangeOfView = 14f;
	public float fieldOfView = 120f;
	public float rangeOfHearRun = 12f;
	public float rangeOfHearWalk = 5f;
	
	void Start()
	{
		enemySelf = transform.parent;
		enemyAi = enemySelf.GetComponent<EnemyAI>();
		player = GameObject.Find("_Player").transform;
		playerAnim = player.GetComponent<Animator>();
		playerMove = player.GetComponent<PlayerMove>();
		// Sizing the trigger to the larger range keeps both the sight check and the
		// running-hearing check inside it; with the defaults the radius is 14.
		GetComponent<CircleCollider2D>().radius = Mathf.Max(rangeOfView, rangeOfHearRun);
	}
	
	
	void OnTriggerEnter2D(Collider2D something)
	{
		if (something.tag == "Player")
		{
			playerInRange = true;
		}
		else if (something.tag == "EnemyBody")
		{
			bodyInRange = something.gameObject;
		}
	}
	
	
	void OnTriggerStay2D(Collider2D something)
	{
		if (something.tag == "Player")
		{
			playerInRange = true;
			if (enemyAi.patrolling && !playerMove.dead && playerAnim.GetCurrentAnimationClipState(0).Length > 0)
			{
				string clipName = playerAnim.GetCurrentAnimationClipState(0)[0].clip.name;
				// Any clip on animator layers 2 or 3 counts as noise, whatever clip layer 0 is
				// playing.
				bool noisyLayers = playerAnim.GetCurrentAnimationClipState(2).Length != 0 || playerAnim.GetCurrentAnimationClipState(3).Length != 0;
				if (noisyLayers || clipName == "Run" || clipName == "Push" || clipName == "CrouchPush" || clipName == "Walk" || clipName == "Landing")
				{
					enemyAi.SearchPlayerReinvoke();
				}
			}
		}
	}
	
	
	public void CheckPlayer()
	{
		seeingPlayer = false;
		hearingPlayer = false;
		seeingBox = null;
		
		if (playerInRange && !playerMove.dead)
		{
			Vector3 playerPosition = player.position;
			// A crouching player who is off a ladder is aimed at 1.5 units lower, both here and in
			// getCurrentSeeingAngle.
			if (playerMove.crouching && !playerMove.onLadder)
			{
				playerPosition -= Vector3.up * 1.5f;
			}
			direction = playerPosition - transform.position;
			// The facing is the sign of the parent's x scale. Vector2.Angle is unsigned, so the
			// player is in view when it is under half of fieldOfView, which is 60 degrees with the
			// default 120.
			float angle = Vector2.Angle(enemySelf.localScale.x * Vector2.right, direction);
			
			if (angle < fieldOfView / 2f || angle > 360f - fieldOfView / 2f)
			{
				RaycastHit2D seeHit = Physics2D.Raycast(transform.position, direction, rangeOfView, playerSeeRayHitMask);
				if (seeHit.collider != null)
				{
					if (seeHit.collider.tag == "Player")
					{
						// seeingAngle becomes negative when the sensor is above the target point,
						// so it tells up from down.
						if (angle > 0f)
						{
							if (transform.position.y > playerPosition.y)
							{
								angle = -angle;
							}
						}
						seeingAngle = angle;
						seeingPlayer = true;
					}
					else if (seeHit.collider.tag == "Boxes")
					{
						seeingBox = seeHit.collider;
					}
				}
			}
			
			if (!seeingPlayer)
			{
				// Layer 0 may have no clip, as in a transition; then only layers 2 and 3 are heard.
				string clipName = playerAnim.GetCurrentAnimationClipState(0).Length > 0 ? playerAnim.GetCurrentAnimationClipState(0)[0].clip.name : "";
				bool noisyLayers = playerAnim.GetCurrentAnimationClipState(2).Length != 0 || playerAnim.GetCurrentAnimationClipState(3).Length != 0;
				// This reads as (close enough and walking) or noisy layers, so noisy layers take
				// this branch even beyond rangeOfHearWalk. With the defaults, the 5-unit ray then
				// cannot reach a player 8 units away, and the running branch is not tried.
				if (direction.magnitude <= rangeOfHearWalk && clipName == "Walk" || noisyLayers)
				{
					RaycastHit2D walkHit = Physics2D.Raycast(transform.position, direction, rangeOfHearWalk, playerHearRayHitMask);
					if (walkHit.collider != null && walkHit.collider.tag == "Player")
					{
						hearingPlayer = true;
					}
				}
				else if (direction.magnitude <= rangeOfHearRun)
				{
					// Running, pushing and landing are heard out to rangeOfHearRun, which is 12
					// with the defaults.
					if (clipName == "Run" || clipName == "Push" || clipName == "CrouchPush" || clipName == "Landing")
					{
						RaycastHit2D runHit = Physics2D.Raycast(transform.position, direction, rangeOfHearRun, playerHearRayHitMask);
						if (runHit.collider != null && runHit.collider.tag == "Player")
						{
							hearingPlayer = true;
						}
					}
				}
			}
		}
		
		// A body is checked only when the player was neither seen nor heard during this call.
		if (!seeingPlayer && !hearingPlayer && bodyInRange != null)
		{
			Vector3 bodyPosition = bodyInRange.transform.position;
			direction = bodyPosition - transform.position;
			float bodyAngle = Vector2.Angle(enemySelf.localScale.x * Vector2.right, direction);
			if (bodyAngle < fieldOfView / 2f || bodyAngle > 360f - fieldOfView / 2f)
			{
				RaycastHit2D bodyHit = Physics2D.Raycast(transform.position, direction, rangeOfView, playerSeeRayHitMask);
				if (bodyHit.collider != null && bodyHit.collider.tag == "EnemyBody")
				{
					// Untagging the body and moving it to layer 18 keeps it from being found
					// again, and the sighting is reported through seeingPlayer.
					bodyInRange.tag = "Untagged";
					bodyInRange.layer = 18;
					seeingPlayer = true;
					bodyInRange = null;
				}
			}
		}
	}
	
	
	public void getCurrentSeeingAngle()
	{
		Vector3 playerPosition = player.position;
		if (playerMove.crouching && !playerMove.onLadder)
		{
			playerPosition -= Vector3.up * 1.5f;
		}
		direction = playerPosition - transform.position;
		float angle = Vector2.Angle(enemySelf.localScale.x * Vector2.right, direction);
		if (angle > 0f)
		{
			if (transform.position.y > playerPosition.y)
			{
				angle = -angle;
			}
		}
		
		// When randomizing is on, the offset is drawn between half and all of angleModificator on
		// its own side: 10 gives 5 to 10, and -10 gives -10 to -5.
		if (randomizeAngleModificator)
		{
			if (angleModificator > 0f)
			{
				seeingAngle = angle + Random.Range(angleModificator / 2f, angleModificator);
			}
			else if (angleModificator < 0f)
			{
				seeingAngle = angle + Random.Range(angleModificator, angleModificator / 2f);
			}
			else
			{
				seeingAngle = angle;
			}
		}
		else
		{
			seeingAngle = angle + angleModificator;
		}
	}
	
	
	void OnTriggerExit2D(Collider2D something)
	{
		if (something.tag == "Player")
		{
			// Leaving the circle clears both senses at once, so they read false before the next
			// CheckPlayer.
			playerInRange = false;
			hearingPlayer = false;
			seeingPlayer = false;
		}
		else if (something.tag == "EnemyBody")
		{
			bodyInRange = null;
		}
	}
}
