/*
 * On entry and on each stay callback, pushes every rigidbody in the trigger that is not tagged
 * Robot: upward by ventStrength and to the right by xStrength. On layers 18 or 20 both forces are
 * 3.7 times larger, so a ventStrength of 10 gives 37.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class Level4VentUp : MonoBehaviour {
	
	[FormerlySerializedAs("xStrenght")] public float xStrength;
	[FormerlySerializedAs("ventStrenght")] public float ventStrength = 10f;
	
	private void OnTriggerEnter2D(Collider2D c) {
		if (c.tag != "Robot"){
			VentGoUp(c.rigidbody2D);
		}
	}    
	
	private void OnTriggerStay2D(Collider2D c) {
        if (c.tag != "Robot"){
			VentGoUp(c.rigidbody2D);
		}
    }  
	
	private void VentGoUp(Rigidbody2D body){
		int layerNumber = body.gameObject.layer;
		
		if (layerNumber == 18 || layerNumber == 20){
			body.AddForce( Vector2.up * ventStrength * 3.7f);
			body.AddForce( Vector2.right * xStrength * 3.7f);
		}
		else{
        	body.AddForce( Vector2.up * ventStrength);
			body.AddForce( Vector2.right * xStrength);
		}
	}
	
}
