/*
 * After a collider enters, waits 0.7 s, then activates the five blood objects and parents them to
 * the gears, two on Gear1 and one each on Gear2 to Gear4, so they follow those gears' transforms.
 */
using UnityEngine;

public class Level3BloodTrigger : MonoBehaviour {

	public GameObject blood1, blood2;
	public Transform Gear1;
	public GameObject blood3;
	public Transform Gear2;
	public GameObject blood4;
	public Transform Gear3;
	public GameObject blood5;
	public Transform Gear4;

	bool firstTime = true;

	void OnTriggerEnter2D(Collider2D c){
		if (firstTime) {
			Invoke("SetBlood", 0.7f);
		}
	}

	void SetBlood(){
		firstTime = false;
		blood1.SetActive(true);
		blood2.SetActive(true);
		blood1.transform.parent = Gear1;
		blood2.transform.parent = Gear1;
		blood3.SetActive(true);
		blood3.transform.parent = Gear2;
		blood4.SetActive(true);
		blood4.transform.parent = Gear3;
		blood5.SetActive(true);
		blood5.transform.parent = Gear4;
	}

}
