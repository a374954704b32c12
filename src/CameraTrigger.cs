/*
 * On trigger entry, copies each nonzero setting onto the main camera's CameraFollow, then destroys
 * itself unless destroy is cleared.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class CameraTrigger : MonoBehaviour {
	
	public float newMaxX;
	public float newMinX;
	public float newMaxY;
	public float newMinY;
	public float newSize;
	public float newWidth;
	
	public float zoomSpeed;
	
	[FormerlySerializedAs("newHorisontalFixation")] public int newHorizontalFixation;
	public int fallingMode;
	
	public bool destroy = true;
	
	private CameraFollow playerCamera;
	
	void Awake(){
		 playerCamera = Camera.main.GetComponent<CameraFollow>();
	}
	
	void OnTriggerEnter2D(){
		// Zero means leave unchanged, so a bound or size of exactly 0 can't be set here.
		if(newMaxX != 0){
			playerCamera.maxX = newMaxX;	
		}
		if(newMinX != 0){
			playerCamera.minX = newMinX;	
		}
		if(newMaxY != 0){
			playerCamera.maxY = newMaxY;	
		}
		if(newMinY != 0){
			playerCamera.minY = newMinY;	
		}
		if(newSize != 0){
			playerCamera.wantedSize = newSize;	
		}
		if(newWidth != 0){
			playerCamera.width = newWidth;	
			// Width and lastWidth are both set to the new value.
			playerCamera.lastWidth = newWidth;	
		}
		if(zoomSpeed != 0){
			playerCamera.zoomSpeed = zoomSpeed;	
		}
		// The int flags have three states: 0 leaves the setting, 1 turns it on, any other value
		// turns it off.
		if(fallingMode != 0){
			playerCamera.fallingMode = fallingMode == 1;	
		}
		if(newHorizontalFixation != 0){
			playerCamera.horizontalFixation = newHorizontalFixation == 1;	
		}
		
		if(destroy){
			Destroy(gameObject);
		}
	}
}
