/*
 * Toggles a set of lights and moving platforms each time something enters this object's trigger. A
 * cooldown, read from the PressButton component on the same object, blocks repeat presses. The
 * on/off state lives in a static array that all buttons share, one slot per index.
 */
using UnityEngine;

public class Level7PlatformMovingButton : MonoBehaviour
{
    public MovingLeftRight[] platformsH;
    public MovingTopBottom[] platformsV;
    public GameObject[] lights;

    public int index;
    [HideInInspector]public bool canBePressed = true;

    /// <summary>
    /// Shared by every instance, so index must be 0 to 2. Start clears the slot, so each button
    /// begins off.
    /// </summary>
    static bool[] activated = new bool[3];

    private void Start()
    {
        activated[index] = false;
    }

    public void OnTriggerEnter2D()
    {
        if (canBePressed)
        {
            canBePressed = false;
            // Pressing is re-enabled after coolDown seconds. Until then, trigger entries are
            // ignored.
            Invoke("CanBePressedAgain", gameObject.GetComponent<PressButton>().coolDown);

            // The state flips before the branch, so the first press turns the lights on and
            // restarts the platforms.
            activated[index] = !activated[index];
            if (activated[index])
            {
                foreach(GameObject light in lights)
                {
                    light.SetActive(true);
                }
                foreach (MovingLeftRight platform in platformsH)
                {
                    platform.MovingAgain();
                }
                foreach (MovingTopBottom platform in platformsV)
                {
                    platform.MovingAgain();
                }
            }
            else
            {
                foreach (GameObject light in lights)
                {
                    light.SetActive(false);
                }
                foreach (MovingLeftRight platform in platformsH)
                {
                    platform.StopMoving();
                }
                foreach (MovingTopBottom platform in platformsV)
                {
                    platform.StopMoving();
                }
            }
        }
    }

    void CanBePressedAgain()
    {
        canBePressed = true;
    }
}
