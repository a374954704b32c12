/*
 * Localises the exit prompt for Russian, Ukrainian and Belarusian systems and scales both texts to
 * the screen height. It then deactivates itself, so the menu starts hidden until InGameMenuButton
 * opens it.
 */
using UnityEngine;

public class InGameMenu : MonoBehaviour
{
	// Use this for initialization
	void Start ()
    {
        if (Application.systemLanguage == SystemLanguage.Russian ||
            Application.systemLanguage == SystemLanguage.Ukrainian ||
            Application.systemLanguage == SystemLanguage.Belarusian)
        {
            GetComponent<GUIText>().text = "Вы хотите выйти?";
            GetComponentsInChildren<GUIText>()[1].text = "Вы хотите выйти?";
        }
        GetComponent<GUIText>().fontSize = (int)(Screen.height * 0.09375) - 4;
        GetComponentsInChildren<GUIText>()[1].fontSize = GetComponent<GUIText>().fontSize;
        gameObject.SetActive(false);
	}
}
