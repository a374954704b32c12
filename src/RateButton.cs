using UnityEngine;

public class RateButton : MonoBehaviour {

	// Use this for initialization
	void Start () {
		if (Application.systemLanguage == SystemLanguage.Russian || Application.systemLanguage == SystemLanguage.Ukrainian || Application.systemLanguage == SystemLanguage.Belarusian)
			guiText.text = "Оценить";
		//adjust size of text to screen
		guiText.fontSize = (int)(Screen.height * 0.09375f) - 10;
	}
	
	// Update is called once per frame
	void Update () {
		// There is no guard flag, so each new touch on the label opens the store page again.
		if (Input.touchCount > 0)//only one touch
		{
			if (guiText.HitTest(Input.GetTouch(0).position))
			{
				if (Input.GetTouch(0).phase == TouchPhase.Began)
					Application.OpenURL("market://details?id=com.velsania.cosmicescape");
			}
		}
	}
}
