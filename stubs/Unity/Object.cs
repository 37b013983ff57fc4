// Stand-in for the Unity engine's object model: Object, GameObject, Component, Transform, RectTransform,
// Behaviour and MonoBehaviour, with Unity's life cycle (Awake, OnEnable, Start, Update, OnDisable, OnDestroy),
// Instantiate, Destroy and the scene queries the scripts use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Class)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    public class Object
    {
        internal bool destroyed;
        internal bool isAsset;
        private string objName = "";

        public virtual string name { get => objName; set => objName = value; }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed;
            bool bNull = b is null || b.destroyed;
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => o != null;
        public override bool Equals(object o) => o is Object u ? this == u : (o == null && destroyed);
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        public override string ToString() => name + " (" + GetType().Name + ")";

        public static T Instantiate<T>(T original) where T : Object => Instantiate(original, null);

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            GameObject source = original is Component c ? c.gameObject : (GameObject)(Object)original;
            GameObject copy = source.CloneTree(parent);
            if (original is Component comp)
            {
                int index = source.components.IndexOf(comp);
                return (T)(Object)copy.components[index];
            }
            return (T)(Object)copy;
        }

        public static void Destroy(Object o, float t = 0)
        {
            if (!(o is null))
            {
                Player.ScheduleDestroy(o, t);
            }
        }

        public static void DestroyImmediate(Object o)
        {
            if (o is GameObject go)
            {
                go.DestroyNow();
            }
            else if (o is Component c)
            {
                c.gameObject.RemoveComponent(c);
            }
        }

        public static void DontDestroyOnLoad(Object o)
        {
            GameObject go = o is Component c ? c.gameObject : o as GameObject;
            if (go != null)
            {
                // Called on a child, this marks the child's whole root as kept across scene loads,
                // whereas Unity keeps only root objects this way and only warns when it is called
                // on a child.
                go.transform.root.gameObject.persistent = true;
            }
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            // Inactive objects are searched too, whereas Unity's FindObjectOfType without
            // includeInactive skips them.
            foreach (GameObject root in Player.Roots())
            {
                foreach (GameObject go in root.Walk(false))
                {
                    foreach (Component c in go.components)
                    {
                        if (c is T t)
                        {
                            return t;
                        }
                    }
                }
            }
            return null;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool persistent;
        private bool activeSelfValue = true;
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            isAsset = Player.CreatingAssets;
            AddComponent<Transform>();
            if (!isAsset)
            {
                Player.AddRoot(this);
            }
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeSelf => activeSelfValue;
        public bool activeInHierarchy => activeSelfValue && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public bool CompareTag(string t) => tag == t;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type) && components.Count > 0)
            {
                if (type == typeof(RectTransform) && !(components[0] is RectTransform))
                {
                    // A UI object's Transform becomes a RectTransform, keeping its place in the tree.
                    Transform old = (Transform)components[0];
                    var rt = new RectTransform();
                    rt.Attach(this);
                    rt.TakeOver(old);
                    components[0] = rt;
                    return rt;
                }
                return components[0];
            }
            var c = (Component)Activator.CreateInstance(type, true);
            c.Attach(this);
            components.Add(c);
            if (!isAsset && !Player.Loading)
            {
                // Awake runs here as soon as the component is added, even on an inactive object,
                // whereas Unity waits until the object becomes active; OnEnable here still waits
                // for an active hierarchy.
                c.RunAwakeAndEnable();
            }
            return c;
        }

        internal void RemoveComponent(Component c)
        {
            if (c.destroyed)
            {
                return;
            }
            if (c is Behaviour b && b.isActiveAndEnabled)
            {
                b.Call("OnDisable");
            }
            if (c is MonoBehaviour mb && mb.awoken)
            {
                mb.Call("OnDestroy");
            }
            c.destroyed = true;
            components.Remove(c);
        }

        public T GetComponent<T>() => (T)(object)components.FirstOrDefault(c => c is T);
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public Component GetComponent(Type t) => components.FirstOrDefault(c => t.IsInstanceOfType(c));
        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                return new T[0];
            }
            return Walk(!includeInactive).SelectMany(g => g.components.OfType<T>()).ToArray();
        }

        /// <summary>This object and its descendants, depth first; with activeOnly, inactive branches are skipped.</summary>
        internal IEnumerable<GameObject> Walk(bool activeOnly)
        {
            if (activeOnly && !activeSelfValue)
            {
                yield break;
            }
            yield return this;
            foreach (Transform child in transform.children.ToArray())
            {
                foreach (GameObject g in child.gameObject.Walk(activeOnly))
                {
                    yield return g;
                }
            }
        }

        public void SetActive(bool value)
        {
            if (activeSelfValue == value || destroyed)
            {
                return;
            }
            bool parentActive = transform.parent == null || transform.parent.gameObject.activeInHierarchy;
            // As in Unity, the flag is already set when OnDisable runs.
            List<Behaviour> disabling = !value && parentActive && !isAsset
                ? Walk(true).SelectMany(g => g.components.OfType<Behaviour>()).Where(b => b.enabled && b.awoken).ToList()
                : new List<Behaviour>();
            activeSelfValue = value;
            foreach (Behaviour b in disabling)
            {
                b.Call("OnDisable");
            }
            if (value && parentActive && !isAsset && !Player.Loading)
            {
                ActivateTree();
            }
        }

        /// <summary>Awake (first time) and OnEnable for every component of this active branch.</summary>
        internal void ActivateTree()
        {
            foreach (GameObject g in Walk(true).ToList())
            {
                foreach (Component c in g.components.ToList())
                {
                    if (g.activeInHierarchy)
                    {
                        c.RunAwakeAndEnable();
                    }
                }
            }
        }

        internal void DestroyNow()
        {
            if (destroyed)
            {
                return;
            }
            if (activeInHierarchy)
            {
                foreach (GameObject g in Walk(true).ToList())
                {
                    foreach (Behaviour b in g.components.OfType<Behaviour>().ToList())
                    {
                        if (b.enabled && b.awoken)
                        {
                            b.Call("OnDisable");
                        }
                    }
                }
            }
            foreach (GameObject g in Walk(false).ToList())
            {
                foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList())
                {
                    if (mb.awoken)
                    {
                        mb.Call("OnDestroy");
                    }
                }
            }
            foreach (GameObject g in Walk(false).ToList())
            {
                g.destroyed = true;
                foreach (Component c in g.components)
                {
                    c.destroyed = true;
                }
            }
            transform.DetachFromParent();
            Player.RemoveRoot(this);
        }

        /// <summary>Copies this tree, fields included; references into the tree point into the copy.</summary>
        internal GameObject CloneTree(Transform parent)
        {
            var map = new Dictionary<Object, Object>();
            bool wasLoading = Player.Loading;
            bool wasAssets = Player.CreatingAssets;
            Player.Loading = true;
            Player.CreatingAssets = false;
            GameObject copy = CloneNode(map);
            copy.name = name + "(Clone)";
            foreach (var pair in map.ToList())
            {
                if (pair.Key is Component src && !(src is Transform))
                {
                    ((Component)pair.Value).CopyFieldsFrom(src, map);
                }
            }
            if (parent != null)
            {
                copy.transform.SetParent(parent, false);
            }
            Player.Loading = wasLoading;
            Player.CreatingAssets = wasAssets;
            if (!Player.Loading && copy.activeInHierarchy)
            {
                copy.ActivateTree();
            }
            return copy;
        }

        private GameObject CloneNode(Dictionary<Object, Object> map)
        {
            var copy = new GameObject(name) { tag = tag, layer = layer };
            copy.activeSelfValue = activeSelfValue;
            map[this] = copy;
            if (transform is RectTransform srcRt)
            {
                var rt = copy.AddComponent<RectTransform>();
                rt.sizeDelta = srcRt.sizeDelta;
                rt.pivot = srcRt.pivot;
            }
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localRotation = transform.localRotation;
            copy.transform.localScale = transform.localScale;
            map[transform] = copy.transform;
            foreach (Component c in components.Skip(1))
            {
                map[c] = copy.AddComponent(c.GetType());
            }
            foreach (Transform child in transform.children)
            {
                GameObject childCopy = child.gameObject.CloneNode(map);
                childCopy.transform.SetParent(copy.transform, false);
            }
            return copy;
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject root in Player.Roots())
            {
                if (name.Contains("/"))
                {
                    string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
                    if (root.name == parts[0] && root.activeInHierarchy)
                    {
                        Transform t = root.transform.Find(parts[1]);
                        if (t != null && t.gameObject.activeInHierarchy)
                        {
                            return t.gameObject;
                        }
                    }
                    continue;
                }
                GameObject found = root.Walk(true).FirstOrDefault(g => g.name == name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject root in Player.Roots())
            {
                // A tag that is not defined gives null in this stub, unlike Unity, which throws.
                GameObject found = root.Walk(true).FirstOrDefault(g => g.tag == tag);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }
    }

    public class Component : Object
    {
        private GameObject owner;

        internal virtual void Attach(GameObject go) { owner = go; }
        public GameObject gameObject => owner;
        public Transform transform => owner.transform;
        public override string name { get => owner.name; set => owner.name = value; }
        public string tag { get => owner.tag; set => owner.tag = value; }
        public bool CompareTag(string t) => owner.tag == t;
        public T GetComponent<T>() => owner.GetComponent<T>();
        public Component GetComponent(Type t) => owner.GetComponent(t);
        public T GetComponentInChildren<T>(bool includeInactive = false) => owner.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => owner.GetComponentsInChildren<T>(includeInactive);

        internal virtual void RunAwakeAndEnable() { }

        /// <summary>Copies Unity's serialized fields: public or [SerializeField] ones of serializable types.</summary>
        internal void CopyFieldsFrom(Component src, Dictionary<Object, Object> map)
        {
            for (Type t = src.GetType(); t != null && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) || f.IsInitOnly || f.IsNotSerialized)
                    {
                        continue;
                    }
                    // A clone's events start without the original's runtime listeners (Button.onClick is a subclass).
                    if (typeof(Delegate).IsAssignableFrom(f.FieldType) || IsUnityEvent(f.FieldType) || IsUnityEvent(f.FieldType.BaseType))
                    {
                        // Listeners set in the editor are dropped as well, so the clone's event
                        // keeps only what its own initializer made, whereas Unity's Instantiate
                        // copies persistent listeners into the clone.
                        continue;
                    }
                    f.SetValue(this, CopyValue(f.GetValue(src), map));
                }
            }
        }

        private static bool IsUnityEvent(Type t) => t != null && t.FullName.StartsWith("UnityEngine.Events.UnityEvent");

        private static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            switch (v)
            {
                case null:
                    return null;
                case Object o:
                    return map.TryGetValue(o, out Object m) ? m : o;
                case Array a:
                    var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++)
                    {
                        arr.SetValue(CopyValue(a.GetValue(i), map), i);
                    }
                    return arr;
                case IList l when v.GetType().IsGenericType:
                    var list = (IList)Activator.CreateInstance(v.GetType());
                    foreach (object e in l)
                    {
                        list.Add(CopyValue(e, map));
                    }
                    return list;
                default:
                    // Any other reference, such as an instance of a serializable plain class, is
                    // shared with the original here rather than copied, whereas Unity's
                    // Instantiate gives the clone its own copy of such data.
                    return v;
            }
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform parentT;
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get => parentT;
            set => SetParent(value, true);
        }

        public Transform root => parentT == null ? this : parentT.root;
        public int childCount => children.Count;
        public Transform GetChild(int i) => children[i];
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        internal void TakeOver(Transform old)
        {
            parentT = old.parentT;
            if (parentT != null)
            {
                parentT.children[parentT.children.IndexOf(old)] = this;
            }
            children.AddRange(old.children);
            foreach (Transform c in children)
            {
                c.parentT = this;
            }
            localPosition = old.localPosition;
            localRotation = old.localRotation;
            localScale = old.localScale;
        }

        public Matrix4x4 localToWorldMatrix
        {
            get
            {
                Matrix4x4 local = Matrix4x4.TRS(localPosition, localRotation, localScale);
                return parentT == null ? local : parentT.localToWorldMatrix * local;
            }
        }

        public Vector3 position
        {
            get => localToWorldMatrix.MultiplyPoint(Vector3.zero);
            set => localPosition = parentT == null ? value : parentT.localToWorldMatrix.inverse.MultiplyPoint(value);
        }

        public Quaternion rotation
        {
            get => parentT == null ? localRotation : parentT.rotation * localRotation;
            set => localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value;
        }

        public Vector3 eulerAngles
        {
            get => rotation.eulerAngles;
            set => rotation = Quaternion.Euler(value.x, value.y, value.z);
        }

        public Vector3 localEulerAngles
        {
            get => localRotation.eulerAngles;
            set => localRotation = Quaternion.Euler(value.x, value.y, value.z);
        }

        public Vector3 lossyScale
        {
            get
            {
                Vector3 p = parentT == null ? Vector3.one : parentT.lossyScale;
                return new Vector3(p.x * localScale.x, p.y * localScale.y, p.z * localScale.z);
            }
        }

        public Vector3 TransformPoint(Vector3 p) => localToWorldMatrix.MultiplyPoint(p);
        public Vector3 InverseTransformPoint(Vector3 p) => localToWorldMatrix.inverse.MultiplyPoint(p);

        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            // As in Unity, nothing happens when p is this transform or lies under it.
            for (Transform a = p; a != null; a = a.parentT)
            {
                if (a == this)
                {
                    return;
                }
            }
            Vector3 pos = position;
            Quaternion rot = rotation;
            Vector3 scale = lossyScale;
            bool wasActive = gameObject.activeInHierarchy;
            DetachFromParent();
            parentT = p;
            if (p != null)
            {
                p.children.Add(this);
                Player.RemoveRoot(gameObject);
            }
            else if (!gameObject.isAsset)
            {
                Player.AddRoot(gameObject);
            }
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                localScale = new Vector3(scale.x / ps.x, scale.y / ps.y, scale.z / ps.z);
            }
            bool isActive = gameObject.activeInHierarchy;
            // Only a change to active is handled, so moving an active object under an inactive
            // parent sends no OnDisable here, though Unity sends it.
            if (!wasActive && isActive && !Player.Loading)
            {
                gameObject.ActivateTree();
            }
        }

        internal void DetachFromParent()
        {
            if (parentT != null)
            {
                parentT.children.Remove(this);
                parentT = null;
            }
        }

        /// <summary>
        /// A root object reports 0 here, whereas Unity gives its index among the scene's root
        /// objects.
        /// </summary>
        public int GetSiblingIndex() => parentT == null ? 0 : parentT.children.IndexOf(this);

        public void SetSiblingIndex(int index)
        {
            if (parentT == null)
            {
                // A root object is never reordered here, whereas Unity reorders it among the
                // scene's root objects.
                return;
            }
            List<Transform> list = parentT.children;
            list.Remove(this);
            list.Insert(Math.Max(0, Math.Min(index, list.Count)), this);
        }

        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.name == part);
                if (t == null)
                {
                    return null;
                }
            }
            return t;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100, 100);
        public Vector2 pivot = new Vector2(0.5f, 0.5f);

        public Rect rect => new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y);
    }

    public class Behaviour : Component
    {
        [SerializeField]
        private bool m_Enabled = true;
        internal bool awoken;
        internal bool started;

        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (m_Enabled == value)
                {
                    return;
                }
                m_Enabled = value;
                if (awoken && gameObject.activeInHierarchy && !destroyed)
                {
                    Call(value ? "OnEnable" : "OnDisable");
                }
            }
        }

        public bool isActiveAndEnabled => m_Enabled && !destroyed && gameObject.activeInHierarchy;

        internal override void RunAwakeAndEnable()
        {
            if (destroyed)
            {
                return;
            }
            if (!awoken)
            {
                awoken = true;
                Call("Awake");
            }
            if (m_Enabled && gameObject.activeInHierarchy && !destroyed)
            {
                Call("OnEnable");
            }
        }

        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            lock (methods)
            {
                if (!methods.TryGetValue((type, name + argCount), out MethodInfo mi))
                {
                    for (Type t = type; t != null && mi == null; t = t.BaseType)
                    {
                        mi = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                              .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argCount);
                    }
                    methods[(type, name + argCount)] = mi;
                }
                return mi;
            }
        }

        /// <summary>Calls a message method by name, as Unity does; an exception is logged and the frame goes on.</summary>
        internal bool Call(string method, params object[] args)
        {
            MethodInfo mi = FindMethod(GetType(), method, args.Length);
            if (mi == null)
            {
                return false;
            }
            try
            {
                // A message declared to return IEnumerator, such as a coroutine Start, is invoked
                // here but its enumerator is dropped, so its body never runs, whereas Unity runs
                // such a Start as a coroutine.
                mi.Invoke(this, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            return true;
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => Player.StartCoroutine(this, routine);
        public void Invoke(string methodName, float time) => Player.AddInvoke(this, methodName, time);
        public void CancelInvoke() => Player.CancelInvoke(this, null);
        public void CancelInvoke(string methodName) => Player.CancelInvoke(this, methodName);
    }
}
