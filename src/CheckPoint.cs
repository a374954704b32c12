/*
 * Saves its checkPoint number to PlayerPrefs on trigger entry, shows saving, then destroys itself.
 */
using UnityEngine;

public class CheckPoint : MonoBehaviour {
	
	public int checkPoint;
	
	
	void OnTriggerEnter2D(){
		PlayerPrefs.SetInt("checkPoint", checkPoint);
		GameObject.Find("_GUI").GetComponent<GuiManager>().Saving();
		Destroy(gameObject);
	}
}
