/*
 * Weapon hit handler that reacts by the layer of what it touches. Layer 12 enemies are killed,
 * layer 11 bodies are pushed with a sound, layer 18 and 20 ragdoll parts are pushed, and anything
 * else only plays the sound.
 */
using UnityEngine;

public class Weapon : MonoBehaviour {
	
	public float force = 2000.0f;
	private Transform player;
	private PlayerMove playerMove;
	 
	private float lastWidth;
	
	// Use this for initialization
	void Start () {
		// The player is taken as the fifth ancestor, so changing the hierarchy depth breaks this
		// lookup.
		player = transform.parent.parent.parent.parent.parent;
		playerMove = player.GetComponent<PlayerMove> ();
	}
	
	void OnTriggerEnter2D(Collider2D something){
		if (something.gameObject.layer == 12) {
			EnemyAI enemyAI = something.GetComponent<EnemyAI> ();
			if (enemyAI)
				if (playerMove.silentKill) {
				// A silent kill throws the enemy away from the player at (±5000, -3000); enemies
				// without a helm get the extra true argument. The silent-kill flag is then
				// cleared.
				if (enemyAI.helm) {
					if (player.position.x < something.transform.position.x)
						enemyAI.Die (5000.0f, -3000.0f);
					else
						enemyAI.Die (-5000.0f, -3000.0f);
				} else {
					if (player.position.x < something.transform.position.x)
						enemyAI.Die (5000.0f, -3000.0f, true);
					else
						enemyAI.Die (-5000.0f, -3000.0f, true);
				}
				playerMove.silentKill = false;
			} else if (!playerMove.crouching) {
				// A standing strike uses a smaller knockback of (±3000, -1000); a crouching player
				// without a silent kill does nothing to the enemy.
				if (player.position.x < something.transform.position.x)
					enemyAI.Die (3000.0f, -1000.0f);
				else
					enemyAI.Die (-3000.0f, -1000.0f);
			}
		} else if (something.gameObject.layer == 11) {
			// The push follows the player's facing: an x scale of -1 with force 2000 gives -2000,
			// a push to the left.
			something.rigidbody2D.AddForce (Vector2.right * player.localScale.x * force);
			this.audio.Play();
		} else if (something.gameObject.layer == 18 || something.gameObject.layer == 20) {
			something.rigidbody2D.AddForce (Vector2.right * player.localScale.x * force);
		} else {
			this.audio.Play();
		}
	}
}
