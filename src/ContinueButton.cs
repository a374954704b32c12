using UnityEngine;

public class ContinueButton : MonoBehaviour {

	public MenuFader mf;
	bool touched = false;
	int lastLevel;

	// Use this for initialization
	void Start () {
		if (Application.systemLanguage == SystemLanguage.Russian || Application.systemLanguage == SystemLanguage.Ukrainian || Application.systemLanguage == SystemLanguage.Belarusian)
			guiText.text = "Продолжить";
		//adjust size of text to screen
		guiText.fontSize = (int)(Screen.height * 0.09375f) - 10;
		lastLevel = PlayerPrefs.GetInt("lastLevel", 1);//last level number
		int toCheck = PlayerPrefs.GetInt("checkPoint", 0);//if there is checkpoint - activate button
		// Hidden only on a fresh start: level 1, the default, with no checkpoint saved.
		if (lastLevel < 2 && toCheck == 0)
			gameObject.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
		if (!touched && Input.touchCount > 0)//only one touch
		{
			if (guiText.HitTest(Input.GetTouch(0).position))
			{
				if (Input.GetTouch(0).phase == TouchPhase.Began && !mf.menuChosen) {
					mf.ShowLoading();
					touched = true;
					// The 1.8 s delay lets the screen fade out; touched blocks repeats.
					Invoke("LoadGame", 1.8f);
					mf.menuChosen = true;
					// The menu resets this to "n" each time it loads.
					PlayerPrefs.SetString("skipAdThisTime", "y");
				}
			}
		}

	}

	void LoadGame() {
		Application.LoadLevel("LevelLoader");
	}
}
