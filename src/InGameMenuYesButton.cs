/*
 * Leaves for the Menu scene when a touch begins on its text. It fades the screen and music, and
 * after one second saves the current local time and loads the scene.
 */
using UnityEngine;

public class InGameMenuYesButton : MonoBehaviour
{
    public GuiManager gm;
    bool touched;
	// Use this for initialization
	void Start ()
    {
        if (Application.systemLanguage == SystemLanguage.Russian ||
            Application.systemLanguage == SystemLanguage.Ukrainian ||
            Application.systemLanguage == SystemLanguage.Belarusian)
        {
            GetComponent<GUIText>().text = "Да";
            GetComponentsInChildren<GUIText>()[1].text = "Да";
        }
        GetComponent<GUIText>().fontSize = (int)(Screen.height * 0.09375) - 4;
        GetComponentsInChildren<GUIText>()[1].fontSize = GetComponent<GUIText>().fontSize;
	}
	
	void Update ()
    {
        if (!touched && Input.touchCount > 0)
        {
            if (GetComponent<GUIText>().HitTest(Input.GetTouch(0).position)) 
            {
                if (Input.GetTouch(0).phase == TouchPhase.Began)
                {
                    gm.Fade();
                    gm.FadeMusic();
                    touched = true;
                    // Without timeScale back at 1, the paused game would keep the one-second
                    // Invoke from firing.
                    Time.timeScale = 1;
                    Invoke("LoadMenu", 1f);
                }
            }
        }
	}

    void LoadMenu()
    {
        // The time is stored as text, as year-month-day with 24-hour time, under "showLogo".
        PlayerPrefs.SetString("showLogo", string.Format("{0:yyyy-MM-dd HH:mm:ss}", System.DateTime.Now));
        Application.LoadLevel("Menu");
    }
}
