using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Reuses instantiated prefabs: recycled objects are deactivated and kept in their prefab's pool
/// instead of being destroyed.
/// </summary>
public class PoolingManager : MonoBehaviour
{
	public class ManagedObjectPool
	{
		public List<AVManagedGameObject> Objects = new List<AVManagedGameObject>();
	}
	
	/// <summary>
	/// Set in Awake, so every static helper needs a manager that has already awakened in the scene.
	/// </summary>
	private static PoolingManager Manager;

	// Pools of recycled GameObjects, keyed by the prefab they were created from
	private Dictionary<GameObject, ManagedObjectPool> m_ManagedObjectPools = new Dictionary<GameObject, ManagedObjectPool>();
	
	/// <summary>
	/// Helper method to automate calling Instantiate on a prefab and encapsulate the result in an AVManagedGameObject object and spawn it in the objects pool.
	/// </summary>
	public static AVManagedGameObject Create(GameObject prefab)
	{
		return Create(prefab, Vector3.zero);
	}
	public static AVManagedGameObject CreateRandom(GameObject[] prefab)
	{
		// An empty array fails here: Random.Range(0, 0) returns 0, and index 0 is out of range.
		return Create(prefab[Random.Range(0, prefab.Length)], Vector3.zero);
	}
	
	public static AVManagedGameObject Create(GameObject prefab, Vector3 position)
	{
		return Create(prefab, position, Quaternion.identity);
	}
	
	public static AVManagedGameObject Create(GameObject prefab, Vector3 position, Quaternion rotation)
	{
		return Manager.GetPrefabObject(prefab, position, rotation);
	}

    public static bool GetIsOneInPool(GameObject prefab)
    {
        // The key check comes first because FindPrefabInPool indexes the dictionary directly and
        // would throw for an unknown prefab.
        if (Manager.m_ManagedObjectPools.ContainsKey(prefab) && Manager.FindPrefabInPool(prefab) != null)
        {
            return true;
        }
        return false;
    }

	/// <summary>
	/// Helper method to Recycle a AVManagedGameObject back into the spawn pool.
	/// </summary>
	public static void Recycle(AVManagedGameObject obj)
	{
		if (obj == null)
        {
			return;
        }
		Manager.DestroyManagedGameObject(obj);
	}
	
	/// <summary>
	/// Helper method to Destroy or Recycle a AVManagedGameObject depending on if it is in the spawn pool.
	/// </summary>
	public static void Recycle(GameObject obj)
	{
		if (obj == null)
        {
			return;
        }
		Manager.DestroyObject(obj);
	}

    public static void _NUKE()
    {
        Manager._NUKEALL();
    }
	
	void Awake()
	{
		Manager = this;
	}

	/// <summary>
	/// Gets the prefab object from the spawned pool. If there is no spawned object we'll create a new one.
	/// </summary>
	/// <param name='prefab'>
	/// Prefab.
	/// </param>
	/// <param name='position'>
	/// Position.
	/// </param>
	AVManagedGameObject GetPrefabObject(GameObject prefab, Vector3 position, Quaternion rotation)
	{
		// Registers an empty pool on first use so the lookups below can index the dictionary.
		if (!m_ManagedObjectPools.ContainsKey(prefab))
			m_ManagedObjectPools.Add(prefab, new ManagedObjectPool());
		
		AVManagedGameObject managedObject = FindPrefabInPool(prefab);
		if (managedObject == null)
		{
			managedObject = CreateNewPrefabInPool(prefab);
		}
		
        // Marking the object active before returning it keeps FindPrefabInPool from handing it out
        // again.
        managedObject.activeInScene = true;
        managedObject.gameObject.SetActive(true);
        
        
        managedObject.transform.position = position;
		managedObject.transform.rotation = rotation;
       
		return managedObject;
	}

    AVManagedGameObject FindPrefabInPool(GameObject prefab)
	{
		ManagedObjectPool pool = m_ManagedObjectPools[prefab];
		
		for(int i = 0, count = pool.Objects.Count; i < count; i++)
		{
			AVManagedGameObject obj = pool.Objects[i];
			// Returns the first idle object; objects are never removed from the list, only
			// flagged.
			if(!obj.activeInScene)
			{
				return obj;
			}
		}
		
		return null;
	}
	
	AVManagedGameObject CreateNewPrefabInPool(GameObject prefab)
	{
		AVManagedGameObject managedObject = new AVManagedGameObject((GameObject)Instantiate(prefab));
		managedObject.prefab = prefab;
		m_ManagedObjectPools[prefab].Objects.Add(managedObject);
		
		// Parenting under the manager keeps pooled objects in one place in the scene hierarchy.
		managedObject.transform.parent = transform; //set the parent to be the manager
        
		return managedObject;
	}

	/// <summary>
	/// The object stays in its pool list; clearing the flag makes it available to FindPrefabInPool
	/// again.
	/// </summary>
	private void DestroyManagedGameObject(AVManagedGameObject obj)
	{
        obj.activeInScene = false;
        obj.gameObject.SetActive(false);
    }
	
	private void DestroyObject(GameObject obj)
	{
		if (obj != null)
		{
			foreach (ManagedObjectPool pool in m_ManagedObjectPools.Values)
			{
				for(int i = 0, count = pool.Objects.Count; i < count; i++)
				{
					if (pool.Objects[i].gameObject == obj)
					{
						DestroyManagedGameObject(pool.Objects[i]);
						return;
					}
				}
			}
			
			Destroy(obj);
		}
	}

    /// <summary>
    /// Destroys every pooled object and forgets all pools; later Create calls start from fresh
    /// pools.
    /// </summary>
    void _NUKEALL()
    {
        foreach (ManagedObjectPool pool in m_ManagedObjectPools.Values)
        {
            for (int i = 0; i < pool.Objects.Count; i++)
            {
                Destroy(pool.Objects[i].gameObject);
            }
            pool.Objects.Clear();
        }
        m_ManagedObjectPools.Clear();
    }
    
    void _NUKEOBJECT(GameObject obj)
    {
        Destroy(obj);
    }
}
