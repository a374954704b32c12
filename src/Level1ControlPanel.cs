/*
 * Runs a touch-operated control panel whose tap sets off a timed pipe-fall sequence. Entering the
 * trigger scales a "Display" child up. While it is visible, Update looks for a new touch near it
 * that is not on a GUI button. FixedUpdate then acts on that touch by hiding the display, locking
 * input and starting an Invoke chain. With t as the touch: Sound at t+1.1, Shaking at t+1.3,
 * PipeFalling at t+3.0, Fading at t+6.0, Restart at t+10.0 and StartDialogue at t+12.0. The chain
 * ends with the component disabled.
 */
using UnityEngine;

public class Level1ControlPanel : MonoBehaviour 
{
	public GameObject pipe;
	public GameObject toActivate;
	public float displayShowSpeed=8.0f;
	public GameObject ElevatorFloor;
	public GameObject doorToDisactive;
	public Elevator elevator;
	public Level1PipeButton pb;
	public GameObject AcidTrigger;
	public GameObject afterFallDialogue;
	public GuiManager gm;
	
	private Transform display;
	private bool showingDisplay;
	private bool hidingDisplay;
	private GuiManager guiManager;
	private PlayerMove playerMove;
	private bool enter;
	private bool touched;
	private float startCameraWidth;
	/// <summary>
	/// Set while the display is growing and cleared once it has fully shrunk, so taps only count
	/// while the display is up.
	/// </summary>
	private bool activity;
	private GameObject newPlayer;
	
	void Start () 
	{
		display=transform.FindChild("Display");
		guiManager=GameObject.Find("_GUI").GetComponent<GuiManager>();
		playerMove=GameObject.Find("_Player").GetComponent<PlayerMove>();
	}
	
	void Update () 
	{
		if(!playerMove.blockInput&&activity)
		if(Input.touchCount>0)
		if(!guiManager.ButtonsHitTest(false)&&!guiManager.dragBody)
		{
			foreach(Touch tap in Input.touches)
			{
				if(tap.phase==TouchPhase.Began)
				{
					var touchPosition=Camera.main.ScreenToWorldPoint(new Vector3(tap.position.x,tap.position.y,0));
					// Distance is measured in 2D world units from the display centre. The depth
					// from ScreenToWorldPoint is dropped.
					if(Vector2.Distance(touchPosition,display.position)<2.7f)
					{
						// Only a flag is set here; the response happens in FixedUpdate.
						touched=true;
					}
				}
			}
		}
	}
	
	void FixedUpdate () {
		if(touched)
		{
			hideDisplay();
			touched=false;
			// Disabling the collider stops the trigger from reopening the display.
			GetComponent<BoxCollider2D>().enabled=false;
			playerMove.blockInput=true;
			
			// Saved so that Restart can put the camera width back.
			startCameraWidth=Camera.main.GetComponent<CameraFollow>().width;
			
			playerMove.StandUp();
			
			audio.Play();
			
			Invoke("Sound",1.1f);
			Invoke("Shaking",1.3f);
		}
		
		if(showingDisplay)
		{
			activity=true;
			// At the default speed of 8 per second, growing from 0 to 1.4 takes about 0.175 s.
			// MoveTowards lands exactly on the target, so the equality test does end.
			display.localScale=Vector3.MoveTowards(display.localScale,new Vector3(1.4f,1.4f,1),displayShowSpeed*Time.deltaTime);
			if(display.localScale==new Vector3(1.4f,1.4f,1))
			{
				showingDisplay=false;
			}
		}
		
		if(hidingDisplay)
		{
			display.localScale=Vector3.MoveTowards(display.localScale,new Vector3(0f,0f,1),displayShowSpeed*Time.deltaTime);
			if(display.localScale==new Vector3(0,0,1))
			{
				hidingDisplay=false;
				activity=false;
			}
		}
	}
	
	void Sound()
	{
		transform.FindChild("signsgr_12").audio.Play();
	}
	
	
	void Shaking()
	{
		playerMove.fake=true;
		// The copy is made while fake is true, then the flag is reset on the original, which is
		// then hidden.
		newPlayer=(GameObject)Instantiate(playerMove.gameObject,playerMove.transform.position,playerMove.transform.rotation);
		playerMove.fake=false;
		
		playerMove.gameObject.SetActive(false);
		Camera.main.GetComponent<CameraFollow>().StartShake(1.5f,2.3f);
		Invoke("PipeFalling",1.7f);
		
		// The button handler toggles the acid, so an acid whose collider is on gets switched off,
		// if that button can currently be pressed.
		if(AcidTrigger.GetComponent<BoxCollider2D>().enabled)
			pb.OnTriggerEnter2D();
	}
	
	void PipeFalling()
	{
		pipe.rigidbody2D.gravityScale=2;
		pipe.renderer.sortingLayerName="ForeGround";
		pipe.layer=22;
		pipe.audio.Play();
		
		Invoke("Fading",3f);
		
	}
	
	void Fading()
	{
		gm.Fade();
		Invoke("Restart",4f);
	}
	
	void Restart()
	{
		gm.Unfade();
		Destroy(newPlayer);
		Camera.main.GetComponent<CameraFollow>().target=playerMove.transform;
		playerMove.gameObject.SetActive(true);
		playerMove.robotPossibleTime=10f;
		// The player respawns 2.75 units right of and 1 unit above the panel.
		playerMove.transform.position=transform.position+Vector3.right*2.75f+Vector3.up;
		Camera.main.GetComponent<CameraFollow>().width=startCameraWidth;
		
		Invoke("StartDialogue",2);
		
		ElevatorFloor.SetActive(true);
		elevator.floor2Y=-27.59f;
		
		Destroy(doorToDisactive);
		toActivate.SetActive(true);
	}
	
	void StartDialogue()
	{
		afterFallDialogue.SetActive(true);
		// Disabling the component stops Update and FixedUpdate, so the panel cannot run the
		// sequence again.
		enabled=false;
	}
	
	void OnTriggerEnter2D()
	{
		if(!playerMove.dead)
		if(!enter)
		{
			enter=true;
			showDisplay();
		}
	}
	void OnTriggerExit2D(Collider2D something)
	{
		if(!playerMove.dead)
		{
		enter=false;
		hideDisplay();
		}
	}
	
	public void showDisplay()
	{
		hidingDisplay=false;
		showingDisplay=true;
	}
	
	private void hideDisplay()
	{
		hidingDisplay=true;
		showingDisplay=false;
	}
}
