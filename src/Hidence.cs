/*
 * Runs a spot the player can stand in. Entering the trigger snaps the player into place and grows
 * a display. A touch near that display hides the player through PlayerMove and shrinks the display
 * again. Touches are read in Update and applied in FixedUpdate through a flag, and every scale
 * animation steps in FixedUpdate. Open and Close drive the door, which opens by shrinking its x
 * scale to zero and closes by growing it back. Enemies inside the trigger get this object as their
 * hidence, and it is cleared when they leave.
 */
using UnityEngine;

public class Hidence : MonoBehaviour
{
    public bool opened;
    private Transform display;
    private Transform door;
    private bool showingDisplay;
    private bool hidingDisplay;
    private bool openingDoor;
    private bool closingDoor;
    /// <summary>
    /// True from the first step of showing until the display has fully shrunk, and touches count
    /// only while it is set.
    /// </summary>
    private bool activity;
    /// <summary>
    /// Blocks repeated entry handling until the player leaves.
    /// </summary>
    private bool enter;
    public float displayShowSpeed = 8;
    private bool touched;
    public float yOffset = 0.5f;
    public float yRobotOffset = 0.5f;
    private GameObject player;
    private GuiManager guiManager;
    private PlayerMove playerMove;
    [HideInInspector]
    public bool currentUsing;

    void Start()
    {
        door = transform.FindChild("Door");
        display = door.FindChild("Display");
        guiManager = GameObject.Find("_GUI").GetComponent<GuiManager>();
        playerMove = GameObject.Find("_Player").GetComponent<PlayerMove>();
    }

    void Update()
    {
        // Touches are ignored while input is blocked, the player is on a ladder, a GUI button is
        // hit or dragBody is set.
        if (!playerMove.blockInput && !playerMove.onLadder && activity && Input.touchCount > 0 && !guiManager.ButtonsHitTest() && !guiManager.dragBody)
        {
            foreach (Touch t in Input.touches)
            {
                if (t.phase == TouchPhase.Began)
                {
                    Vector3 touchPosition = Camera.main.ScreenToWorldPoint(new Vector3(t.position.x, t.position.y, 0));
                    // The touch is compared in 2D with the display's centre, so any touch within
                    // 2.7 world units counts.
                    if (Vector2.Distance(touchPosition, display.position) < 2.7f)
                    {
                        touched = true;
                    }
                }
            }
        }
    }

    void FixedUpdate()
    {
        if (touched)
        {
			playerMove.hideInHidence(gameObject);
            hideDisplay();
            touched = false;
        }
        if (showingDisplay)
        {
            activity = true;
            // With the default speed of 8 and a 0.02 s fixed step, the scale moves 0.16 per step,
            // so growing from 0 to 1.4 takes 9 steps.
            display.localScale = Vector3.MoveTowards(display.localScale, new Vector3(1.4f, 1.4f, 1), displayShowSpeed * Time.deltaTime);
			// Exact comparison works because MoveTowards returns the target itself once it is
			// within one step.
			if (display.localScale==new Vector3(1.4f,1.4f,1))
			{
				showingDisplay = false;
			}
        }
        if (hidingDisplay)
        {
            display.localScale = Vector3.MoveTowards(display.localScale, new Vector3(0, 0, 1), displayShowSpeed * Time.deltaTime);
			if (display.localScale==new Vector3(0,0,1))
			{
				hidingDisplay = false;
				activity = false;
			}
        }
        if (openingDoor)
        {
            door.localScale = Vector3.MoveTowards(door.localScale, new Vector3(0, 1, 1), displayShowSpeed * Time.deltaTime);
			if (door.localScale==new Vector3(0,1,1))
			{
				openingDoor = false;
				opened = true;
			}
        }
        // opened drops to false as soon as closing starts, but it turns true only when opening has
        // finished.
        if (closingDoor){
			opened = false;
            door.localScale = Vector3.MoveTowards(door.localScale, Vector3.one, displayShowSpeed * Time.deltaTime);
			if (door.localScale==Vector3.one)
			{
				closingDoor = false;
			}
        }
    }

	public void MakeShooting(){
		if (!currentUsing)
			door.GetComponent<BoxCollider2D>().enabled = true;
	}
	
	public void UnMakeShooting(){
		if (currentUsing)
			door.GetComponent<BoxCollider2D>().enabled = false;
	}
 
    void OnTriggerEnter2D(Collider2D something)
    {
        if (!playerMove.dead)
        {
            if (something.tag == "Player")
            {
                if (!enter)
                {
                    enter = true;
                    showDisplay();
                    player = something.gameObject;
                    // Places the player at the hidence's x and yOffset above its y, keeping the
                    // player's own z.
                    playerMove.SetPositionForHidence(new Vector3(transform.position.x, transform.position.y + yOffset, player.transform.position.z), yRobotOffset);
                }
            }
            else
            {
                EnemyAI enemyAI = something.GetComponent<EnemyAI>();
                if (enemyAI != null)
                {
                    enemyAI.hidence = gameObject;
                }
            }
        }
    }

    void OnTriggerExit2D(Collider2D something)
    {
        if (!playerMove.dead)
        {
            if (something.tag == "Player")
            {
                enter = false;
                hideDisplay();
                playerMove.UnsetPositionForHidence();
            }
            else
            {
                EnemyAI enemyAI = something.GetComponent<EnemyAI>();
                if (enemyAI != null)
                {
                    enemyAI.hidence = null;
                }
            }
        }
    }

    public void showDisplay()
    {
        hidingDisplay = false;
        showingDisplay = true;
    }

    void hideDisplay()
    {
        hidingDisplay = true;
        showingDisplay = false;
    }

    public void Open()
    {
        openingDoor = true;
        closingDoor = false;
    }

    public void Close()
    {
        openingDoor = false;
        closingDoor = true;
    }
}
