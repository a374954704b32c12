/*
 * Each press toggles the vent effect and keeps the vent's RotatingZ enabled exactly when the
 * effect is active. The first press also moves the dead body to layer 12, its Body child to layer
 * 20, and its listed limbs and head to layer 18. Level4VentUp pushes objects on layers 18 and 20
 * 3.7 times harder.
 */
using UnityEngine;

public class Level4VentOnButton : MonoBehaviour {
	
	[HideInInspector]
	public bool canBePressed = true;
	public GameObject ventEffect;
	public RotatingZ ventRotation;
	public GameObject deadBody;
	bool firstTime = true;
	
	public void OnTriggerEnter2D() {
		if (canBePressed == true) {		
			canBePressed = false;
			ventEffect.SetActive(!ventEffect.activeSelf);
			if (ventEffect.activeSelf){
				ventRotation.enabled = true;
			}
			else{
				ventRotation.enabled = false;
			}
			Invoke("CanBePressedAgain", GetComponent<PressButton>().coolDown);
		
			if (firstTime){
				firstTime = false;
				deadBody.layer = 12;
				// Each child is looked up by name, so every listed name must exist under the dead
				// body.
				deadBody.transform.FindChild("Body").gameObject.layer = 20;
				deadBody.transform.FindChild("LeftLeg").gameObject.layer = 18;
				deadBody.transform.FindChild("RightLeg").gameObject.layer = 18;
				deadBody.transform.FindChild("LeftHand").gameObject.layer = 18;
				deadBody.transform.FindChild("RightHand").gameObject.layer = 18;
				deadBody.transform.FindChild("LeftHandBottom").gameObject.layer = 18;
				deadBody.transform.FindChild("RightHandBottom").gameObject.layer = 18;
				deadBody.transform.FindChild("LeftLegBottom").gameObject.layer = 18;
				deadBody.transform.FindChild("RightLegBottom").gameObject.layer = 18;
				deadBody.transform.FindChild("Head").gameObject.layer = 18;
			}
		}
		
	}
	
	void CanBePressedAgain(){
		canBePressed = true;
	}
}
