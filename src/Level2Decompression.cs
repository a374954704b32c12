/*
 * Applies vent forces each physics step to every rigidbody in the trigger except those tagged
 * "Robot". Enemies and the player are killed on contact, and every body is also pushed.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class Level2Decompression : MonoBehaviour {
	[FormerlySerializedAs("xStrenght")] public float xStrength;
	
	[FormerlySerializedAs("ventStrenght")] public float ventStrength=10.0f;
	
	void OnTriggerEnter2D(Collider2D c)
	{
		if(c.tag!="Robot")
			VentGoUp(c.rigidbody2D);
	}
	
	void OnTriggerStay2D(Collider2D c)
	{
		if(c.tag!="Robot")
			VentGoUp(c.rigidbody2D);
	}
	
	void VentGoUp(Rigidbody2D body)
	{
		var layer=body.gameObject.layer;
		
		if(body.tag=="Enemy")
			body.GetComponent<EnemyAI>().Die(0f,0f,false);
		else
			if(body.tag=="Player")
			body.GetComponent<PlayerMove>().Die(0,0);
		
		// This test and the next one are separate, so layers 18 and 20 get this push plus the base
		// push in the else branch. With ventStrength 10 that is 37 + 10 = 47 upward per call,
		// against 150 for layer 11.
		if(layer==18||layer==20)
		{
			body.AddForce(Vector2.up*ventStrength*3.7f);
			body.AddForce(Vector2.right*xStrength*3.7f);
		}
			
		if(layer==11)
		{
			body.AddForce(Vector2.up*ventStrength*15.0f);
			body.AddForce(Vector2.right*xStrength*15.0f);
		}
		else
		{
			body.AddForce(Vector2.up*ventStrength);
			body.AddForce(Vector2.right*xStrength);
		}
	}
}
