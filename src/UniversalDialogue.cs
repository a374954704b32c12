/*
 * Runs a configurable sequence of speech bubble pages, each a DialogueUnit with Russian and
 * English text, a target bubble and a side. It starts either in Start or on the first trigger
 * entry, blocking player input and disabling the in-game menu while pages are shown.
 * ShowNextDialogue fills the current unit's bubble and sets activity. Update advances
 * curStringsIndex when a touch that began during the page ends within 6 world units of that
 * bubble. After the last page it restores input and the menu, activates an optional object and
 * destroys itself.
 */
using UnityEngine;

[System.Serializable] // To allow to add custom variable translations in the inspector.
public class DialogueUnit{
	[TextArea(4, 10)]
	public string ruString;
	[TextArea(4, 10)]
	public string enString;
	public SpeechBubble bubble;
	public int bubbleDirection = 1; //0 - auto, >0 - left, <0 - right.
}

public class UniversalDialogue : MonoBehaviour {

	public PlayerMove pm;
	
	public DialogueUnit[] DialogueUnits;
	
	private SpeechBubble lastBubble;
	
	public bool startOnStart;
	
	public float startDialogueOffset = 0.5f;
	
	public GameObject activateAfterDialogue;
	
	private bool activity;
	
	
	private bool tapWait;	
	
	/// <summary>
	/// Copied from DialogueUnits.Length when the dialogue starts. ShowNextDialogue reads the
	/// current index unchecked, so the array needs at least one unit.
	/// </summary>
	private int stringsSize;
	private int curStringsIndex;
	
	

	// Use this for initialization
	void Start () {		
		if(startOnStart){
			stringsSize = DialogueUnits.Length;
			pm.blockInput = true;
			if(startDialogueOffset > 0){
				Invoke("ShowNextDialogue", startDialogueOffset);
			}else{
				ShowNextDialogue();
			}
		}
	}
	
	void OnTriggerEnter2D(){
		if(!startOnStart && !activity){
			stringsSize = DialogueUnits.Length;
			pm.blockInput = true;
			// Horizontal velocity is zeroed while vertical velocity is kept, so the player stops
			// walking but can still fall.
			pm.rigidbody2D.velocity = new Vector2(0, pm.rigidbody2D.velocity.y);
			if(startDialogueOffset > 0){
				Invoke("ShowNextDialogue", startDialogueOffset);
			}else{
				ShowNextDialogue();
			}
			// Disabling the collider keeps later entries from restarting the dialogue.
			GetComponent<BoxCollider2D>().enabled = false;
		}
	}
	
	// Update is called once per frame
	void Update () {	

		if(activity){
			if(Input.touchCount > 0){
				if(Input.GetTouch(0).phase == TouchPhase.Began){
					tapWait = true;	
				}
			}
			
			if(tapWait && Input.touchCount > 0){
				if(Input.GetTouch(0).phase == TouchPhase.Ended){
					Vector3 tapPoint = Camera.main.ScreenToWorldPoint(new Vector3(Input.GetTouch(0).position.x, Input.GetTouch(0).position.y, 0));
					if(Vector2.Distance(tapPoint, lastBubble.bubbleWorldPos) < 6){
						curStringsIndex++;
						if(curStringsIndex < stringsSize){
							lastBubble.enabled = false;
							Invoke("ShowNextDialogue", 0.1f);
							activity = false;
							// Cleared so the next page waits for a touch that begins after the
							// page appears.
							tapWait = false;
						}else{
							lastBubble.enabled = false;		
							pm.blockInput = false;
							if(activateAfterDialogue){
								activateAfterDialogue.SetActive(true);	
							}
							InGameMenuButton.enabledMenu = true;
							Destroy(gameObject);
						}
					}
				}
			}
		}
	}
	
	void ShowNextDialogue(){
		// Set on every page, so the menu stays disabled until the last tap re-enables it.
		InGameMenuButton.enabledMenu = false;
		pm.blockInput = true;
		lastBubble = DialogueUnits[curStringsIndex].bubble;
		lastBubble.enabled = true;
		lastBubble.englishString = DialogueUnits[curStringsIndex].enString;
		lastBubble.russianString = DialogueUnits[curStringsIndex].ruString;
		if(DialogueUnits[curStringsIndex].bubbleDirection == 0){
			// Auto direction is cast to int from the player's x scale, e.g. 1 or -1. It is written
			// back into the unit, so later showings reuse it.
			DialogueUnits[curStringsIndex].bubbleDirection = (int)pm.transform.localScale.x;
		}
		// The offset is negated when it has the same sign as the direction. A positive direction
		// ends with a negative offset, a negative direction with a positive one, and 0 leaves it
		// as is.
		if((DialogueUnits[curStringsIndex].bubbleDirection < 0 && lastBubble.offsetX < 0) || DialogueUnits[curStringsIndex].bubbleDirection > 0 && lastBubble.offsetX > 0){
			lastBubble.offsetX = -lastBubble.offsetX;
		}
		activity = true;
	}
}
