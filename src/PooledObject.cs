/*
 * Caches a pooled object's GameObject, Transform and child mesh renderers when it wakes.
 */
using UnityEngine;

public class PooledObject : MonoBehaviour {
	public GameObject prefab;
	public bool Active;
	public bool DisableRenderers;
	public MeshRenderer[] Renderers;
	public GameObject gameObjCached;
	public Transform transformCached;
	
	void Awake()
	{
		// If transformCached is already assigned, both cached fields stay as they are, and the
		// renderer list is refilled either way.
		if(transformCached == null)
		{
			gameObjCached = gameObject;
			transformCached = gameObjCached.transform;
		}
		
		Renderers = gameObjCached.GetComponentsInChildren<MeshRenderer>();
	}
}
