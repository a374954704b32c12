/*
 * On first entry, blocks input for blockTime and shows objectToShow with the camera for
 * cameraTime. It then destroys itself so it fires once.
 */
using UnityEngine;

public class Level7CameraFlightTrigger : MonoBehaviour {
	
	public Transform objectToShow;
	public PlayerMove pm;

	public float cameraTime;
	public float blockTime;
	
	public GameObject dialogue;
	
	void OnTriggerEnter2D(){
		pm.BlockInput(blockTime);
		Camera.main.GetComponent<CameraFollow>().ChangeTargetAndReturn(objectToShow, cameraTime);	
		Destroy(this.gameObject);
	}
}
