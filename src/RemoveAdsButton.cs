/*
 * Shows a square remove-ads button that calls BillingManager.Purchase on tap. It is destroyed at
 * start when there is no network or when the billing key already reads "y".
 */
using UnityEngine;

public class RemoveAdsButton : MonoBehaviour {

	public BillingManager bm;

	bool notActive;

	// Use this for initialization
	void Start () {
		if(Application.internetReachability == NetworkReachability.NotReachable ||
		   PlayerPrefs.GetString("bdfy34754bb7e", "n") == "y")
			Destroy(gameObject);
		//making button square, without this it is stretching
		float w = Screen.height / 12;
		// On a screen 720 pixels high the button is a 60-pixel square centered on its anchor.
		Rect button = new Rect(guiTexture.pixelInset);
		button.width = w;
		button.height = w;
		button.x = -button.width/2;
		button.y = -button.height/2;
		guiTexture.pixelInset = button;
		// Taps count only while notActive is true: first after 1.5 s, then again 2 s after each
		// tap.
		notActive = false;
		Invoke("ActivateAgain", 1.5f);
	}
	
	// Update is called once per frame
	void Update () {
		if (notActive && Input.touchCount > 0) {
			if (guiTexture.HitTest(Input.GetTouch(0).position))
			{
				if (Input.GetTouch(0).phase == TouchPhase.Began) {
					bm.Purchase();
					notActive = false;
					Invoke("ActivateAgain", 2f);
				}
			}
		}
	}

	void ActivateAgain() {
		notActive = true;
	}
}
