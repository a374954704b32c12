/*
 * Starts a new game on tap unless another menu choice is already under way. It sets the level to 1
 * with no checkpoint, starts MenuFader's fade-out and loads the LevelLoader scene 1.8 seconds
 * later.
 */
using UnityEngine;

public class NewGameButton : MonoBehaviour {

	public MenuFader mf;
	bool touched = false;

	// Use this for initialization
	void Start () {
		if (Application.systemLanguage == SystemLanguage.Russian || Application.systemLanguage == SystemLanguage.Ukrainian || Application.systemLanguage == SystemLanguage.Belarusian)
			guiText.text = "Новая Игра";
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
					// This local lookup hides the mf field, so the check and the set use the
					// camera's MenuFader flag that the other menu buttons read.
					MenuFader mf = Camera.main.GetComponent<MenuFader>();

					if (!mf.menuChosen)
					{
						PlayerPrefs.SetInt("checkPoint", 0);
						PlayerPrefs.SetInt("lastLevel", 1);
						mf.ShowLoading();
						touched = true;
						Invoke("LoadNewGame", 1.8f);
						mf.menuChosen = true;
						PlayerPrefs.SetString("skipAdThisTime", "y");
					}
				}
			}
		}
	}

	void LoadNewGame() {
		Application.LoadLevel("LevelLoader");
	}
}
