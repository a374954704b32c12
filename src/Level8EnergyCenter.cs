/*
 * Each energy core breaks once when an explosion reaches it. All cores share a count, and the
 * third break starts the boss's scripted end. After breaking input is frozen, the rocketeer's
 * senses are shrunk and the field flickers. An explosion follows at 2 s, and at 3.5 s input comes
 * back and the camera trigger turns on.
 */
using UnityEngine;

public class Level8EnergyCenter : MonoBehaviour {

	public GameObject light,damage,rocketeer,bossExplosion;
	public PlayerMove pm;
	public GameObject wall,door;
	public Light doorLight;
	public GameObject field,cameraTrigger;
	/// <summary>
	/// The count is static, so all cores add to it. Start resets it, so a reloaded scene begins
	/// again at zero.
	/// </summary>
	static int damageCount=0;
	// Use this for initialization
	void Start () {
		damageCount = 0;
	}

	void OnTriggerEnter2D(Collider2D c)
	{
		// One Broke a core, however many explosions touch it before its collider is off.
		if (c.tag == "Explosion" && !IsInvoking("Broke")) {
			Invoke("Broke",0.2f);
		}
	}

	void Broke(){
		light.SetActive (false);
		damage.SetActive (true);
		// Turning off the collider stops any later explosion from breaking the same core twice.
		GetComponent<BoxCollider2D> ().enabled = false;
		GameObject exp = (GameObject)Instantiate (Resources.Load ("Explosion"));
		exp.GetComponent<Explosion> ().burnmark = false;
		exp.transform.localScale = 0.5f * exp.transform.localScale;
		// Scale and radius both shrink. The scale is halved and the radius becomes 0.8 of the
		// prefab's, so the world radius ends at 0.5 × 0.8 = 0.4 of the original.
		exp.GetComponent<CircleCollider2D> ().radius = exp.GetComponent<CircleCollider2D> ().radius*0.4f/0.5f;
		exp.transform.position = transform.position;
		damageCount++;
		if (damageCount==3) {
			pm.blockInput=true;
			rocketeer.transform.FindChild("FieldOfReaction").GetComponent<CircleCollider2D>().radius = 2;
			SearchingPlayer search = rocketeer.transform.FindChild("FieldOfReaction").GetComponent<SearchingPlayer>();
			search.rangeOfView = 2;
			search.rangeOfHearRun = 2;
			search.rangeOfHearWalk = 2;
			// Field hidden at 0, 0.4, 1.0, 1.3 and 1.5 s and shown in between; the last call hides
			// it for good.
			HideField();
			Invoke("ShowField",0.2f);
			Invoke("HideField",0.4f);
			Invoke("ShowField",0.8f);
			Invoke("HideField",1.0f);
			Invoke("ShowField",1.1f);
			Invoke("HideField",1.3f);
			Invoke("ShowField",1.4f);
			Invoke("HideField",1.5f);
			Invoke("Explosion",2f);
			Invoke("End",3.5f);
			wall.SetActive (false);
			door.SetActive(true);
			doorLight.color = Color.green;
			GameObject.Find ("_Player").GetComponent<PlayerMove> ().robotCameraWidthOffset = -7;
		}
	}

	void HideField(){
		field.SetActive (false);
	}

	void ShowField(){
		field.SetActive (true);
	}

	void Explosion(){
		bossExplosion.SetActive (true);
	}

	void End(){
		cameraTrigger.SetActive (true);
		pm.blockInput = false;
	}
}
