/*
 * A one-time button: once pressed, Update moves the platform's local y toward yPoint until it is
 * close enough.
 */
using UnityEngine;

public class Level4PlatformDown : MonoBehaviour {
	
	public GameObject platform;
	bool moving;
	float curSpeed;
	
	public float speed = 0.1f;
	public float yPoint = 0.1f;
	
	[HideInInspector]
	public bool canBePressed = true;	
	bool pressedFirstTime = true;
	
	public void OnTriggerEnter2D() {
		// pressedFirstTime makes this a one-time move, so later presses do nothing.
		if (canBePressed == true && pressedFirstTime == true) {	
			pressedFirstTime = false;
			moving = true;
			canBePressed = false;	
			Invoke("CanBePressedAgain", GetComponent<PressButton>().coolDown);
		}
		
	}
	
	/// <summary>
	/// Each frame moves y by speed toward yPoint and stops once y is within |speed| of it. From y =
	/// 0.5, with speed 0.1 and yPoint 0.1, it steps to 0.4, 0.3, 0.2 and 0.1, then stops. If y
	/// already equals yPoint, curSpeed stays 0 and the move ends at once.
	/// </summary>
	void Update(){
		if (moving){
			if (platform.transform.localPosition.y < yPoint){
				curSpeed = speed;
			}
			else if (platform.transform.localPosition.y > yPoint){
				curSpeed = -speed;
			}
			platform.transform.localPosition = new Vector3(platform.transform.localPosition.x,platform.transform.localPosition.y + curSpeed,platform.transform.localPosition.z);
			
			if (Mathf.Abs(platform.transform.localPosition.y - yPoint) < Mathf.Abs(speed)){
				moving = false;
			}	
		}
		
	}
	
	void CanBePressedAgain(){
		canBePressed = true;
	}
}
