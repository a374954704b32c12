/*
 * Toggles the acid flow on and off, with a cooldown between presses.
 */
using UnityEngine;

public class Level1PipeButton : MonoBehaviour 
{
	public GameObject acid;
	[HideInInspector]
	public bool canBePressed=true;
	
	private ParticleSystem ps;
	
	void Start()
	{
		ps=acid.transform.FindChild("ParticleSystem").GetComponent<ParticleSystem>();
	}
	
	public void OnTriggerEnter2D()
	{
		if(canBePressed)
			if(acid.activeSelf)
		{
				canBePressed=false;
			
			// Emission switches at once, while the collider and sound follow 0.6 s later in
			// ActivateBc.
			ps.enableEmission=!ps.enableEmission;
			Invoke("ActivateBc",0.6f);
			// The cooldown length comes from the PressButton component on this object.
			Invoke("CanBePressedAgain",gameObject.GetComponent<PressButton>().coolDown);
		}
	}
	
	private void ActivateBc()
	{
		var bc=acid.GetComponent<BoxCollider2D>();
		bc.enabled=!bc.enabled;
		
		
		// The sound follows the collider: it stops when the collider turns off and plays when it
		// turns on.
		if(bc.enabled==false&&ps.audio.isPlaying)
			ps.audio.Stop();
		else if(bc.enabled==true)
			ps.audio.Play();
	}
	
	private void CanBePressedAgain()
	{
		canBePressed=true;
	}
}
