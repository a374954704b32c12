/*
 * Destroys whatever enters this trigger unless it is tagged Player.
 */
using UnityEngine;

public class Level3DestroyTrigger: MonoBehaviour
{
	 void OnTriggerEnter2D(Collider2D c)
    {
        if(c.tag != "Player")
        {
            Destroy(c.gameObject);
        }
    }
}
