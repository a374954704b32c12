/*
 * On first entry it blocks player input, fires the named robot animator trigger, activates the
 * talk trigger and destroys itself.
 */
using UnityEngine;

public class Level3ScrewYouTrigger : MonoBehaviour {
	
	public GameObject talkTrigger;
	public Animator robot;
	public string triggerName;
	public PlayerMove pm;
	 
	void OnTriggerEnter2D()
	{
		pm.blockInput = true;
		robot.SetTrigger(triggerName);
		talkTrigger.SetActive(true);		
		Destroy(this.gameObject);
	}
}
