/*
 * Runs a timed panel cutscene once the player has entered this trigger and the Hidence component
 * reports opened. Update locks player input and starts a chain of Invoke calls. ActivatePanel
 * moves and zooms the camera onto the panel. ActivatePanel1 to ActivatePanel5 turn its five lights
 * green one second apart. The last step restores the camera target, size and width and enables the
 * panel's collider. ShowDialogue then shows the dialogue. The three private flags are shared
 * between Update and the trigger callback.
 */
using UnityEngine;

public class Level1ActivatePanel : MonoBehaviour {

	private Hidence hScript;

	/// <summary>
	/// One-shot guard that stays true until the sequence starts, so later entries into the trigger
	/// do nothing.
	/// </summary>
	private bool actKey = true;
	/// <summary>
	/// Records that the trigger was entered; entering before hScript.opened turns true arms the
	/// sequence, which then starts on the first frame both hold.
	/// </summary>
	private bool actKey2 = false;
	/// <summary>
	/// Set while the cutscene runs so input is locked again every frame. ActivatePanel5 only stops
	/// this and does not itself clear pm.blockInput.
	/// </summary>
	private bool blockKey = false;

	public PlayerMove pm;

	public GameObject panel;
	public GameObject hidenceOutDialogue;

	public float newSize = 5.0f;
	public float newWidth = 0.1f; 
	public float zoomSpeed = 2.0f;

	private float lastSize;
	private float lastWidth;

	private CameraFollow cam;

	void Start(){
		hScript = this.GetComponent<Hidence> ();
		cam = Camera.main.GetComponent<CameraFollow> ();
	}

	void Update(){
		if (actKey2 && actKey && hScript.opened) {
			actKey = false;
			actKey2 = false;
			pm.blockInput = true;
			// Timeline after the start condition: camera move at 1 s, lights at 2.5, 3.5, 4.5, 5.5
			// and 6.5 s, dialogue at 8.7 s.
			Invoke("ActivatePanel", 1.0f);
			blockKey = true;
		}

		if (blockKey)
			pm.blockInput = true;
	}

	void ActivatePanel(){
		pm.CheckAndTurn (1);
		cam.target = panel.transform;

		// Size and width are saved before being overwritten so ActivatePanel5 can restore them;
		// zoomSpeed is not saved and keeps the new value.
		lastSize = cam.GetComponent<Camera> ().orthographicSize;
		lastWidth = cam.width;

		cam.wantedSize = newSize;
		cam.width = newWidth;
		cam.zoomSpeed = zoomSpeed;

		Invoke ("ActivatePanel1", 1.5f);
	}

	void ActivatePanel1(){
		// Each light step sets one light green at intensity 8, shows its sprite, stops its
		// blinking and plays the panel sound; the five steps differ only in the child name
		// PointLight1 to PointLight5.
		Transform pointLight = panel.transform.FindChild ("PointLight1");
		pointLight.GetComponent<Light> ().color = Color.green;
		pointLight.FindChild ("Sprite").GetComponent<SpriteRenderer> ().enabled = true;
		pointLight.GetComponent<Light> ().intensity = 8.0f;
		pointLight.GetComponent<LightBlinking> ().enabled = false;
		panel.audio.Play (); 
		Invoke ("ActivatePanel2", 1.0f);
	}

	void ActivatePanel2(){
		Transform pointLight = panel.transform.FindChild ("PointLight2");
		pointLight.GetComponent<Light> ().color = Color.green;
		pointLight.FindChild ("Sprite").GetComponent<SpriteRenderer> ().enabled = true;
		pointLight.GetComponent<Light> ().intensity = 8.0f;
		pointLight.GetComponent<LightBlinking> ().enabled = false;
		panel.audio.Play ();
		Invoke ("ActivatePanel3", 1.0f);
	}

	void ActivatePanel3(){
		Transform pointLight = panel.transform.FindChild ("PointLight3");
		pointLight.GetComponent<Light> ().color = Color.green;
		pointLight.FindChild ("Sprite").GetComponent<SpriteRenderer> ().enabled = true;
		pointLight.GetComponent<Light> ().intensity = 8.0f;
		pointLight.GetComponent<LightBlinking> ().enabled = false;
		panel.audio.Play ();
		Invoke ("ActivatePanel4", 1.0f);
	}

	void ActivatePanel4(){
		Transform pointLight = panel.transform.FindChild ("PointLight4");
		pointLight.GetComponent<Light> ().color = Color.green;
		pointLight.FindChild ("Sprite").GetComponent<SpriteRenderer> ().enabled = true;
		pointLight.GetComponent<Light> ().intensity = 8.0f;
		pointLight.GetComponent<LightBlinking> ().enabled = false;
		panel.audio.Play ();
		Invoke ("ActivatePanel5", 1.0f);
	}

	void ActivatePanel5(){
		Transform pointLight = panel.transform.FindChild ("PointLight5");
		pointLight.GetComponent<Light> ().color = Color.green;
		pointLight.FindChild ("Sprite").GetComponent<SpriteRenderer> ().enabled = true;
		pointLight.GetComponent<Light> ().intensity = 8.0f;
		pointLight.GetComponent<LightBlinking> ().enabled = false;
		panel.audio.Play ();
		blockKey = false;
		// The panel's collider is enabled only after the fifth light is on.
		panel.GetComponent<BoxCollider2D> ().enabled = true;
		cam.target = pm.transform;
		cam.wantedSize = lastSize;
		cam.width = lastWidth;
		// Disabling this component stops Update, but the pending ShowDialogue Invoke still fires.
		this.enabled = false;
		Invoke ("ShowDialogue", 2.2f);
	}

	void ShowDialogue(){
		hidenceOutDialogue.SetActive (true);
	}

	/// <summary>
	/// The parameterless overload runs for any collider that enters, not just the player.
	/// </summary>
	void OnTriggerEnter2D(){
		if (actKey)
			actKey2 = true;
	}
}
