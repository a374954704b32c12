/*
 * Applies the inspector's sorting layer name and order to this particle system's renderer.
 */
using UnityEngine;

public class ParticleSortingLayer : MonoBehaviour
{
	public string sortingLayerName;
	public int sortingOrder;

	void Start ()
	{
		particleSystem.renderer.sortingLayerName = sortingLayerName;
		particleSystem.renderer.sortingOrder = sortingOrder;
	}

}
