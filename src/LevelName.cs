using UnityEngine;

public class LevelName : MonoBehaviour {

	int lastLevel;
	public bool fadeOut = false;
	public float fadingSpeed;

	/// <summary>
	/// Awake runs even while the component is disabled, so the reload check comes before it is
	/// enabled.
	/// </summary>
	void Awake () {
		int reload = PlayerPrefs.GetInt("Reload", 0);
		// On a reload no level name is shown; Destroy takes effect at the end of the frame, so the
		// rest of Awake still runs.
		if (reload == 1)
			Destroy(gameObject);
		lastLevel = PlayerPrefs.GetInt("lastLevel", 1);//last level number
	}

	void Start () {
		SetName();
		// Example: height 1280 gives 100 - 4 = 96.
		guiText.fontSize = (int)(Screen.height * 0.078125f) - 4;
	}

	void FadingText() {
		// MoveTowards lowers alpha linearly by fadingSpeed per second; from alpha 1 at speed 2 it
		// takes about half a second.
		guiText.color = new Color(guiText.color.r, guiText.color.g, guiText.color.b, Mathf.MoveTowards(guiText.color.a, 0, Time.deltaTime * fadingSpeed));
		if (guiText.color.a < 0.05f)
			Destroy(gameObject);
	}

	void FixedUpdate() {
		if (fadeOut)
			FadingText();
	}

	void SetName()
	{
		if (Application.systemLanguage == SystemLanguage.Russian || Application.systemLanguage == SystemLanguage.Ukrainian || Application.systemLanguage == SystemLanguage.Belarusian)
		{
			// Levels outside 1 to 9 leave the text as set on the object.
			if (lastLevel == 1)
				guiText.text = "УРОВЕНЬ 1: РАБОЧИЕ БУДНИ";//get the name of next level
			else if (lastLevel == 2)
				guiText.text = "УРОВЕНЬ 2: АСФИКСИЯ";//get the name of next level
			else if (lastLevel == 3)
				guiText.text = "УРОВЕНЬ 3: КРАХ НАДЕЖДЫ";//get the name of next level
			else if (lastLevel == 4)
				guiText.text = "УРОВЕНЬ 4: ВОЗДУШНЫЙ УДАР";//get the name of next level
			else if (lastLevel == 5)
				guiText.text = "УРОВЕНЬ 5: УЯЗВИМОЕ МЕСТО";//get the name of next level
			else if (lastLevel == 6)
				guiText.text = "УРОВЕНЬ 6: ЛАБИРИНТ";//get the name of next level
			else if (lastLevel == 7)
				guiText.text = "УРОВЕНЬ 7: В ЛОГОВЕ ВРАГА";//get the name of next level
			else if (lastLevel == 8)
				guiText.text = "УРОВЕНЬ 8: СЕРДЦЕ МАШИНЫ";//get the name of next level
			else if (lastLevel == 9)
				guiText.text = "УРОВЕНЬ 9: ФИНАЛЬНЫЙ ОТСЧЁТ";//get the name of next level
		}
		else
		{
			if (lastLevel == 1)
				guiText.text = "LEVEL 1: WORK DAYS";//get the name of next level
			else if (lastLevel == 2)
				guiText.text = "LEVEL 2: ASPHYXIATION";//get the name of next level
			else if (lastLevel == 3)
				guiText.text = "LEVEL 3: HOPE COLLAPSE";//get the name of next level
			else if (lastLevel == 4)
				guiText.text = "LEVEL 4: OXYGEN STRIKE";//get the name of next level
			else if (lastLevel == 5)
				guiText.text = "LEVEL 5: VULNERABLE SPOT";//get the name of next level
			else if (lastLevel == 6)
				guiText.text = "LEVEL 6: LABYRINTH";//get the name of next level
			else if (lastLevel == 7)
				guiText.text = "LEVEL 7: BEHIND ENEMY LINES";//get the name of next level
			else if (lastLevel == 8)
				guiText.text = "LEVEL 8: HEART OF THE MACHINE";//get the name of next level
			else if (lastLevel == 9)
				guiText.text = "LEVEL 9: FINAL COUNTDOWN";//get the name of next level
		}
	}
}
