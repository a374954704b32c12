using UnityEngine;

/// <summary>
/// This class only sets the label and its size; it reacts to no touch.
/// </summary>
public class DisableAdsButton : MonoBehaviour {

	// Use this for initialization
	void Start () {
		if (Application.systemLanguage == SystemLanguage.Russian || Application.systemLanguage == SystemLanguage.Ukrainian || Application.systemLanguage == SystemLanguage.Belarusian)
			guiText.text = "Отключить\nрекламу";
		//adjust size of text to screen
		guiText.fontSize = (int)(Screen.height * 0.09375f) - 10;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
