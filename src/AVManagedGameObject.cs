using UnityEngine;

/// <summary>
/// A pooled scene object with the prefab it was made from; activeInScene is false while it waits
/// in the pool.
/// </summary>
public class AVManagedGameObject
{
	public GameObject gameObject;
	public Transform transform;
	public GameObject prefab;
	public bool activeInScene;
	
	public AVManagedGameObject(GameObject gameObject)
	{
		this.gameObject = gameObject;
		transform = gameObject.transform;
	}
}
