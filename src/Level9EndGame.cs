/*
 * Ends the game on entry. It saves progress and win flags, fades out the screen and music, and
 * loads the Escape scene after 1.5 s.
 */
using UnityEngine;

public class Level9EndGame : MonoBehaviour {

	public PlayerMove pm;
	public GuiManager gm;
	int currentLevel;

	void OnTriggerEnter2D () {
		PlayerPrefs.SetInt("checkPoint", 0);
		// The level number is whatever follows the first five characters of the scene name, so
		// Level9 gives 9.
		currentLevel = int.Parse(Application.loadedLevelName.Substring(5));
		int levelsPassed = PlayerPrefs.GetInt("levelsPassed", 0);
		// Writes the literal 9, but only when the current level is beyond the stored progress.
		if (currentLevel>levelsPassed)
			PlayerPrefs.SetInt("levelsPassed", 9);
		PlayerPrefs.SetInt("lastLevel", 0);
		PlayerPrefs.SetInt("Reload", 0);
		PlayerPrefs.SetInt ("WinTheGame", 1);
		// Time scale is restored before the scene changes because it is global.
		Time.timeScale = 1f;
		pm.blockInput = true;
		gm.Fade();
		gm.FadeMusic();
		Invoke("LoadNewLevel", 1.5f);
	}

	void LoadNewLevel(){
		Application.LoadLevel("Escape");
	}
}
