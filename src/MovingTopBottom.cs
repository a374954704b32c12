/*
 * Moves the object up and down along its local y between y1 and y2 in the same way. It aims one
 * unit past a bound, clamps back onto the bound and reverses when it crosses, and can pause there
 * for y1StopTime or y2StopTime. MovingAgain resumes movement, while StopMoving halts it and drops
 * any pending resume.
 */
using UnityEngine;

public class MovingTopBottom : MonoBehaviour {

	public float speed;
	public float y1;
	public float y2;
	public float y1StopTime;
	public float y2StopTime;
	public bool startMoving = true;

	private Vector3 target;
	private bool moving = true;

	void Start() {
		// Aims one unit below y1 first, so motion starts downward.
		target = new Vector3(transform.localPosition.x,y1-1,transform.localPosition.z);
		if (!startMoving) {
			StopMoving();
		}
	}
	
	void FixedUpdate() {
		// After the clamp, y equals y1 and is not below it, so the reversal and pause run once per
		// arrival.
		if (transform.localPosition.y < y1) {
			transform.localPosition = new Vector3(transform.localPosition.x,y1,transform.localPosition.z);
			target = new Vector3(transform.localPosition.x,y2+1,transform.localPosition.z);
			if(y1StopTime>0) {
				moving = false;
				Invoke("MovingAgain",y1StopTime);				
			}
		} else if (transform.localPosition.y > y2) {
			transform.localPosition = new Vector3(transform.localPosition.x,y2,transform.localPosition.z);
			target = new Vector3(transform.localPosition.x,y1-1,transform.localPosition.z);
			if(y2StopTime>0) {
				moving = false;
				Invoke("MovingAgain",y2StopTime);
			}
		}
			
		if(moving) {
			// Runs in FixedUpdate, as MovingLeftRight does, so the step is the same every physics
			// step whatever the frame rate.
			transform.localPosition = Vector3.MoveTowards(transform.localPosition,target,speed/Time.deltaTime);
		}
	}
	
	public void MovingAgain() {
		moving = true;
	}
	
	/// <summary>
	/// Cancelling the pending MovingAgain keeps a pause timer from restarting a stopped mover.
	/// </summary>
	public void StopMoving() {
		moving = false;
		CancelInvoke("MovingAgain");
	}
}
