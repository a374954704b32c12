/*
 * Handles a fired bullet's first collision. It works out which side the shot came from, pushes or
 * kills whatever it struck in that direction, spawns blood where needed, and then destroys itself.
 */
using UnityEngine;

public class Bullet : MonoBehaviour {

	private Vector3 startPosition;
	[HideInInspector]
	public float scale = 1f;

	private void Start(){
		// The spawn position is the reference for every left/right test below, so it must be
		// recorded before any collision.
		startPosition = transform.position;
	}

	private void OnCollisionEnter2D(Collision2D c){

		if (c.collider.tag == "Player") {
			PlayerMove player = c.collider.GetComponent<PlayerMove>();
			if(player){
				GameObject blood = (GameObject)Instantiate(Resources.Load("BloodFromBullet"));
				// For example, with scale 1 and a spawn at x=10 the threshold is 5, so a target at
				// x=8 counts as hit from the left and is pushed in +x. EnemyAI sets scale to the
				// shooter's facing, so a left-facing shot moves the threshold to 15.
				if((startPosition.x - 5f*scale) < c.collider.transform.position.x){
					player.Die(6000, 5000);
					blood.transform.localScale = new Vector3(-1,1,1);
				}else{
					player.Die(-6000, 5000);
					blood.transform.localScale = new Vector3(1,1,1);
				}
				blood.transform.position = transform.position;
				blood.transform.localRotation = Quaternion.identity;
			}

		}else if(c.collider.gameObject.layer == 12){
			EnemyAI enemy = c.collider.GetComponent<EnemyAI>();
			if(enemy){
				GameObject blood = (GameObject)Instantiate(Resources.Load("BloodFromBullet"));
				if((startPosition.x - 5f*scale) < c.collider.transform.position.x){
					enemy.Die(6000, 5000);
					blood.transform.localScale = new Vector3(-1,1,1);
				}else{
					enemy.Die(-6000, 5000);
					blood.transform.localScale = new Vector3(1,1,1);
				}
				blood.transform.position = transform.position;
				blood.transform.localRotation = Quaternion.identity;
			}
		}else if(c.collider.tag == "Hidence"){
			GameObject.Find("_Player").GetComponent<PlayerMove>().Die(0,0);
			c.collider.transform.parent.GetComponent<Hidence>().Open();
		
		}else if(c.collider.tag == "Robot"){

			//from left to right
			if((startPosition.x - 5f*scale) < c.collider.transform.position.x){
				c.collider.rigidbody2D.AddForce(new Vector2(7f,0));
			}else{
				c.collider.rigidbody2D.AddForce(new Vector2(-7f,0));
			}

		}else if(c.collider.gameObject.layer == 18){
			GameObject blood = (GameObject)Instantiate(Resources.Load("BloodFromBullet"));
			//from left to right
			if((startPosition.x - 5f*scale) < c.collider.transform.position.x){
				c.collider.rigidbody2D.AddForce(new Vector2(2000f,0));
				blood.transform.localScale = new Vector3(-1,1,1);
			}else{
				c.collider.rigidbody2D.AddForce(new Vector2(-2000f,0));
				blood.transform.localScale = new Vector3(1,1,1);
			}
			blood.transform.position = transform.position;
			blood.transform.localRotation = Quaternion.identity;
		}
		// This runs on every collision, including objects that match none of the branches above.
		Destroy (gameObject);
		
	}
}
