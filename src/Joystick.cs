using UnityEngine;

/*
 * The on-screen stick: attach to a GUITexture. position is the offset of the finger that began on it
 * from its centre, over half its size.
 */

[RequireComponent(typeof(GUITexture))]
public class Joystick : MonoBehaviour {

	[HideInInspector]
	public Vector2 position;

	// The index of the touch that began on the stick, or -1 while no finger holds it.
	int finger = -1;

	void Update () {
		Touch[] touches = Input.touches;
		if (finger < 0) {
			for (int i = 0; i < touches.Length; i++) {
				if (touches[i].phase == TouchPhase.Began && guiTexture.HitTest(touches[i].position)) {
					finger = i;
					break;
				}
			}
		}
		if (finger < 0)
			return;
		if (finger >= touches.Length || touches[finger].phase == TouchPhase.Ended || touches[finger].phase == TouchPhase.Canceled) {
			finger = -1;
			position = Vector2.zero;
			return;
		}
		// The centre of the texture on the screen, and the offset of the finger over half the size.
		Rect inset = guiTexture.pixelInset;
		Vector2 centre = new Vector2(transform.position.x * Screen.width + inset.x + inset.width / 2, transform.position.y * Screen.height + inset.y + inset.height / 2);
		Vector2 offset = touches[finger].position - centre;
		position = new Vector2(Mathf.Clamp(offset.x / (inset.width / 2), -1, 1), Mathf.Clamp(offset.y / (inset.height / 2), -1, 1));
	}

	/// <summary>
	/// As MobileButton's: any touch on the stick except a canceled one.
	/// </summary>
	public bool ButtonHitTest () {
		foreach (Touch touch in Input.touches) {
			if (guiTexture.HitTest(touch.position) && touch.phase != TouchPhase.Canceled) {
				return true;
			}
		}
		return false;
	}
}
