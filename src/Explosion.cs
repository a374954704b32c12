/*
 * Runs one explosion. On start it turns to a random angle and shakes the camera if the main camera
 * has CameraFollow. It knocks back a player or enemy that enters its trigger, and two public
 * methods can spawn a burn mark below it and remove it.
 */
using UnityEngine;

public class Explosion : MonoBehaviour
{
	public float burnmarkOffset = -2.5f;
	public bool burnmark = true;
	public Vector2 dieForce = new Vector2(0f, -2000f);
	
	void Start()
	{
		// Integer Random.Range excludes its maximum, so the angle is a whole degree from 0 to 360.
		transform.rotation = Quaternion.Euler(0, 0, Random.Range(0, 361));
		
		CameraFollow camFol = Camera.main.GetComponent<CameraFollow>();
		if (camFol)
		{
			camFol.StartShake(0.35f, 0.4f);
		}
	}
	
	
	public void Burnmark()
	{
		if (burnmark)
		{
			// The integer range 1 to 4 excludes 4, so this loads Burnmark1, Burnmark2 or Burnmark3
			// from Resources.
			GameObject burnmarkPrefab = (GameObject)Instantiate(Resources.Load("Burnmark" + Random.Range(1, 4).ToString()));
			burnmarkPrefab.transform.position = new Vector3(transform.position.x, transform.position.y + burnmarkOffset, transform.position.z);
		}
	}
	
	
	public void DestroyExplosion()
	{
		Destroy(gameObject);
	}
	
	
	void OnTriggerEnter2D(Collider2D c)
	{
		if (c.tag == "Player")
		{
			// Each force sign follows which side of the centre the player is on. With the default
			// dieForce (0, -2000), a player above the centre gets -2000 vertically and one below
			// gets +2000.
			c.gameObject.GetComponent<PlayerMove>().Die(c.transform.position.x >= transform.position.x ? dieForce.x : -dieForce.x, 
			                                            c.transform.position.y > transform.position.y ? dieForce.y : -dieForce.y);
		}
		else if (c.tag == "Enemy")
		{
			// Enemies get the same signed force divided by 1.25, so -2000 becomes -1600.
			c.gameObject.GetComponent<EnemyAI>().Die(c.transform.position.x >= transform.position.x ? dieForce.x / 1.25f : -dieForce.x / 1.25f, 
			                                         c.transform.position.y > transform.position.y ? dieForce.y / 1.25f : -dieForce.y / 1.25f,
			                                        false);
		}
		else if (c.tag == "Robot")
		{
			GameObject.Find("_Player").GetComponent<PlayerMove>().HardRobotComebacking();
		}
	}
}
