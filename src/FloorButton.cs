using UnityEngine;

public class FloorButton : MonoBehaviour
{
	public GameObject buttonActive;
	public GameObject buttonNotActive;
	
	public bool canBePresed = true;
	
	
	/// <summary>
	/// Shows the pressed state while something is on the button; canBePresed is only ever set to
	/// true here.
	/// </summary>
	void OnTriggerEnter2D()
	{
		if (canBePresed)
		{
			buttonActive.SetActive(false);
			buttonNotActive.SetActive(true);
			audio.Play();
		}
	}
	
	
	/// <summary>
	/// Any leaving collider releases the button, even if others are still on it.
	/// </summary>
	void OnTriggerExit2D()
	{
		canBePresed = true;
		
		buttonActive.SetActive(true);
		buttonNotActive.SetActive(false);
		audio.Play();
	}
}
