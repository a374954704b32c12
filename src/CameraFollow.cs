/*
 * Moves this camera each physics step toward an offset point beside the target, clamped to an X
 * range and optionally a Y range, while easing its orthographic size toward wantedSize and adding
 * random shake. ChangeTarget and ChangeTargetAndReturn switch to another target, saving the width
 * in lastWidth. ReturnToPlayer restores lastTarget and that width, and may apply a pending height.
 * Invoke timers end shakes, restore the size and return to the saved target. Start must run first,
 * because it fetches the Camera that the zoom methods use.
 */
using UnityEngine;
using UnityEngine.Serialization;

[System.Serializable]
public class ShakePrefs
{
	/// <summary>
	/// Largest displacement on each axis, in world units, added on every physics step while
	/// shaking.
	/// </summary>
	public float	maxOffset;
	public float	time;
	public float	elapsed;
}

public class CameraFollow : MonoBehaviour {
	
	public Transform target;
	public float height = 3f;
	public float width = 3f;
	public float damping = 5;
	public float floorOffset;
	/// <summary>
	/// FormerlySerializedAs keeps values saved under the old misspelled field name.
	/// </summary>
	[FormerlySerializedAs("horisonatlFixation")] public bool horizontalFixation = true;
	public float minX;
	public float maxX;
	public float wantedSize;
	public float zoomSpeed;
	private float backupSize;
	private Camera cam;
	private ShakePrefs shakePrefs;
	private bool shaking;
	[HideInInspector]
	public float lastWidth;
	[HideInInspector]
	public bool fallingMode = false;
	[HideInInspector]
	public Transform lastTarget;
	
	/// <summary>
	/// The Y clamp below is applied only when minY is nonzero, so leaving minY at 0 disables it.
	/// </summary>
	public float minY;
	public float maxY;

	/// <summary>
	/// Height applied on the next ReturnToPlayer; zero means there is none pending.
	/// </summary>
	private float resetHeightAfterComebacking;

	void Start () {
		Time.timeScale = 1;
		cam=GetComponent<Camera>();
		lastTarget = target;
		lastWidth = width;
		// When the X range is a single value, the clamp would pin the camera there anyway, so it
		// is placed there at once.
		if (minX == maxX) {
			transform.position = new Vector3(minX,transform.position.y,transform.position.z);
		}
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}
	
	void FixedUpdate () 
	{
		if (target) { 
			
			// Calculate the target position
			Vector3 newPos;
			if (horizontalFixation && !fallingMode) {
				// The -target.position.y term cancels the target's own height. With no rotation
				// and unit scale, a target at y 5 with height 3 and floorOffset 1 gives 5 - 5 + 3
				// + 1 = 4, so the camera's y stays fixed as the target jumps.
				newPos = target.TransformPoint(width,-target.position.y+height+floorOffset,transform.position.z);	
			} else {
				newPos = target.TransformPoint(width,height,transform.position.z); // point = pivot + offset(where camera needs to be)
			}
			
			// Stay between set X's
			if (newPos.x>maxX) {
				newPos.x = maxX;
			}
			if (newPos.x<minX) {
				newPos.x = minX;
			}
			if (minY!=0f) {
				if (newPos.y>maxY) {
					newPos.y = maxY;
				}
				if (newPos.y<minY) {
					newPos.y = minY;
				}
			}
			// If we are falling, jump to the target vertically - only X moves towards it
			if (fallingMode) {
				transform.position = new Vector3(Mathf.MoveTowards(transform.position.x,newPos.x,Time.deltaTime*damping),newPos.y,newPos.z);
			} else {
				// In FixedUpdate, Time.deltaTime is the fixed timestep, so damping is a top speed
				// in units per second: damping 5 with a 0.02 step moves at most 0.1 units.
				transform.position = Vector3.MoveTowards(transform.position,newPos,Time.deltaTime*damping);				
			}
			// Changing zoom to desired level
			if (Mathf.Abs(wantedSize-cam.orthographicSize)>0.1) {
				cam.orthographicSize = Mathf.MoveTowards(cam.orthographicSize,wantedSize,Time.deltaTime*zoomSpeed);
			}
			
			// Shaking camera
			if (shaking) {
				Shake();
			}
		}
	}
	
	public void StartShake(float maxOffset, float time) {
		shakePrefs = new ShakePrefs();
		shakePrefs.maxOffset = maxOffset;
		shakePrefs.time = time;
		shaking = true;
		shakePrefs.elapsed = 0;
		Invoke ("CancelShake",time);
	}
	
	void Shake() {
		// Random.value lies in 0..1; times 2 minus 1 gives -1..1, which is then scaled by
		// maxOffset.
		float offsetX = Random.value*2-1;
		offsetX = offsetX * shakePrefs.maxOffset;
		float offsetY = Random.value*2-1;
		offsetY = offsetY * shakePrefs.maxOffset;
		transform.position += new Vector3(offsetX,offsetY,0);
	}
	
	void CancelShake() {
		shaking = false;
	}
	
	// Shake slightly
	public void SingleShake() {
		StartShake (0.3f,0.2f);
	}
	
	public void ChangeTarget (Transform newTarget) {
		// The width is saved only while the saved target is followed, so a change before the
		// return keeps the saved target and width.
		if (target == lastTarget) {
			lastWidth = width;
		}
		target = newTarget;
		horizontalFixation = false;
		// Zero width and no fixation centre the camera horizontally on the new target at the usual
		// height offset.
		width = 0;
	}
	
	/// <summary>
	/// Saves the current size, then after returnTime switches back to it at half the speed.
	/// </summary>
	public void ChangeSizeAndReturn(float newSize, float changeSpeed, float returnTime) {
		backupSize = cam.orthographicSize;
		ChangeSize(newSize,changeSpeed);
		Invoke("ChangeSizeBack",returnTime);
	}
	
	void ChangeSize(float newSize, float changeSpeed) {
		wantedSize = newSize;
		zoomSpeed = changeSpeed;
	}
	
	void ChangeSizeBack() {
		wantedSize = backupSize;
		// Each return halves zoomSpeed again, so a speed of 4 becomes 2.
		zoomSpeed = zoomSpeed/2;
	}
	
	public void ChangeTargetAndReturn (Transform newTarget, float returnTime) {
		ChangeTarget (newTarget);
		Invoke ("ReturnToPlayer",returnTime);
	}
	
	public void ReturnToPlayer () {
		// This also resets the time scale, whatever changed it.
		Time.timeScale = 1;
		target = lastTarget;
		// Fixation is turned back on only for targets not tagged "Robot".
		if (lastTarget.tag!="Robot") {
			horizontalFixation = true;
		}
		width = lastWidth;
		// resetting camera height if it needs to be
		if (resetHeightAfterComebacking!=0) {
			height = resetHeightAfterComebacking;
			resetHeightAfterComebacking = 0;
		}
	}

	public void ResetHeightAfterComebacking(float heightOffset) {
		resetHeightAfterComebacking = heightOffset;
	}
}
