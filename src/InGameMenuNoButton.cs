/*
 * Closes the in-game menu when a touch begins on its text or Escape is held. It hides its parent
 * menu, brings back the menu button and GUI, restores time and unblocks player input 0.2 s later.
 */
using UnityEngine;

public class InGameMenuNoButton : MonoBehaviour
{
    public GameObject menuButton;
    public GuiManager gm;
    [HideInInspector]
    public bool cooldown;
    int cooldownTimer = 12;
	// Use this for initialization
	void Start ()
    {
        if (Application.systemLanguage == SystemLanguage.Russian ||
            Application.systemLanguage == SystemLanguage.Ukrainian ||
            Application.systemLanguage == SystemLanguage.Belarusian)
        {
            GetComponent<GUIText>().text = "Нет";
            GetComponentsInChildren<GUIText>()[1].text = "Нет";
        }
        GetComponent<GUIText>().fontSize = (int)(Screen.height * 0.09375)-4;
        GetComponentsInChildren<GUIText>()[1].fontSize = GetComponent<GUIText>().fontSize;
	}
	
	void Update ()
    {
        if (!cooldown)
        {
            if (Input.touchCount > 0 && (GetComponent<GUIText>().HitTest(Input.GetTouch(0).position) && Input.GetTouch(0).phase == TouchPhase.Began)|| Input.GetKey(KeyCode.Escape))
            {
                transform.parent.gameObject.SetActive(false);
                menuButton.SetActive(true);
                gm.showAllForMenu();
                Invoke("UnblockInput", 0.2f);
                // Restored before the next frame, so the scaled-time Invoke above can count its
                // 0.2 s.
                Time.timeScale = 1;
                // Puts the menu button on cooldown so the same press cannot reopen the menu.
                menuButton.GetComponent<InGameMenuButton>().cooldown = true;
            }
        }
        else
        {
            cooldownTimer--;
            if (cooldownTimer == 0)
            {
                cooldownTimer = 12;
                cooldown = false;
            }
        }
	}

    void UnblockInput()
    {
        gm.playerMove.blockInput = false;
    }
}
