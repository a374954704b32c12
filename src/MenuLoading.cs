using UnityEngine;

/// <summary>
/// Label size follows screen height: 1280 pixels gives 100 - 4 = 96.
/// </summary>
public class MenuLoading : MonoBehaviour {

	// Use this for initialization
	void Start () {
		if (Application.systemLanguage == SystemLanguage.Russian || Application.systemLanguage == SystemLanguage.Ukrainian || Application.systemLanguage == SystemLanguage.Belarusian)
			guiText.text = "[загрузка]";
		//adjust size of text to screen
		guiText.fontSize = (int)(Screen.height * 0.078125f) - 4;
	}
}
