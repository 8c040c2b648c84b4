/*
 * Holds a resource path and the GameObject loaded from it with Resources.Load. Load fills the
 * cached reference and logs an error when nothing is found at Path. Unload only drops the
 * reference, so the entry can be loaded again.
 */
using UnityEngine;

public class BMXCharacterAssetData 
{
    public string Path;

    private GameObject _ObjectData;
    public GameObject ObjectData
    {
        get
        {
            if (_ObjectData == null)
            {
                Debug.LogError(" Returning a GameObject that hasn't yet been loaded! [" + Path + "]");
            }
            return _ObjectData;
        }
    }

    public bool IsLoaded()
    {
        if (_ObjectData != null)
        {
            return true;
        }
        return false;
    }

    public void Load()
    {
        _ObjectData = Resources.Load(Path, typeof(GameObject)) as GameObject;
        if (_ObjectData == null)
        {
            Debug.LogError(" Issue loading GameObject from path: " + Path);
        }
    }

    public void Unload()
    {
        _ObjectData = null;
    }
}
