/*
 * Opens the in-game menu on a touch, or when the Menu or Escape key is held. It hides itself and
 * the GUI, blocks player input and pauses time. It also puts the No button on cooldown so the same
 * press cannot close the menu at once.
 */
using UnityEngine;

public class InGameMenuButton : MonoBehaviour
{
    public GameObject inGameMenu;
    public GuiManager gm;
    public InGameMenuNoButton noButton;
    public bool cooldown;
    int cooldownTimer = 12;
    [HideInInspector]
    public static bool enabledMenu = true;
	// Use this for initialization
	void Start ()
    {
        enabledMenu = true;
        if (Application.systemLanguage == SystemLanguage.Russian ||
            Application.systemLanguage == SystemLanguage.Ukrainian ||
            Application.systemLanguage == SystemLanguage.Belarusian)
        {
            GetComponent<GUIText>().text = "Меню";
        }
        GetComponent<GUIText>().fontSize = (int)(Screen.height * 0.09375) - 4;
	}
	
	void Update ()
    {
        if (!cooldown)
        {
            if (enabledMenu)
            {
                // Because of operator precedence a touch counts only if it began on this text,
                // while a held Menu or Escape key opens the menu with no touch at all.
                if (Input.touchCount > 0 && (GetComponent<GUIText>().HitTest(Input.GetTouch(0).position) && Input.GetTouch(0).phase == TouchPhase.Began) || Input.GetKey(KeyCode.Menu) || Input.GetKey(KeyCode.Escape))
                {
                    gameObject.SetActive(false);
                    inGameMenu.SetActive(true);
                    gm.hideAllForMenu();
                    gm.playerMove.blockInput = true;
                    Time.timeScale = 0;
                    noButton.cooldown = true;
                }
            }
        }
        else
        {
            // Counts rendered frames, which keep running while timeScale is 0, so the 12 frames
            // pass even with the game paused.
            cooldownTimer--;
            if (cooldownTimer == 0)
            {
                cooldown = false;
                cooldownTimer = 12;
            }
        }
	}
}
