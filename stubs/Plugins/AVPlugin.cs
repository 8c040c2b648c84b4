// Stand-in helper for the plug-in stand-ins: a plug-in singleton lives on its own scene object,
// made at first use, so a world reset or level load brings a fresh one (no stale event handlers).
using UnityEngine;

public class AVPlugin<T> : MonoBehaviour where T : AVPlugin<T>
{
    static T instance;

    public static T Instance
    {
        get
        {
            if (!instance)
                instance = new GameObject(typeof(T).Name).AddComponent<T>();
            return instance;
        }
    }
}
