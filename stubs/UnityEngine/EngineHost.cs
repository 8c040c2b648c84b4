// Stand-in only (not engine API): the engine's own frame loop, message dispatch, coroutines, cloning and
// level loading, which here the host (the example, the tests) drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        public const float FrameTime = 1f / 60f;

        internal static int frameCount;
        internal static readonly List<GameObject> sceneObjects = new List<GameObject>();
        internal static readonly List<Component> live = new List<Component>();
        internal static readonly List<Object> pendingDestroys = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<AsyncOperation> levelLoads = new List<AsyncOperation>();
        internal static readonly Dictionary<string, Action> levels = new Dictionary<string, Action>();
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static string dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".endless-runner-data");

        public static bool QuitRequested { get; internal set; }
        public static string LastOpenedURL { get; internal set; }
        public static List<string> Log { get; } = new List<string>();
        public static event Action<string> LogWritten;

        // = Application.persistentDataPath; setting it drops the in-memory PlayerPrefs.
        public static string DataPath
        {
            get { return dataPath; }
            set { dataPath = value; PlayerPrefs.prefs = null; }
        }

        internal static void Write(string line)
        {
            Log.Add(line);
            LogWritten?.Invoke(line);
        }

        /// <summary>
        /// A level here is a builder action that the host registers, not a scene file that Unity
        /// loads from the build settings. Registering the same name again replaces the earlier
        /// builder.
        /// </summary>
        public static void RegisterLevel(string name, Action build) { levels[name] = build; }

        // One frame: pending Starts, Updates, coroutines, animations, then deferred Destroys and level loads.
        public static void RunFrame()
        {
            // Each frame sends only Start and Update. Unlike Unity, no FixedUpdate or LateUpdate
            // is ever called, and the time step is always FrameTime rather than the measured frame
            // length.
            frameCount++;
            for (bool any = true; any;)
            {
                any = false;
                for (int i = 0; i < live.Count; i++)
                {
                    Component c = live[i];
                    if (c.started || !c.onState) continue;
                    c.started = any = true;
                    Send(c, "Start");
                }
            }
            int n = live.Count;
            for (int i = 0; i < n; i++)
            {
                Component c = live[i];
                if (c.started && c.onState) Send(c, "Update");
            }
            n = coroutines.Count;
            for (int i = 0; i < n; i++)
            {
                Coroutine co = coroutines[i];
                if (!co.done && !co.stopped && Ready(co)) Step(co);
            }
            coroutines.RemoveAll(co => co.done || co.stopped);
            foreach (Component c in live) if (c is Animation a && a.onState) a.Advance(FrameTime);
            while (pendingDestroys.Count > 0)
            {
                Object o = pendingDestroys[0];
                pendingDestroys.RemoveAt(0);
                DestroyNow(o);
            }
            foreach (AsyncOperation op in levelLoads.ToArray())
            {
                // The load always finishes after a fixed ten frames, unlike Unity, where the time
                // depends on the real loading work.
                if (++op.steps < 10) { op.progress = op.steps / 10f; continue; }
                levelLoads.Remove(op);
                // Every root scene object is destroyed before the builder runs. Nothing here lets
                // an object survive the load the way Unity allows.
                DestroyScene();
                op.progress = 1f;
                op.isDone = true;
                try { levels[op.level](); } catch (Exception e) { Debug.LogException(e); }
            }
            Compact();
            keysDown.Clear();
        }

        public static void RunSeconds(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / FrameTime - 1e-3);
            for (int i = 0; i < frames; i++) RunFrame();
        }

        public static void PressKey(KeyCode key)
        {
            keysDown.Add(key);
            RunFrame();
        }

        // Destroys every scene object now and puts the clock back to 0; level builders are kept.
        public static void ResetWorld()
        {
            DestroyScene();
            coroutines.Clear();
            levelLoads.Clear();
            Resources.cache.Clear();
            frameCount = 0;
            Log.Clear();
            LastOpenedURL = null;
            QuitRequested = false;
        }

        static void DestroyScene()
        {
            foreach (GameObject go in sceneObjects.ToArray())
                if ((object)go.transform.parent == null) DestroyNow(go);
            pendingDestroys.Clear();
            Compact();
        }

        static void Compact()
        {
            live.RemoveAll(c => c.destroyed);
            sceneObjects.RemoveAll(g => g.destroyed);
        }

        // ---- messages ----

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        // The most derived parameterless method of that name, whatever its access.
        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; t != null && t != typeof(Component) && m == null; t = t.BaseType)
                m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            return methods[(type, name)] = m;
        }

        static void Send(Component c, string message)
        {
            MethodInfo m = FindMethod(c.GetType(), message);
            if (m != null) Call(c, m);
        }

        // Exceptions are logged and the loop goes on.
        internal static void Call(Component c, MethodInfo m)
        {
            try { m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, null, null); }
            catch (Exception e) { Debug.LogException(e); }
        }

        // Brings Awake/OnEnable/OnDisable in line with the component's active and enabled state.
        internal static void Refresh(Component c)
        {
            if (c.destroyed || c.gameObject.isAsset) return;
            if (!c.awoken && c.gameObject.activeInHierarchy)
            {
                c.awoken = true;
                Send(c, "Awake");
            }
            if (!c.awoken) return;
            bool active = c.gameObject.activeInHierarchy, on = active && c.IsEnabled;
            if (on && !c.onState) { c.onState = true; Send(c, "OnEnable"); }
            else if (!on && c.onState) { c.onState = false; Send(c, "OnDisable"); }
            if (!active && c is MonoBehaviour mb) StopCoroutines(mb);
        }

        internal static void RefreshTree(GameObject go)
        {
            foreach (Component c in go.components.ToArray()) Refresh(c);
            foreach (Transform child in go.transform.children.ToArray()) RefreshTree(child.gameObject);
        }

        static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject go)
            {
                foreach (Component c in go.components.ToArray()) DestroyNow(c);
                foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                go.transform.SetParentRaw(null);
            }
            else if (o is Component c)
            {
                if (c.onState) { c.onState = false; Send(c, "OnDisable"); }
                if (c is MonoBehaviour mb) StopCoroutines(mb);
                if (c.awoken) Send(c, "OnDestroy");
                c.gameObject.components.Remove(c);
            }
            o.destroyed = true;
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in coroutines) if (co.owner == (object)owner) co.stopped = true;
        }

        // Runs to the next yield.
        static void Step(Coroutine co)
        {
            try { co.done = !co.routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); co.done = true; }
            if (co.done) return;
            co.wait = co.routine.Current;
            co.readyFrame = frameCount + 1;
            if (co.wait is WaitForSeconds w) co.readyTime = Time.time + w.seconds;
        }

        static bool Ready(Coroutine co)
        {
            if (frameCount < co.readyFrame) return false;
            if (co.wait is WaitForSeconds) return Time.time >= co.readyTime - 1e-4f;
            if (co.wait is Coroutine c) return c.done;
            if (co.wait is AsyncOperation op) return op.isDone;
            return true;
        }

        // ---- Instantiate: deep copy with references inside the copy pointing at the copies ----

        internal static Object Instantiate(Object original)
        {
            if ((object)original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var src = (GameObject)original;
            var map = new Dictionary<object, object>();
            GameObject root = CloneTree(src, map);
            root.name = src.name + "(Clone)";
            foreach (var kv in map)
                if (kv.Key is Component) CopyFields(kv.Key, kv.Value, map, 0);
            RefreshTree(root);
            return root;
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name, false);
            go.SetActiveRaw(src.activeSelf);
            map[src] = go;
            map[src.transform] = go.transform;
            foreach (Component c in src.components)
                if (!(c is Transform)) map[c] = go.AddRaw(c.GetType());
            foreach (Transform child in src.transform.children)
                CloneTree(child.gameObject, map).transform.SetParentRaw(go.transform);
            return go;
        }

        static readonly Dictionary<Type, List<FieldInfo>> fieldCache = new Dictionary<Type, List<FieldInfo>>();

        // Public or [SerializeField] instance fields of a serializable type, base classes' private ones included.
        static List<FieldInfo> SerializedFields(Type type)
        {
            if (fieldCache.TryGetValue(type, out List<FieldInfo> list)) return list;
            list = new List<FieldInfo>();
            for (Type t = type; t != null; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && Serializable(f.FieldType))
                        list.Add(f);
            return fieldCache[type] = list;
        }

        static bool Serializable(Type t)
        {
            if (t.IsArray) return Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            return t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || SerializableClass(t);
        }

        static bool SerializableClass(Type t)
        {
            return t.IsClass && !t.IsAbstract && t.IsSerializable && !typeof(Delegate).IsAssignableFrom(t)
                && t.Assembly != typeof(object).Assembly && !typeof(Object).IsAssignableFrom(t);
        }

        static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth)
        {
            foreach (FieldInfo f in SerializedFields(src.GetType()))
                f.SetValue(dst, CopyValue(f.GetValue(src), map, depth));
        }

        static object CopyValue(object v, Dictionary<object, object> map, int depth)
        {
            if (v == null || v is string || v.GetType().IsValueType) return v;
            if (v is Object o) return map.TryGetValue(o, out object m) ? m : o;
            if (v is Array a)
            {
                Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map, depth), i);
                return copy;
            }
            if (depth > 7) return null;
            var n = Activator.CreateInstance(v.GetType(), true);
            if (v is IList list) foreach (object e in list) ((IList)n).Add(CopyValue(e, map, depth + 1));
            else CopyFields(v, n, map, depth + 1);
            return n;
        }

        // ---- Fill: the references a scene or prefab would hand each component ----

        // Fills every null public or [SerializeField] reference of the component with a blank object:
        // a child named after the field for GameObject/Transform/component fields, a blank asset for
        // AudioClip/Material, a new filled instance for a [Serializable] class, each null element of an
        // array that has a length; components it creates and [Serializable] instances already there are
        // filled too, 3 levels deep.
        public static void Fill(Component component) { FillObject(component, component, 0); }

        static void FillObject(object target, Component owner, int depth)
        {
            foreach (FieldInfo f in SerializedFields(target.GetType()))
            {
                Type t = f.FieldType;
                if (t.IsArray)
                {
                    var arr = (Array)f.GetValue(target);
                    if (arr == null || !Fillable(t.GetElementType())) continue;
                    for (int i = 0; i < arr.Length; i++)
                        if (arr.GetValue(i) == null) arr.SetValue(Blank(t.GetElementType(), f.Name, owner, depth), i);
                        else if (SerializableClass(t.GetElementType()) && depth < 3) FillObject(arr.GetValue(i), owner, depth + 1);
                }
                else if (f.GetValue(target) == null && Fillable(t)) f.SetValue(target, Blank(t, f.Name, owner, depth));
                else if (SerializableClass(t) && depth < 3) FillObject(f.GetValue(target), owner, depth + 1);
            }
        }

        static bool Fillable(Type t)
        {
            return t == typeof(GameObject) || t == typeof(AudioClip) || t == typeof(Material) || SerializableClass(t) || typeof(Component).IsAssignableFrom(t);
        }

        static object Blank(Type t, string name, Component owner, int depth)
        {
            if (t == typeof(AudioClip) || t == typeof(Material))
            {
                var asset = (Object)Activator.CreateInstance(t, true);
                asset.name = name;
                return asset;
            }
            if (!typeof(Component).IsAssignableFrom(t) && t != typeof(GameObject))
            {
                object instance = Activator.CreateInstance(t, true);
                if (depth < 3) FillObject(instance, owner, depth + 1);
                return instance;
            }
            var go = new GameObject(name, owner.gameObject.isAsset);
            go.SetActiveRaw(false);
            go.transform.SetParentRaw(owner.transform);
            object result = go;
            if (t == typeof(Transform)) result = go.transform;
            else if (t != typeof(GameObject))
            {
                result = go.AddComponent(t);
                if (depth < 3)
                    foreach (Component c in go.components.ToArray()) FillObject(c, c, depth + 1);
            }
            go.SetActive(true);
            return result;
        }
    }
}
