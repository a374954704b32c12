/*
 * Grows a display while the player stands in the trigger and shrinks it on exit; touching the
 * shown display opens the level's door. Update only records a qualifying touch in touched, and
 * FixedUpdate consumes it. It hides the display, disables this collider so the display cannot
 * reopen, swaps green for red, enables the Door script and its first child, and turns the door
 * light green.
 */
using UnityEngine;

public class Level5MainServer : MonoBehaviour {

	public GuiManager guiManager;
	public PlayerMove playerMove;
	public GameObject red, green, door;
	public Light doorLight;

	private Transform display;
	
	private bool enter,
		touched,
		showingDisplay,
		hidingDisplay,
		activity;
	
	public float displayShowSpeed = 8f;
	
	void Start () {
		display = transform.FindChild("Display");
				
		guiManager = GameObject.Find("_GUI").GetComponent<GuiManager>();
		playerMove = GameObject.Find("_Player").GetComponent<PlayerMove>();
	}
	
	void Update () {
		// A touch counts only while input is unblocked, the display is active, and the touch is on
		// neither a GUI button nor a body drag. It must begin within 2.7 world units of the
		// display.
		if(!playerMove.blockInput && activity && (Input.touchCount > 0 && !guiManager.ButtonsHitTest(false) && !guiManager.dragBody)){
			foreach(var touch in Input.touches) {
				if (touch.phase == TouchPhase.Began){
					Vector3 touchWorldPos = Camera.main.ScreenToWorldPoint(new Vector3(touch.position.x, touch.position.y, 0));
					if (Vector2.Distance(touchWorldPos, display.position) < 2.7f){
						touched = true;
					}
				}
			}
        }
	}
	
	void FixedUpdate () {
		if (touched){
			hideDisplay();
			touched = false;
			GetComponent<BoxCollider2D>().enabled = false;
			audio.Play();
			green.SetActive(false);
			red.SetActive(true);
			door.GetComponent<Door>().enabled = true;
			door.transform.GetChild(0).gameObject.SetActive(true);
			doorLight.color = Color.green;
		}
		if (showingDisplay){	
			activity = true;	
			// MoveTowards changes the scale by displayShowSpeed per second, so at 8 the display
			// grows from 0 to 1.4 in 0.175 s. activity stays true until hiding brings the scale
			// back to 0.
			display.localScale = Vector3.MoveTowards(display.localScale, new Vector3(1.4f, 1.4f, 1), displayShowSpeed*Time.deltaTime);
			if (display.localScale == new Vector3(1.4f, 1.4f, 1)){
				showingDisplay = false;	
			}
		}
		if (hidingDisplay){
			display.localScale = Vector3.MoveTowards(display.localScale, new Vector3(0, 0, 1), displayShowSpeed*Time.deltaTime);
			if (display.localScale == new Vector3(0, 0, 1)){
				hidingDisplay = false;	
				activity = false;
			}			
		}		
	}
	
	void OnTriggerEnter2D(){
		if (!playerMove.dead && !enter){
			enter = true;
			showDisplay();			
		}
	}
	
	void OnTriggerExit2D(Collider2D something){
		if (!playerMove.dead){
			enter = false;
			hideDisplay();
		}
	}
	
	public void showDisplay(){
		hidingDisplay = false;
		showingDisplay = true;
	}
	
	void hideDisplay(){
		hidingDisplay = true;
		showingDisplay = false;
	}
}
