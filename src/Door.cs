/*
 * A door that opens when hit by anything not tagged Robot or when Open is called, and closes
 * itself closeTime seconds after it is fully open. FixedUpdate raises the door by closedOffset and
 * shrinks its collider height to zero while opening, then reverses both while closing. A child
 * named GameObject is deactivated once the door is fully open and reactivated by Close. The sound
 * comes from a child named Sound under the parent.
 */
using UnityEngine;

public class Door : MonoBehaviour {
	
	public float closedOffset = 5;
	
	public float speed = 10;
	
	private bool opening;
	
	private bool closing;
	
	private float closedPosition;
	
	private float openedPosition;
	
	private BoxCollider2D box;
	
	private float openedHeight;
	
	public float closeTime = 2;
	
	private AudioSource doorSound;
	
	private GameObject trigger;
	
	// Use this for initialization
	void Start () {
		closedPosition = transform.position.y;
		openedPosition = closedPosition + closedOffset;
		box = GetComponent<BoxCollider2D>();
		// Starting collider height, restored while closing.
		openedHeight = box.size.y;
		
		doorSound = transform.parent.FindChild("Sound").GetComponent<AudioSource>();
		trigger = transform.FindChild("GameObject").gameObject;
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
				trigger.SetActive(false);
				// Closing is scheduled only once the door is fully open, 2 seconds later by
				// default.
				Invoke("Close", closeTime);
			}
		}
		
	}
	
	public void OnCollisionEnter2D(Collision2D c){
		if(c.collider.tag != "Robot"){
			Open();	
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
		// Skipped if that child object no longer exists.
		if(trigger){
			trigger.SetActive(true);
		}
		doorSound.Play();
	}
}
