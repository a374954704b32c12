/*
 * Kills a player, or an enemy hit on its circle collider, with dieForce, its x sign pointing away
 * from this trigger. Enemies get a fifth less: the default (0,-2000) becomes -1600 vertically.
 */
using UnityEngine;

public class Level3DeathByFallTrigger: MonoBehaviour
{
    public Vector2 dieForce = new Vector2(0,-2000);
	
   void OnTriggerEnter2D(Collider2D c)
   {

       if(c.tag == "Player"){
           c.gameObject.GetComponent <PlayerMove> ().Die (c.transform.position.x >= transform.position.x ? dieForce.x : -dieForce.x, dieForce.y);
       }else
           if (c.tag == "Enemy" && c.GetType().Name == "CircleCollider2D") {
               c.gameObject.GetComponent <EnemyAI> ().Die (c.transform.position.x >= transform.position.x ? dieForce.x/1.25f : -dieForce.x/1.25f, dieForce.y/1.25f ,false);
           }
   }
   
}
