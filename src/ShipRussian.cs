/*
 * Destroys its object unless the system language is Russian, Ukrainian or Belarusian.
 */
using UnityEngine;

public class ShipRussian : MonoBehaviour {

	void Awake () {
		if (Application.systemLanguage != SystemLanguage.Russian && Application.systemLanguage != SystemLanguage.Ukrainian && Application.systemLanguage != SystemLanguage.Belarusian)
			Destroy(gameObject);
	}
}
