/*
 * Restores the level 1 scene to match the saved "checkPoint" value when the scene wakes. Two
 * threshold blocks build up the state: any checkpoint above 0 removes the opening-section objects,
 * and any above 1 also puts the pipe, acid and panels into their after-the-fall state. An
 * exact-value branch then places the player at that checkpoint's marker and sets the elevator
 * floor. It also schedules a delayed call that hides GUI buttons, removes this loader, or both.
 */
using UnityEngine;

public class Level1CheckPointLoader : MonoBehaviour
{
	public GameObject player;
		public PlayerMove pm;
		
		public GameObject ships;
		public CameraTrigger ElevatorCameraTrigger;
		public GameObject pipe;
		public GameObject Acid;
		public GameObject PipeTrigger;
		public GameObject BoyTrigger;
		public GameObject JumpTrigger;
		public GameObject RobotTrigger;
		public GameObject CrouchTrigger;
	public GameObject PushTrigger;
	public GameObject PanelsTrigger;
	public GameObject ToActivate;
	public GameObject ToDisactivate;
	public GameObject ControlHidence;
	
	public GameObject box;
	public GameObject boy;
	public Elevator elevator;
	public GameObject CheckPoint1;
	public GameObject CheckPoint2;
	public GameObject CheckPoint3;
	public GameObject CheckPoint4;
	public GuiManager gm;

	public GameObject startDialogue;
	public GameObject strikeTrigger;
	public GameObject firstSoldierTrigger;
	public GameObject talkTrigger;
	public GameObject geneticTrigger;
	public GameObject firstSoldier;
	
	void Awake () 
	{
		// A missing key reads as 0, a fresh start, so no block below runs and the scene stays as
		// authored.
		int checkpoint=PlayerPrefs.GetInt("checkPoint",0);

		if(checkpoint>0)
	   {
			Destroy(ships);
			Destroy(JumpTrigger);
			Destroy(BoyTrigger);
			Destroy(boy);
			Destroy(PushTrigger);
			Destroy(startDialogue);
			
			// Copies the values the elevator camera trigger would have applied, so the camera
			// matches having passed it. The trigger is then destroyed so it cannot apply them
			// again.
			var c=Camera.main.GetComponent<CameraFollow>();
			c.width=ElevatorCameraTrigger.newWidth;
			c.wantedSize=ElevatorCameraTrigger.newSize;
			c.camera.orthographicSize=ElevatorCameraTrigger.newSize;
			c.maxX=ElevatorCameraTrigger.newMaxX;
			
			Destroy(ElevatorCameraTrigger.gameObject);
			
			pm.canRun=true;			
			box.transform.position=new Vector3(21.25f,-63.46f,0f);
			
			Destroy(CheckPoint1);
		}
	
		// Both tests are lower bounds, so checkpoints 2, 3 and 4 run this block as well as the one
		// above.
		if(checkpoint>1)
	   {
			Destroy(PipeTrigger);
			Destroy(RobotTrigger);
			Destroy(CrouchTrigger);
			Destroy(PanelsTrigger);
			Destroy(ToDisactivate);
			ToActivate.SetActive(true);
			
			// The acid is shown but made harmless: its collider and particle emission are both
			// off.
			Acid.SetActive(true);
			Acid.GetComponent<BoxCollider2D>().enabled=false;
			Acid.transform.FindChild("ParticleSystem").GetComponent<ParticleSystem>().enableEmission=false;
			
			// Same pipe settings as Level1ControlPanel.PipeFalling, leaving the pipe as it is
			// after falling.
			pipe.rigidbody2D.gravityScale=2;
			pipe.renderer.sortingLayerName="ForeGround";
			pipe.layer=22;
			
			pm.robotPossibleTime=10;
			
			ControlHidence.GetComponent<Level1ActivatePanel>().enabled=false;
			
			Destroy(CheckPoint2);
		}
		
	
		// Only one of these exact-value branches runs. For example, checkpoint 3 gets both
		// threshold blocks above plus the checkpoint 3 branch.
		if(checkpoint==1)
		{	
			// Sets the horizontal scale to 1 and keeps y and z, undoing any mirroring of the
			// player.
			player.transform.localScale=new Vector3(1,player.transform.localScale.y,player.transform.localScale.z);
			
			player.transform.position=CheckPoint1.transform.position;
			
			// The floor trigger child is switched off and the floor is placed at the first-floor
			// height.
			var floor=elevator.transform.FindChild("ElevatorFloor");
			floor.FindChild("FloorTriger").gameObject.SetActive(false);
			floor.position=new Vector3(floor.position.x,elevator.floor1Y,floor.position.z);
			
			Invoke("HideRobotButton",0.2f);
			
			Destroy(talkTrigger);
		}
		else if(checkpoint==2)
		{
			player.transform.position=CheckPoint2.transform.position;
			
			// -27.59 is the same floor2Y value that Level1ControlPanel.Restart sets after the pipe
			// falls.
			elevator.floor2Y=-27.59f;
			
			var floor=elevator.transform.FindChild("ElevatorFloor");
			floor.position=new Vector3(floor.position.x,elevator.floor1Y,floor.position.z);
			
			Invoke("HideStrikeButton",0.2f);
		}
			else if(checkpoint==3)
		{
			player.transform.position=CheckPoint3.transform.position;
			
			elevator.floor2Y=-27.59f;
			
			var floor=elevator.transform.FindChild("ElevatorFloor");
			floor.position=new Vector3(floor.position.x,elevator.floor1Y,floor.position.z);
			
			Invoke("HideStrikeButton",0.2f);
			
			Destroy(CheckPoint3);
			Destroy(firstSoldierTrigger);
			Destroy(firstSoldier);
			
			Destroy(geneticTrigger);
		}
		else if(checkpoint==4)
		{	
			player.transform.localScale=new Vector3(1,player.transform.localScale.y,player.transform.localScale.z);

			player.transform.position=CheckPoint4.transform.position;
			
			elevator.floor2Y=-27.59f;
			
			var floor=elevator.transform.FindChild("ElevatorFloor");
			floor.position=new Vector3(floor.position.x,elevator.floor2Y,floor.position.z);
			
			floor.FindChild("FloorTriger").gameObject.SetActive(false);
			
			Destroy(CheckPoint4);
			Destroy(strikeTrigger);
			Destroy(firstSoldierTrigger);
			// Checkpoint 4 comes after checkpoint 3, so its removals are made too.
			Destroy(CheckPoint3);
			Destroy(firstSoldier);
			Destroy(geneticTrigger);
			
			// Nothing else here removes the loader at checkpoint 4, so it is destroyed after the
			// same 0.2 s delay.
			Invoke("DestroyLoader",0.2f);
		}
	}
	
	void DestroyLoader()
	{
		Destroy(gameObject);
	}
	
	/// <summary>
	/// Destroying the loader is the last step, so checkpoints 2 and 3 remove it here.
	/// </summary>
	void HideStrikeButton()
	{
		gm.hideStrikeButton();
		DestroyLoader();
	}
	
	void HideRobotButton()
	{
		gm.hideRobotButton();
		gm.hideCrouchButton();
		gm.hideStrikeButton();
	}
}
