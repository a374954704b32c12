using UnityEngine;

/*
 * A speech bubble by its object: while enabled it shows englishString, or russianString with a Russian,
 * Ukrainian or Belarusian system language, shifted by offsetX.
 */

public class SpeechBubble : MonoBehaviour {

	public string englishString;
	public string russianString;
	public float offsetX = 2;

	// The bubble's point in the world, kept current; the dialogues measure taps against it.
	[HideInInspector]
	public Vector3 bubbleWorldPos;

	void Update () {
		bubbleWorldPos = transform.position + new Vector3(offsetX, 0, 0);
	}

	void OnGUI () {
		Update();
		string text = englishString;
		if (Application.systemLanguage == SystemLanguage.Russian || Application.systemLanguage == SystemLanguage.Ukrainian || Application.systemLanguage == SystemLanguage.Belarusian)
			text = russianString;
		// GUI rectangles count y from the top of the screen.
		Vector3 screen = Camera.main.WorldToScreenPoint(bubbleWorldPos);
		GUI.Label(new Rect(screen.x - 120, Screen.height - screen.y - 40, 240, 80), text);
	}
}
