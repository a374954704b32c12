using UnityEngine;
using UnityEngine.Serialization;

public class FloorButton : MonoBehaviour
{
	public GameObject buttonActive;
	public GameObject buttonNotActive;
	
	[FormerlySerializedAs("canBePresed")] public bool canBePressed = true;
	
	
	/// <summary>
	/// Shows the pressed state while something is on the button; canBePressed is only ever set to
	/// true here.
	/// </summary>
	void OnTriggerEnter2D()
	{
		if (canBePressed)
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
		canBePressed = true;
		
		buttonActive.SetActive(true);
		buttonNotActive.SetActive(false);
		audio.Play();
	}
}
