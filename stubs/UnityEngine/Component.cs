// Stand-in for the engine's Component, Behaviour, MonoBehaviour and Transform.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_GameObject;
        internal bool awoken, started, onState;

        public GameObject gameObject { get { return m_GameObject; } }
        public Transform transform { get { return m_GameObject.transform; } }
        public override string name { get { return m_GameObject.name; } set { m_GameObject.name = value; } }
        public Animation animation { get { return GetComponent<Animation>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }

        internal virtual bool IsEnabled { get { return true; } }

        public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
    }

    public class Behaviour : Component
    {
        [SerializeField] internal bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set { if (m_Enabled != value) { m_Enabled = value; EngineHost.Refresh(this); } }
        }
        internal override bool IsEnabled { get { return m_Enabled; } }
        public bool isActiveAndEnabled { get { return m_Enabled && m_GameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        // Runs the routine at once up to its first yield; null when the object is inactive.
        public Coroutine StartCoroutine(IEnumerator routine) { return EngineHost.StartCoroutine(this, routine); }
        public void StopAllCoroutines() { EngineHost.StopCoroutines(this); }
    }

    public class Transform : Component, IEnumerable
    {
        [field: SerializeField] public Vector3 localPosition { get; set; }
        [field: SerializeField] public Quaternion localRotation { get; set; } = Quaternion.identity;
        [field: SerializeField] public Vector3 localScale { get; set; } = Vector3.one;
        Transform m_Parent;
        internal readonly List<Transform> children = new List<Transform>();

        // Setting it keeps the world position, rotation and scale.
        public Transform parent
        {
            get { return m_Parent; }
            set
            {
                Vector3 p = position, s = lossyScale;
                Quaternion r = rotation;
                SetParentRaw(value);
                position = p;
                rotation = r;
                Vector3 ps = (object)value == null ? Vector3.one : value.lossyScale;
                localScale = new Vector3(Div(s.x, ps.x), Div(s.y, ps.y), Div(s.z, ps.z));
                EngineHost.RefreshTree(gameObject);
            }
        }
        static float Div(float a, float b) { return b == 0 ? a : a / b; }

        internal void SetParentRaw(Transform p)
        {
            if ((object)m_Parent != null) m_Parent.children.Remove(this);
            m_Parent = p;
            if ((object)p != null) p.children.Add(this);
        }

        public Vector3 position
        {
            get { return (object)m_Parent == null ? localPosition : m_Parent.TransformPoint(localPosition); }
            set { localPosition = (object)m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return (object)m_Parent == null ? localRotation : m_Parent.rotation * localRotation; }
            set { localRotation = (object)m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
        }
        public Vector3 lossyScale
        {
            get { return (object)m_Parent == null ? localScale : Vector3.Scale(m_Parent.lossyScale, localScale); }
        }

        public Vector3 TransformPoint(Vector3 p)
        {
            p = localPosition + localRotation * Vector3.Scale(localScale, p);
            return (object)m_Parent == null ? p : m_Parent.TransformPoint(p);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            if ((object)m_Parent != null) p = m_Parent.InverseTransformPoint(p);
            p = Quaternion.Inverse(localRotation) * (p - localPosition);
            return new Vector3(Div(p.x, localScale.x), Div(p.y, localScale.y), Div(p.z, localScale.z));
        }

        public void Rotate(Vector3 eulerAngles) { localRotation = localRotation * Quaternion.Euler(eulerAngles); }
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }

        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        /// <summary>
        /// Enumerates a copy of the child list, so reparenting or removing children inside a
        /// foreach does not skip any; in Unity, moving children while iterating a transform can
        /// skip entries.
        /// </summary>
        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
    }
}
