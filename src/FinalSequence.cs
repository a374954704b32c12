/*
 * Plays a fixed ending cutscene on a timer and then returns to the menu. Awake slows time, sizes
 * the fader to the screen and queues every step with Invoke: the capsule flight, a push on the
 * soldier, eight explosions, a fade to black and the menu load. Each explosion except the last
 * shows a burn mark 0.2 s after it. FixedUpdate drives the fade in and the fade out through two
 * flags. Invoke delays run on scaled time, so at a timeScale of 0.6 the menu load at 15.5 s comes
 * after about 25.8 real seconds.
 */
using UnityEngine;

public class FinalSequence : MonoBehaviour {

	public GUITexture fader;
	public float fadingSpeed;
	public MenuShip ms;
	public Rigidbody2D EnemyBody;
	public GameObject exp1,exp2,exp3,exp4,exp5,exp6,exp7,exp8;
	public GameObject burnmark1,burnmark2,burnmark3,burnmark4,burnmark5,burnmark6,burnmark7;
	/// <summary>
	/// Only unfading starts true, so the scene first fades the fader to clear; fading stays false
	/// until Fade runs.
	/// </summary>
	bool fading,unfading = true;
	
	void Awake(){
		Time.timeScale = 0.6f;
		fader.pixelInset = new Rect(0f, 0f, Screen.width, Screen.height); 
		PlayerPrefs.SetInt ("Reload", 0);
		Invoke ("FlyCapsule", 2.5f);
		Invoke ("FlySoldier", 3.5f);
		Invoke ("Exp1", 10.9f);
		Invoke ("Exp2", 11.3f);
		Invoke ("Exp3", 11.6f);
		Invoke ("Exp4", 12.0f);
		Invoke ("Exp5", 12.3f);
		Invoke ("Exp6", 12.6f);
		Invoke ("Exp7", 13.0f);
		Invoke ("Exp8", 13.4f);
		Invoke ("Fade", 13.5f);
		Invoke ("LoadMenu", 15.5f);
	}

	void Fade(){
		fading = true;
	}

	void LoadMenu(){
		// Time.timeScale is global and outlives the scene, so it must be set back to normal before
		// the menu loads.
		Time.timeScale=1f;
		// Stores the moment of leaving as a formatted timestamp string under showLogo.
		PlayerPrefs.SetString ("showLogo",(string.Format ("{0:yyyy-MM-dd HH:mm:ss}", System.DateTime.Now)));
		Application.LoadLevel ("Menu");
	}

	void Fading(){
		// Fading is checked first, so a fade to black takes precedence over any fade in still
		// running.
		if (fading) {	
			// Lerp moves a fraction of the remaining gap on each step, so the alpha only
			// approaches its target. With fadingSpeed 2 and a fixed step of 0.02 s, the gap
			// shrinks by 4% per step, which is why the loop stops at thresholds of 0.99 and 0.01.
			fader.color = Color.Lerp (fader.color,Color.black, Time.deltaTime*fadingSpeed);
			if (fader.color.a>0.99f)
				fading = false;
		} else if (unfading) {
			fader.color = Color.Lerp (fader.color,Color.clear, Time.deltaTime*fadingSpeed);
			if (fader.color.a<0.01f)
				unfading = false;
		}
	}
	
	void FixedUpdate () {
		if (fading || unfading)
			Fading ();
	}

	void FlyCapsule(){
		ms.enabled = true;
	}

	void FlySoldier(){
		EnemyBody.AddForce(new Vector2(210f,-30f));
		EnemyBody.angularVelocity = -26f;
	}

	void Exp1(){
		exp1.SetActive (true);
		Invoke ("Bm1", 0.2f);
	}
	
	void Exp2(){
		exp2.SetActive (true);
		Invoke ("Bm2", 0.2f);
	}
	
	void Exp3(){
		exp3.SetActive (true);
		Invoke ("Bm3", 0.2f);
	}
	
	void Exp4(){
		exp4.SetActive (true);
		Invoke ("Bm4", 0.2f);
	}

	void Exp5(){
		exp5.SetActive (true);
		Invoke ("Bm5", 0.2f);
	}
	
	void Exp6(){
		exp6.SetActive (true);
		Invoke ("Bm6", 0.2f);
	}
	
	void Exp7(){
		exp7.SetActive (true);
		Invoke ("Bm7", 0.2f);
	}
	/// <summary>
	/// The last explosion has no burn mark, so there is no Bm8.
	/// </summary>
	void Exp8(){
		exp8.SetActive (true);
	}
	
	void Bm1(){
		burnmark1.SetActive (true);
	}
	void Bm2(){
		burnmark2.SetActive (true);
	}
	void Bm3(){
		burnmark3.SetActive (true);
	}
	void Bm4(){
		burnmark4.SetActive (true);
	}
	void Bm5(){
		burnmark5.SetActive (true);
	}
	void Bm6(){
		burnmark6.SetActive (true);
	}
	void Bm7(){
		burnmark7.SetActive (true);
	}
}
