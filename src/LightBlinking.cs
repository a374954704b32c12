/*
 * Makes a light flicker by moving its intensity toward random targets between the minimum and
 * maximum, and picks a new target each time one is reached.
 */
using UnityEngine;
using System;

[RequireComponent(typeof(Light))]
public class LightBlinking : MonoBehaviour
{

	const double Tolerance = 0.0001;

	float _timePassed = 0;
	Light _lt;
    
	public float MinLightIntensity = 0.6f;
	public float MaxLightIntensity = 1f;
	public float AccelerateTime = 0.15f;

	private float _targetIntensity = 1;
	private float _lastIntensity = 1;

	void Start(){
		_lt = GetComponent<Light>();
		_lastIntensity = _lt.intensity;
		FixedUpdate();
	}

	void FixedUpdate(){
		_timePassed += Time.deltaTime;
		// The step limit grows with the time since the last target; with AccelerateTime 0.15, a
		// change of 0.3 is reached after 0.045 s.
		_lt.intensity = Mathf.MoveTowards(_lastIntensity, _targetIntensity, _timePassed / AccelerateTime);
		if (Math.Abs(_lt.intensity - _targetIntensity) < Tolerance){
			_lastIntensity = _lt.intensity;
			_targetIntensity = UnityEngine.Random.Range(MinLightIntensity, MaxLightIntensity);
			_timePassed = 0;
		}
	}
}
