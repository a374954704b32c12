/*
 * Reports presence on a floor button to Level7MainLuke. Any exit clears activated, even if another
 * collider is still inside.
 */
using UnityEngine;

public class Level7FloorButton : MonoBehaviour {
	
	public Level7MainLuke mainLuke;
	
	public bool activated;
	
	void OnTriggerEnter2D(){
		if (!activated){
			activated = true;
			mainLuke.CheckButtons();	
		}
	}
	
	void OnTriggerExit2D(){
		activated = false;
		mainLuke.CheckButtons();	
	}
}
