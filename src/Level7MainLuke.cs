/*
 * Controls green and red hatch groups and a main hatch from floor buttons. Every button enter or
 * exit calls CheckButtons, which checks whether any green and any red button is active and
 * schedules open or close calls. The first open of each color flies the camera to it and opens
 * after 2.5 s; later opens happen at once. The main hatch on this object opens 2.5 s after both
 * colors are held and closes 0.5 s after either is released.
 */
using UnityEngine;

public class Level7MainLuke : MonoBehaviour {
	
	public Animator[] greenLukeAnimators;
	public Animator[] redLukeAnimators;
	public Level7FloorButton[] greenButtons;
	public Level7FloorButton[] redButtons;
	public GameObject[] greenLights;
	public GameObject[] redLights;
	public GameObject startDialogue;
	public PlayerMove pm;
	public Transform greenObjectToShow, redObjectToShow, finalObjectToShow;
	public GameObject redLukeLeftCollider;
	public GameObject redLukeRightCollider;
	
	Animator animator;
	bool firstTimeGreenButton = true;
	bool firstTimeRedButton = true;
	
	void Start(){
		animator = GetComponent<Animator>();
	}
	
	public void CheckButtons(){
		bool greenButtonPressed = false;
		bool redButtonPressed = false;
		
		// Clearing any pending open and close triggers first means only triggers set after this
		// call reach the animators.
		foreach (Animator a in greenLukeAnimators){
			a.ResetTrigger("open");
			a.ResetTrigger("close");
		}
		
		foreach (Animator a in redLukeAnimators){
			a.ResetTrigger("open");
			a.ResetTrigger("close");
		}
		
		
		foreach(Level7FloorButton go in greenButtons){
			if (go.activated){
				greenButtonPressed = true;
				break;
			}
		}
		
		foreach(Level7FloorButton go in redButtons){
			if (go.activated){
				redButtonPressed = true;
				break;
			}
		}
		
		
		if (greenButtonPressed){
			// Cancelling the pending close stops a release followed by a quick press from shutting
			// the green hatches.
			CancelInvoke("CloseGreen");
			if (firstTimeGreenButton){
				// With Reload at 1, the start dialogue is removed and input is blocked for 4 s;
				// otherwise the dialogue is shown.
				int reload =  PlayerPrefs.GetInt("Reload",0);
				if (reload == 1){
					Destroy(startDialogue);
					pm.BlockInput(4f);
				}
				else{
					startDialogue.SetActive(true);
					pm.BlockInput(0);
				}
				// Zeroing horizontal velocity stops the player while keeping vertical motion.
				pm.rigidbody2D.velocity = new Vector2 (0, pm.rigidbody2D.velocity.y);
				Camera.main.GetComponent<CameraFollow>().ChangeTargetAndReturn(greenObjectToShow, 4.5f);
				Invoke("OpenGreen", 2.5f);
			}
			else{
				OpenGreen();
			}
		}
		else{
			// Before the first open, closes wait 5 s; after it, they wait 0.5 s.
			if (firstTimeGreenButton){
				Invoke("CloseGreen", 5);	
			}
			else{
				Invoke("CloseGreen", 0.5f);	
			}
		}
		
		if (redButtonPressed){
			CancelInvoke("CloseRed");
			if (firstTimeRedButton){
				pm.BlockInput(5.5f);
				pm.rigidbody2D.velocity = new Vector2 (0, pm.rigidbody2D.velocity.y);
				Camera.main.GetComponent<CameraFollow>().ChangeTargetAndReturn(redObjectToShow, 4.5f);
				Invoke("OpenRed", 2.5f);	
			}
			else{
				OpenRed();
			}
		}
		else{
			if (firstTimeRedButton){
				Invoke("CloseRed", 5);	
			}
			else{
				Invoke("CloseRed", 0.5f);	
			}
		}
		
		animator.ResetTrigger("open");
		animator.ResetTrigger("close");
		if (redButtonPressed && greenButtonPressed){	
			CancelInvoke("FinalClose");
			pm.BlockInput(5.5f);
			pm.rigidbody2D.velocity = new Vector2 (0, pm.rigidbody2D.velocity.y);
			// The final camera flight runs only after both colors have opened once, since a
			// first-open call already flies the camera.
			if (!firstTimeGreenButton && !firstTimeRedButton){
				Camera.main.GetComponent<CameraFollow>().ChangeTargetAndReturn(finalObjectToShow, 4.5f);
			}
			
			Invoke("FinalOpen", 2.5f);
		}
		else{
			Invoke("FinalClose", 0.5f);
		}
	}
	
	void FinalOpen(){
		animator.SetTrigger("open");
		audio.Play();
	}
	
	void FinalClose(){
		animator.SetTrigger("close");
		audio.Play();
	}
	
	void OpenGreen(){
		firstTimeGreenButton = false;
		foreach (Animator a in greenLukeAnimators){
			a.SetTrigger("open");
		}
		foreach(GameObject go in greenLights){
			go.SetActive(true);
		}	
		audio.Play();
	}
	
	void OpenRed(){
		firstTimeRedButton = false;
		foreach (Animator a in redLukeAnimators){
			a.SetTrigger("open");
		}		
		foreach(GameObject go in redLights){
			go.SetActive(true);
		}	
		// The red hatch colliders turn on 1 s after opening, and CloseRed turns them off again.
		Invoke("EnableRedCollider", 1);
		audio.Play();
	}
	
	void CloseGreen(){
		foreach (Animator a in greenLukeAnimators){
			a.SetTrigger("close");
		}
		foreach(GameObject go in greenLights){
			go.SetActive(false);
		}	
		audio.Play();
	}
	
	void CloseRed(){
		foreach (Animator a in redLukeAnimators){
			a.SetTrigger("close");
		}
		foreach(GameObject go in redLights){
			go.SetActive(false);
		}		
		redLukeLeftCollider.GetComponent<BoxCollider2D>().enabled = false;
		redLukeRightCollider.GetComponent<BoxCollider2D>().enabled = false;
		audio.Play();
	}
	
	void EnableRedCollider(){
		redLukeLeftCollider.GetComponent<BoxCollider2D>().enabled = true;
		redLukeRightCollider.GetComponent<BoxCollider2D>().enabled = true;
	}
}
