/*
 * A press plays the hatch's open animation and sound 0.3 s later. When PressButton's cooldown
 * ends, the hatch closes with the same sound and the button accepts presses again.
 */
using UnityEngine;

public class Level3LukeOpen : MonoBehaviour {
	
	[HideInInspector]
	public bool canBePressed = true;
	Animator lukeAnimator;
	public GameObject luke;
	
	void Start(){
		lukeAnimator = luke.GetComponent<Animator>();
	}
	
	public void OnTriggerEnter2D() 
	{
		if (canBePressed == true) {
			canBePressed = false;
			Invoke("CanBePressedAgain", GetComponent<PressButton>().coolDown);	
			Invoke("OpenLuke", 0.3f);
		}
		
	}
	
	void OpenLuke(){
		lukeAnimator.SetTrigger("open");
		luke.audio.Play();
	}
	
	void CanBePressedAgain(){
		lukeAnimator.SetTrigger("close");
		canBePressed = true;
		luke.audio.Play();
	}
}
