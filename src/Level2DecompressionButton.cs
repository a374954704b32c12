/*
 * Plays the decompression sequence on a timer after a press. Taking the press as t=0: the camera
 * moves to the hatch for 2 s, the hatch opens at 1.2 s and the camera moves to the enemy at 2.02
 * s. The vent and camera shake start at 2.8 s. At 6.7 s the vent stops, the hatch closes and the
 * dialogue trigger is turned on.
 */
using UnityEngine;

public class Level2DecompressionButton : MonoBehaviour 
{
	public GameObject luke;
	public GameObject lukeForCamera;
	public GameObject decompression;
	public GameObject dialogueTrigger;
	public Transform EnemyBody;
	public AudioSource decompressionSound;
	
	[HideInInspector]
	public bool canBePressed=true;
	
	void CanBePressedAgain()
	{
		canBePressed=true;
	}
	
	public void OnTriggerEnter2D()
	{
		if(canBePressed)
		{
			canBePressed=false;
			Invoke("Open",1.2f);
			
			Camera.main.GetComponent<CameraFollow>().ChangeTargetAndReturn(lukeForCamera.transform,2.0f);
			// 2.02 s is just after the first 2.0 s camera return.
			Invoke("SendCameraToEnemy",2.02f);
			
			Invoke("Decompress",2.8f);
			Invoke("EndDecompress",6.7f);
			
			// A cooldown of 0 or less never resets canBePressed, so the button then works only
			// once.
			if(gameObject.GetComponent<PressButton>().coolDown>0)
				Invoke("CanBePressedAgain",gameObject.GetComponent<PressButton>().coolDown);
		}
	}
	
	void SendCameraToEnemy()
	{
		Camera.main.GetComponent<CameraFollow>().ChangeTargetAndReturn(EnemyBody,4.8f);
	}
	
	void Open()
	{
		luke.GetComponent<Animator>().SetTrigger("open");
		decompressionSound.Play();
		luke.audio.Play();
	}
	
	void Decompress()
	{
		Camera.main.GetComponent<CameraFollow>().StartShake(0.5f,5.1f);
		decompression.SetActive(true);
	}
	
	void EndDecompress()
	{
		decompression.SetActive(false);
		luke.GetComponent<Animator>().SetTrigger("close");
		luke.audio.Play();
		
		dialogueTrigger.SetActive(true);
	}
}
