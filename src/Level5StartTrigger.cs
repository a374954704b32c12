/*
 * At 0.7 s switches the robot light on; at 1.7 s disables its LightBlinking and fixes its
 * intensity at 8.
 */
using UnityEngine;

public class Level5StartTrigger : MonoBehaviour {
	
	public GameObject robotLight;
	
	void Start(){
		Invoke("StartLight", 0.7f);
		Invoke("CorrectLight",1.7f);
	}
	
	void StartLight(){
		robotLight.SetActive(true);	
	}
	
	void CorrectLight(){
		robotLight.GetComponent<LightBlinking>().enabled = false;
		robotLight.GetComponent<Light>().intensity = 8;
	}
}
