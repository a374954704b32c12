/*
 * Moves the object back and forth along its local x between x1 and x2 on each physics step. The
 * target lies one unit past a bound, so the object crosses it. The next step then clamps it onto
 * the bound, aims past the other bound, and may pause for that bound's stop time before
 * MovingAgain resumes.
 */
using UnityEngine;

public class MovingLeftRight : MonoBehaviour {

	public float speed;
	public float x1;
	public float x2;
	public float x1StopTime;
	public float x2StopTime;
	public bool startMoving = true;

	private Vector3 target;
	private bool moving = true;

	void Start() {
		// Aims one unit left of x1 first, so motion starts leftward.
		target = new Vector3(x1-1f,transform.localPosition.y,transform.localPosition.z);
		if (!startMoving) {
			StopMoving();
		}
	}
	
	void FixedUpdate() {
		// After the clamp, the position equals x1 and is no longer below it, so the reversal and
		// pause run once per arrival.
		if (transform.localPosition.x < x1) {
			transform.localPosition = new Vector3(x1,transform.localPosition.y,transform.localPosition.z);
			target = new Vector3(x2+1f,transform.localPosition.y,transform.localPosition.z);
			if (x1StopTime>0) {
				moving = false;		
				Invoke("MovingAgain",x1StopTime);
			}
		} else if (transform.localPosition.x > x2) {
			transform.localPosition = new Vector3(x2,transform.localPosition.y,transform.localPosition.z);
			target = new Vector3(x1-1f,transform.localPosition.y,transform.localPosition.z);
			if(x2StopTime>0) {
				moving = false;
				Invoke("MovingAgain",x2StopTime);
			}
		}
		
		if(moving) {
			transform.localPosition = Vector3.MoveTowards(transform.localPosition,target,speed/Time.deltaTime);
		}
	}
	
	public void MovingAgain() {
		moving = true;
	}
	
	/// <summary>
	/// Cancelling the pending MovingAgain keeps an end-of-pause timer from restarting a stopped
	/// mover.
	/// </summary>
	public void StopMoving() {
		moving = false;
		CancelInvoke("MovingAgain");
	}
}
