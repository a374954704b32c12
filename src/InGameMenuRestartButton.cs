/*
 * Restarts the current scene when a touch begins on its text. It fades the screen and music, saves
 * 1 under "Reload" and reloads the loaded scene after one second.
 */
using UnityEngine;

public class InGameMenuRestartButton : MonoBehaviour
{
    public GuiManager gm;
    bool touched;
    // Use this for initialization
    void Start()
    {
        if (Application.systemLanguage == SystemLanguage.Russian ||
            Application.systemLanguage == SystemLanguage.Ukrainian ||
            Application.systemLanguage == SystemLanguage.Belarusian)
        {
            GetComponent<GUIText>().text = "Перезапуск";
            GetComponentsInChildren<GUIText>()[1].text = "Перезапуск";
        }
        GetComponent<GUIText>().fontSize = (int)(Screen.height * 0.09375) - 4;
        GetComponentsInChildren<GUIText>()[1].fontSize = GetComponent<GUIText>().fontSize;
    }

    void Update()
    {
        if (!touched && Input.touchCount > 0)
        {
            if (GetComponent<GUIText>().HitTest(Input.GetTouch(0).position))
            {
                if (Input.GetTouch(0).phase == TouchPhase.Began)
                {
                    gm.Fade();
                    gm.FadeMusic();
                    // Never cleared, so later touches are ignored until the scene reloads.
                    touched = true;
                    // Invoke runs on scaled time, so timeScale must be back at 1 for Reload to
                    // fire while the menu has paused the game.
                    Time.timeScale = 1;
                    PlayerPrefs.SetInt("Reload", 1);
                    Invoke("Reload", 1f);
                }
            }
        }
    }

    void Reload()
    {
        Application.LoadLevel(Application.loadedLevelName);
    }
}
