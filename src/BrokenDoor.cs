/*
 * Slides a door up by closedOffset when Open is called and back to its starting height when Close
 * is called, moving speed units per second in FixedUpdate. While opening, the collider height
 * shrinks toward zero four times faster than that, and it grows back while closing. Open and Close
 * each clear the other's flag, so the last call decides the direction. The sound comes from a
 * child named Sound under the parent.
 */
using UnityEngine;


public class BrokenDoor : MonoBehaviour {

	public float closedOffset = 5;
	
	public float speed = 10;
	
	private bool opening;
	
	private bool closing;
	
	private float closedPosition;
	
	private float openedPosition;
	
	private BoxCollider2D box;
	
	private float openedHeight;
	
	private AudioSource doorSound;
	
	// Use this for initialization
	void Start () {
		closedPosition = transform.position.y;
		openedPosition = closedPosition + closedOffset;
		box = GetComponent<BoxCollider2D>();
		// The starting collider height is the height restored while closing.
		openedHeight = box.size.y;
		
		doorSound = transform.parent.FindChild("Sound").GetComponent<AudioSource>();
	}
	
	void FixedUpdate () {
		
		if(closing){
			
			transform.position = Vector3.MoveTowards(transform.position, new Vector3(transform.position.x, closedPosition, transform.position.z), Time.deltaTime * speed);
			box.size = Vector2.MoveTowards(box.size, new Vector2(box.size.x, openedHeight), Time.deltaTime * speed * 4);
			
			// MoveTowards lands exactly on the target, so this tolerance ends the motion on
			// arrival.
			if(Mathf.Abs(closedPosition - transform.position.y) < 0.01){
				closing = false;
			}
			
		}else if(opening){
			
			transform.position = Vector3.MoveTowards(transform.position, new Vector3(transform.position.x, openedPosition, transform.position.z), Time.deltaTime * speed);
			box.size = Vector2.MoveTowards(box.size, new Vector2(box.size.x, 0), Time.deltaTime * speed * 4);
			
			if(Mathf.Abs(openedPosition - transform.position.y) < 0.01){
				opening = false;
			}
		}
		
	}
	
	public void Open(){
		closing = false;
		opening = true;
		// Open starts the sound only if it is idle, while Close always restarts it.
		if(!doorSound.isPlaying){
				doorSound.Play();
		}
	}
	
	public void Close(){
		closing = true;
		opening = false;
		doorSound.Play();
	}
}
