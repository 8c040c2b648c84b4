// Stand-in for the engine's object model: Object (null semantics, Instantiate, Destroy) and GameObject.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        string m_Name = "";
        internal bool destroyed;

        public virtual string name { get { return m_Name; } set { m_Name = value; } }

        // A destroyed object compares equal to null and converts to false, as in the engine.
        public static bool operator ==(Object a, Object b)
        {
            bool an = (object)a == null || a.destroyed, bn = (object)b == null || b.destroyed;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return o != null; }

        /// <summary>
        /// Only a GameObject can be cloned in this stub: a Component argument fails the cast in
        /// EngineHost.Instantiate. Unity instead clones that component's GameObject and returns the
        /// copied component.
        /// </summary>
        public static Object Instantiate(Object original) { return EngineHost.Instantiate(original); }

        // Takes effect at the end of the frame.
        public static void Destroy(Object obj) { if ((object)obj != null) EngineHost.pendingDestroys.Add(obj); }

        // Active scene objects only, as in the engine.
        public static Object FindObjectOfType(Type type)
        {
            foreach (Component c in EngineHost.live)
                if (!c.destroyed && type.IsInstanceOfType(c) && c.gameObject.activeInHierarchy) return c;
            return null;
        }
    }

    public sealed class GameObject : Object
    {
        bool m_Active = true;
        internal readonly bool isAsset;
        internal readonly List<Component> components = new List<Component>();
        public int layer;
        public Transform transform { get; private set; }
        public GameObject gameObject { get { return this; } }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { }
        internal GameObject(string name, bool asset)
        {
            this.name = name;
            isAsset = asset;
            if (!asset) EngineHost.sceneObjects.Add(this);
            transform = (Transform)AddRaw(typeof(Transform));
        }

        public bool activeSelf { get { return m_Active; } }
        public bool activeInHierarchy
        {
            get { return m_Active && ((object)transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (m_Active == value) return;
            m_Active = value;
            EngineHost.RefreshTree(this);
        }
        internal void SetActiveRaw(bool value) { m_Active = value; }

        public Animation animation { get { return GetComponent<Animation>(); } }

        public T GetComponent<T>()
        {
            foreach (Component c in components) if (c is T t) return t;
            return default(T);
        }
        public Component GetComponent(Type type)
        {
            foreach (Component c in components) if (type.IsInstanceOfType(c)) return c;
            return null;
        }
        public Component GetComponent(string type)
        {
            foreach (Component c in components) if (c.GetType().Name == type) return c;
            return null;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }
        static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            foreach (Component c in go.components) if (c is T t) list.Add(t);
            foreach (Transform child in go.transform.children) Collect(child.gameObject, includeInactive, list);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        // Honours [RequireComponent]; Awake/OnEnable run at once when the object is active.
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
            Component c = AddRaw(type);
            EngineHost.Refresh(c);
            return c;
        }

        // Adds without messages (used while building and cloning).
        internal Component AddRaw(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.m_GameObject = this;
            components.Add(c);
            if (!isAsset) EngineHost.live.Add(c);
            return c;
        }

        // Calls the method of that name (any access) on every component of this object.
        public void SendMessage(string methodName)
        {
            foreach (Component c in components.ToArray())
            {
                var m = EngineHost.FindMethod(c.GetType(), methodName);
                if (m != null) EngineHost.Call(c, m);
            }
        }
    }
}
