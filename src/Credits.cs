/*
 * Sets the credits text for Russian, Ukrainian or Belarusian system languages and makes the font
 * smaller on physically wider screens.
 */
using UnityEngine;

public class Credits : MonoBehaviour {

	// Use this for initialization
	void Start () {
		if (Application.systemLanguage == SystemLanguage.Russian || Application.systemLanguage == SystemLanguage.Ukrainian || Application.systemLanguage == SystemLanguage.Belarusian)
			guiText.text = "Программист, дизайнер,\nаниматор, композитор:\nИван Петров\n\nДополнительные текстуры:\ntextures.example\n\nОгромное спасибо:\nМоим друзьям Пете, Саше, Грише;\nмоим родителям и брату;\n\nи особенно моей девушке\nЛене";
		//adjust size of text to screen
		guiText.fontSize = (int)(Screen.height * 0.09375f) - 20;

		// Screen width in inches: 1280 pixels at 160 dpi gives 8, which is not above 8, so the
		// 15-point cut applies.
		float sWidth = Screen.width / Screen.dpi;
		if (sWidth > 12)
			guiText.fontSize -= 53;
		else if (sWidth > 8)
			guiText.fontSize -= 38;
		else if (sWidth > 5)
			guiText.fontSize -= 15;
	}
}
