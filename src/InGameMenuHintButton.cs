/*
 * Shows a button that plays a rewarded video and then opens a hint video chosen for the current
 * progress. A touch that begins on the text calls AdManager.ShowVideo on the main camera, and
 * further touches are ignored for 0.5 s. When the video finishes, AdManager calls the static
 * ShowHint. ShowHint reads the level number from the scene name and the saved checkpoint, and
 * opens a link chosen by both.
 */
using UnityEngine;

public class InGameMenuHintButton : MonoBehaviour
{
    bool touched;
	void Start ()
    {
        if (Application.systemLanguage == SystemLanguage.Russian ||
            Application.systemLanguage == SystemLanguage.Ukrainian ||
            Application.systemLanguage == SystemLanguage.Belarusian)
		{
            GetComponent<GUIText>().text = "Подсказка за показ рекламы";
            GetComponentsInChildren<GUIText>()[1].text = "Подсказка за показ рекламы";
        }
        // This text is 21 points smaller than the other menu texts; at a screen height of 720 it
        // gets 67 - 21 = 46.
        GetComponent<GUIText>().fontSize = (int)(Screen.height * 0.09375) - 21;
        GetComponentsInChildren<GUIText>()[1].fontSize = GetComponent<GUIText>().fontSize;
        // With no connection only the main text is emptied, and its child text keeps its string.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            GetComponent<GUIText>().text = string.Empty;
        }
	}
	
	void Update ()
    {
        if (!touched && Input.touchCount > 0)
        {
            if (GetComponent<GUIText>().HitTest(Input.GetTouch(0).position)) 
            {
                if (Input.GetTouch(0).phase == TouchPhase.Began)
                {
                    touched = true;
                    Camera.main.GetComponent<AdManager>().ShowVideo();
                    Invoke("UnTouch", 0.5f);
                }
            }
        }
	}

    public static void ShowHint()
    {
        // The level number is whatever follows the first five characters of the scene name, so a
        // five-character prefix followed by "7" gives 7. A shorter or non-numeric name makes
        // Substring or int.Parse throw.
        int lvl = int.Parse(Application.loadedLevelName.Substring(5));
        // Defaults to 0 when no checkpoint has been saved, which picks the first link of a level.
        int checkpoint = PlayerPrefs.GetInt("checkPoint", 0);
        // Level numbers outside 1 to 9 match no case and open nothing.
        switch (lvl)
        {
            // Level 1 splits at checkpoints 2 and 4, so checkpoint 3 opens its second link.
            case 1:
                if (checkpoint < 2)
                {
                    Application.OpenURL("https://youtu.be/HINT_L1_A");
                }
                else if (checkpoint < 4)
                {
                    Application.OpenURL("https://youtu.be/HINT_L1_B");
                }
                else
                {
                    Application.OpenURL("https://youtu.be/HINT_L1_C");
                }
                break;
            // Levels 2, 3, 4, 7 and 8 split at 1 and 2: checkpoint 0 gets the first link, 1 the
            // second, and 2 or more the third.
            case 2:
                if (checkpoint < 1)
                {
                    Application.OpenURL("https://youtu.be/HINT_L2_A");
                }
                else if (checkpoint < 2)
                {
                    Application.OpenURL("https://youtu.be/HINT_L2_B");
                }
                else
                {
                    Application.OpenURL("https://youtu.be/HINT_L2_C");
                }
                break;
            case 3:
                if (checkpoint < 1)
                {
                    Application.OpenURL("https://youtu.be/HINT_L3_A");
                }
                else if (checkpoint < 2)
                {
                    Application.OpenURL("https://youtu.be/HINT_L3_B");
                }
                else
                {
                    Application.OpenURL("https://youtu.be/HINT_L3_C");
                }
                break;
            case 4:
                if (checkpoint < 1)
                {
                    Application.OpenURL("https://youtu.be/HINT_L4_A");
                }
                else if (checkpoint < 2)
                {
                    Application.OpenURL("https://youtu.be/HINT_L4_B");
                }
                else
                {
                    Application.OpenURL("https://youtu.be/HINT_L4_C");
                }
                break;
            // Levels 5, 6 and 9 have one link whatever the checkpoint.
            case 5:
                Application.OpenURL("https://youtu.be/HINT_L5");
                break;
            case 6:
                Application.OpenURL("https://youtu.be/HINT_L6");
                break;
            case 7:
                if (checkpoint < 1)
                {
                    Application.OpenURL("https://youtu.be/HINT_L7_A");
                }
                else if (checkpoint < 2)
                {
                    Application.OpenURL("https://youtu.be/HINT_L7_B");
                }
                else
                {
                    Application.OpenURL("https://youtu.be/HINT_L7_C");
                }
                break;
            case 8:
                if (checkpoint < 1)
                {
                    Application.OpenURL("https://youtu.be/HINT_L8_A");
                }
                else if (checkpoint < 2)
                {
                    Application.OpenURL("https://youtu.be/HINT_L8_B");
                }
                else
                {
                    Application.OpenURL("https://youtu.be/HINT_L8_C");
                }
                break;
            case 9:
                Application.OpenURL("https://youtu.be/HINT_L9");
                break;
        }
    }

    /// <summary>
    /// Invoked 0.5 s after a touch, letting the button react again.
    /// </summary>
    void UnTouch()
    {
        touched = false;
    }
}
