/*
 * Trigger on an enemy's child that offers the player a silent kill. A crouching player's circle
 * collider must enter while the enemy patrols, and the player must face the enemy. The strike
 * button then pulses and playerMove.silentKill is set. Getting closer than criticalPoint or
 * standing up makes the enemy stop, turn and stop patrolling. Leaving the trigger also withdraws
 * the offer.
 */
using UnityEngine;

public class SilentKill : MonoBehaviour {

	private Transform enemy;
	private EnemyAI enemyAi;
	private Transform player;
	private PlayerMove playerMove;
	public float criticalPoint = 0.2f; 

	private bool enter = false;
	private GuiManager gm;

	void Start(){
		enemy = this.transform.parent;
		enemyAi = enemy.GetComponent<EnemyAI> ();
		player = GameObject.Find ("_Player").transform;
		playerMove = player.GetComponent<PlayerMove> ();
		// Rifle enemies notice sooner: a criticalPoint of 0.2 becomes 1.7.
		if (enemyAi.rifle)
			criticalPoint += 1.5f;
		gm = GameObject.Find ("_GUI").GetComponent<GuiManager> ();
	}

	void OnTriggerEnter2D (Collider2D c){
		// The player faces the enemy when it stands to the enemy's right with a negative x scale,
		// or to its left with a positive one.
		if(c.GetType ().Name == "CircleCollider2D" && enemyAi.patrolling && playerMove.crouching)
			if (player.position.x > enemy.position.x && player.localScale.x < 0.0f || player.position.x < enemy.position.x && player.localScale.x > 0.0f){
				enter = true;
				gm.StartPulseStrikeButton();
				playerMove.silentKill = true;
			}
	}

	void OnTriggerStay2D (Collider2D c){
		// Re-running the entry check while inside lets the offer arm when a condition turns true
		// later, such as the player starting to crouch.
		if (!enter)
			OnTriggerEnter2D(c);
		if (c.GetType ().Name == "CircleCollider2D" && enter)
			if (Mathf.Abs( player.position.x - enemy.position.x) < criticalPoint || !playerMove.crouching){
				playerMove.silentKill = false;
				enemyAi.Stop ();
				enemyAi.Flip ();
				enemyAi.patrolling = false;
				gm.StopPulseStrikeButton();
				enter = false;
		}
	}
	
	void OnTriggerExit2D (Collider2D c){
		if (c.GetType ().Name == "CircleCollider2D"){
			enter = false;
			gm.StopPulseStrikeButton();
			playerMove.silentKill = false;
		}
	}
}
