/*
 * Drives an enemy through a repeating 6.7 s loop. It crouches, stands up at 5 s, then fires a
 * burst of three, four or five shots between 5.45 and 6.3 s, each size picked at random with about
 * equal odds.
 */
using UnityEngine;

public class Level3ShootingEnemies : MonoBehaviour {
	
	EnemyAI enemyAI;
	public float startTime;
	
	void Start(){
		enemyAI = GetComponent<EnemyAI>();
		Invoke("Cycle", startTime);
		enemyAI.Crouch();
	}
	
	void Cycle(){
		enemyAI.Crouch();
		Invoke("StandUp", 5);		
		
		float r = Random.value;
		
		if (r < 0.33f){
			Invoke("Shoot", 5.5f);
			Invoke("Shoot", 5.8f);
			Invoke("Shoot", 6.1f);
			Invoke("Shoot", 6.3f);
		}
		else if (r < 0.66f){
			Invoke("Shoot", 5.5f);
			Invoke("Shoot", 6);
			Invoke("Shoot", 6.3f);
		}
		else {
			Invoke("Shoot", 5.45f);
			Invoke("Shoot", 5.73f);
			Invoke("Shoot", 5.95f);
			Invoke("Shoot", 6.17f);
			Invoke("Shoot", 6.3f);
		}

		
		
		Invoke("Cycle", 6.7f);
	}
	
	void Shoot(){
		enemyAI.ShootHidence();
	}
	
	void StandUp(){
		enemyAI.StandUp();
	}
}
