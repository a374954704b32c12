/*
 * Handles a touch button drawn by a GUITexture. At start it enlarges the button on dense screens
 * and shifts it on wide ones. Each Update sets pressed from the current touches, while
 * ButtonHitTest checks the touches whenever it is called.
 */
using UnityEngine;

/*
 * Attach this script to the default button - which must contain the GUITexture component
 */

[RequireComponent(typeof(GUITexture))]
public class MobileButton : MonoBehaviour {
	
	public bool pressed;
	public bool singleTouch;

	void Start () {
		if (Screen.dpi > 300) {
			// For example, 466 dpi gives a scale of 2, so a 64-pixel inset grows to 128 and x
			// becomes -64, centring it on the transform.
			float scale = Screen.dpi/233.0f;
			Rect oldPixelInset = new Rect(guiTexture.pixelInset);
			oldPixelInset.width *= scale;
			oldPixelInset.height *= scale;
			oldPixelInset.x = -oldPixelInset.width/2;
			oldPixelInset.y = -oldPixelInset.height/2;
			guiTexture.pixelInset = oldPixelInset;
		}
		
		// Screen width in inches. If Screen.dpi reports 0, the float division gives infinity and
		// the widest case applies.
		float diagonal =(Screen.width/Screen.dpi);
		if (diagonal>12f) {
			// Moves x toward 1 and y toward 0, for example x 0.1 becomes about 0.49 and y 0.2
			// becomes 0.1.
			transform.position+=new Vector3((1f-transform.position.x)/2.3f,-transform.position.y/2f,0);
		} else if (diagonal>8f) {
			transform.position+=new Vector3((1f-transform.position.x)/2.6f,-transform.position.y/2.2f,0);
		}

	}

	void Update () {
	    // Cleared every frame, so pressed is true only in frames with a qualifying touch.
	    pressed = false;
		
		// if there's no touch stop here
		if (Input.touchCount<=0) {
			return;
		}
		
		foreach(Touch touch in Input.touches) {
			if (singleTouch) {
				// Only a touch in its Began phase counts here, so a tap sets pressed for a single
				// frame; otherwise a held touch keeps it set.
				if (GetComponent<GUITexture>().HitTest(touch.position) && touch.phase==TouchPhase.Began) {
					pressed = true;
				}
			} else {
				if (GetComponent<GUITexture>().HitTest(touch.position)) {
					if(touch.phase==TouchPhase.Began || touch.phase==TouchPhase.Moved ||  touch.phase==TouchPhase.Stationary) {
						pressed = true;
					}				
                }
			}
		}
	}

	public bool ButtonHitTest () {
        // if there's no touch stop here
        if (Input.touchCount>0) {
	        foreach(Touch touch in Input.touches) {
				// Ended touches count here too, unlike in Update.
				if (GetComponent<GUITexture>().HitTest(touch.position) && touch.phase!=TouchPhase.Canceled) {
					return true;
				}
	        }
		}
        return false;
	}
}
