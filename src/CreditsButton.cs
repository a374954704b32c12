using UnityEngine;

public class CreditsButton : MonoBehaviour {
	
	public GameObject mainMenu;
	public GameObject credits;
	bool touched = false;

	// Use this for initialization
	void Start () {
		if (Application.systemLanguage == SystemLanguage.Russian || Application.systemLanguage == SystemLanguage.Ukrainian || Application.systemLanguage == SystemLanguage.Belarusian)
			guiText.text = "Авторы";
		//adjust size of text to screen
		guiText.fontSize = (int)(Screen.height * 0.09375f) - 10;
	}
	
	// Update is called once per frame
	void Update () {
		if (!touched && Input.touchCount > 0)//only one touch
		{
			if (guiText.HitTest(Input.GetTouch(0).position))
			{
				if (Input.GetTouch(0).phase == TouchPhase.Began) {
					// The fader is looked up on the main camera at each tap.
					MenuFader mf = Camera.main.GetComponent<MenuFader>();

					// Once a load has been chosen, the credits can no longer open.
					if (!mf.menuChosen)
					{
						mainMenu.SetActive(false);
						credits.SetActive(true);
					}
				}
			}
		}
	}
}
