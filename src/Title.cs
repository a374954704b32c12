using UnityEngine;

/// <summary>
/// Font size follows height: 1280 pixels gives 120 + 3 = 123.
/// </summary>
public class Title : MonoBehaviour {

	// Use this for initialization
	void Start () {
		//adjust size of text to screen
		guiText.fontSize = (int)(Screen.height * 0.09375f) + 3;
	}
}
