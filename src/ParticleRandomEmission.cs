/*
 * Emits short random bursts: every minTimeRate to maxTimeRate seconds, it enables emission with
 * the chance possibility, then disables it after minTimeRate/2 seconds.
 */
using UnityEngine;

public class ParticleRandomEmission : MonoBehaviour {
	
	private ParticleSystem _ps;
	public float minTimeRate = 0.2f;
	public float maxTimeRate = 0.6f;
	public float possibility = 0.5f;
	public int minCount = 3;
	public int maxCount = 15;
	
	// Use this for initialization
	void Start () {
		_ps = GetComponent<ParticleSystem>();
		StartEmission();
	}
	
	//Particle Emission Function
	void StartEmission () {
		if(Random.Range(0f,1f)<possibility) {
			// The integer Random.Range excludes maxCount, so the cap runs from minCount to
			// maxCount minus one.
			_ps.maxParticles = Random.Range(minCount,maxCount);
			_ps.enableEmission = true;
			Invoke("StopEmission",minTimeRate/2f);
		}
		Invoke ("StartEmission", Random.Range(minTimeRate,maxTimeRate));
	}
	
	void StopEmission () {
		_ps.enableEmission = false;
	}
}
