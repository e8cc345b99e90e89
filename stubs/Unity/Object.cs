// Stand-in for Unity's object model (UnityEngine.Object, GameObject, Component, Transform, RectTransform,
// Behaviour, MonoBehaviour and the inspector attributes). Unity itself is not on these machines; this keeps
// Unity's observable behaviour for the scripts: destroyed objects compare equal to null, messages by name,
// activation, hierarchy, deep-cloning Instantiate and Find* over the active scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal bool destroyed;
        [NonSerialized] string objName;
        [NonSerialized] int instanceId = ++nextId;
        static int nextId;

        public virtual string name { get { return objName; } set { objName = value; } }

        internal static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public static bool operator ==(Object x, Object y)
        {
            bool xn = IsNull(x), yn = IsNull(y);
            if (xn || yn) return xn && yn;
            return ReferenceEquals(x, y);
        }
        public static bool operator !=(Object x, Object y) { return !(x == y); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && destroyed; }
        public override int GetHashCode() { return instanceId; }
        /// <summary>A copy made by Instantiate is a new object.</summary>
        internal void Renew() { instanceId = ++nextId; }
        public override string ToString() { return (name ?? "") + " (" + GetType().FullName + ")"; }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t) { if (!IsNull(obj)) Runtime.ScheduleDestroy(obj, t); }
        public static void DestroyImmediate(Object obj) { if (!IsNull(obj)) Runtime.DestroyNow(obj); }
        /// <summary>
        /// An empty body in this stub: the object gets no special handling, while Unity keeps it
        /// and its hierarchy alive across scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }

        public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Instantiate(original, null, null); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Cloner.Instantiate(original, parent, null); }
        /// <summary>
        /// The rotation argument is ignored here and only the position is passed on, while Unity
        /// also sets the copy's rotation.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Cloner.Instantiate(original, null, position); }
        public static Object Instantiate(Object original) { return Cloner.Instantiate(original, null, null); }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static Object FindObjectOfType(Type type) { return Runtime.FindObjects(type).FirstOrDefault(); }
        public static T[] FindObjectsOfType<T>() where T : Object { return Runtime.FindObjects(typeof(T)).Cast<T>().ToArray(); }
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal bool active = true;
        [NonSerialized] internal bool isPrefab;
        [NonSerialized] Transform tr;
        public string tag = "Untagged";
        public int layer;

        public GameObject(string name) : this(name, new Type[0]) { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            // Every object gets a RectTransform in this stub, so GetComponent<RectTransform> works
            // on any object, while Unity gives objects made with new GameObject a plain Transform
            // unless a RectTransform is asked for.
            tr = new RectTransform();
            tr.go = this;
            this.components.Add(tr);
            Runtime.Register(this);
            foreach (Type t in components) AddComponent(t);
        }

        public Transform transform { get { return tr; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && (tr.parent == null || tr.parent.gameObject.activeInHierarchy); } }
        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            if (was != activeInHierarchy) Runtime.ActivationChanged(this, !was);
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type) { return components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed); }
        internal T[] GetComponents<T>() { return components.Where(c => c is T && !c.destroyed).Cast<T>().ToArray(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(this, list, includeInactive);
            return list.ToArray();
        }
        static void Collect<T>(GameObject g, List<T> list, bool includeInactive)
        {
            if (!includeInactive && !g.activeInHierarchy) return;
            list.AddRange(g.GetComponents<T>());
            foreach (Transform c in g.transform) Collect(c.gameObject, list, includeInactive);
        }
        /// <summary>
        /// Inactive objects up the chain are searched here too, while Unity's GetComponentInParent
        /// by default finds components only on active objects.
        /// </summary>
        internal T GetComponentInParent<T>()
        {
            for (Transform t = tr; t != null; t = t.parent) { T c = t.gameObject.GetComponent<T>(); if (c != null) return c; }
            return default(T);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.go = this;
            components.Add(c);
            Runtime.ComponentAdded(c);
            return c;
        }

        public static GameObject Find(string name)
        {
            if (name.Contains("/")) return Runtime.SceneRoots().Select(r => Runtime.FindPath(r, name)).FirstOrDefault(g => g != null && g.activeInHierarchy);
            return Runtime.SceneObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }
        public static GameObject FindGameObjectWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
        /// <summary>
        /// Any tag string is accepted here and gives an empty array when nothing matches, while
        /// Unity throws for a tag that is not defined in the project.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) { return Runtime.SceneObjects().Where(g => g.tag == tag && g.activeInHierarchy).ToArray(); }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject go;
        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go == null ? null : go.transform; } }
        public override string name { get { return go == null ? base.name : go.name; } set { if (go == null) base.name = value; else go.name = value; } }

        public T GetComponent<T>() { return go == null ? default(T) : go.GetComponent<T>(); }
        public Component GetComponent(Type type) { return go?.GetComponent(type); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return go.GetComponentsInChildren<T>(includeInactive); }
        /// <summary>What `show` prints for this component (its text, value, state), or null.</summary>
        internal virtual string Describe() { return null; }
    }

    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform parentT;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();
        Vector3 localPos;
        public Vector3 localScale = Vector3.one;
        /// <summary>`show` prints a scale other than 1 (a shrunk or mirrored object).</summary>
        internal override string Describe()
        {
            if (Math.Abs(localScale.x - 1) < 1e-4f && Math.Abs(localScale.y - 1) < 1e-4f) return null;
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "scale {0:0.###} {1:0.###}", localScale.x, localScale.y);
        }

        public Transform parent { get { return parentT; } set { SetParent(value); } }
        internal Transform root { get { return parentT == null ? this : parentT.root; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == parentT) return;
            Vector3 world = position;
            bool was = go.activeInHierarchy;
            if (parentT != null) parentT.children.Remove(this);
            parentT = p;
            if (p != null) p.children.Add(this);
            if (worldPositionStays) position = world;
            if (was != go.activeInHierarchy) Runtime.ActivationChanged(go, !was);
        }
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }
        public int GetSiblingIndex() { return parentT == null ? Runtime.SceneRoots().IndexOf(go) : parentT.children.IndexOf(this); }
        internal void SetSiblingIndex(int index)
        {
            // A root object keeps its place in this stub, while Unity reorders it among the
            // scene's root objects.
            if (parentT == null) return;
            parentT.children.Remove(this);
            parentT.children.Insert(Math.Max(0, Math.Min(index, parentT.children.Count)), this);
        }
        public void SetAsFirstSibling() { SetSiblingIndex(0); }
        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

        public virtual Vector3 localPosition { get { return localPos; } set { localPos = value; } }
        public Vector3 position
        {
            // World position here is the plain sum of local positions up the chain, ignoring the
            // parents' rotation and scale, which Unity applies: a child at local x 10 under a
            // parent at x 5 scaled by 2 is at x 15 here but at x 25 in Unity.
            get { return parentT == null ? localPosition : parentT.position + localPosition; }
            set { localPosition = parentT == null ? value : value - parentT.position; }
        }
        internal Vector3 lossyScale
        {
            get { Vector3 s = parentT == null ? Vector3.one : parentT.lossyScale; return new Vector3(s.x * localScale.x, s.y * localScale.y, s.z * localScale.z); }
        }
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax = new Vector2(0.5f, 0.5f);
        public Vector2 anchoredPosition;
        public Vector2 sizeDelta = new Vector2(100f, 100f);
        public Vector2 pivot = new Vector2(0.5f, 0.5f);
        float posZ;

        Vector2 ParentSize { get { RectTransform p = parentT as RectTransform; return p == null ? new Vector2(Screen.width, Screen.height) : p.rect.size; } }
        Vector2 ParentPivot { get { RectTransform p = parentT as RectTransform; return p == null ? Vector2.zero : p.pivot; } }
        Vector2 AnchorReference
        {
            get
            {
                Vector2 size = ParentSize, pp = ParentPivot;
                return new Vector2(size.x * (Mathf.Lerp(anchorMin.x, anchorMax.x, pivot.x) - pp.x), size.y * (Mathf.Lerp(anchorMin.y, anchorMax.y, pivot.y) - pp.y));
            }
        }
        public override Vector3 localPosition
        {
            get { Vector2 a = AnchorReference; return new Vector3(anchoredPosition.x + a.x, anchoredPosition.y + a.y, posZ); }
            set { Vector2 a = AnchorReference; anchoredPosition = new Vector2(value.x - a.x, value.y - a.y); posZ = value.z; }
        }
        public Rect rect
        {
            get
            {
                Vector2 size = ParentSize;
                float w = sizeDelta.x + (anchorMax.x - anchorMin.x) * size.x, h = sizeDelta.y + (anchorMax.y - anchorMin.y) * size.y;
                return new Rect(-pivot.x * w, -pivot.y * h, w, h);
            }
        }
        public Vector2 offsetMin
        {
            get { return new Vector2(anchoredPosition.x - sizeDelta.x * pivot.x, anchoredPosition.y - sizeDelta.y * pivot.y); }
            set
            {
                Vector2 d = value - offsetMin;
                sizeDelta = sizeDelta - d;
                anchoredPosition = anchoredPosition + new Vector2(d.x * (1 - pivot.x), d.y * (1 - pivot.y));
            }
        }
        public Vector2 offsetMax
        {
            get { return new Vector2(anchoredPosition.x + sizeDelta.x * (1 - pivot.x), anchoredPosition.y + sizeDelta.y * (1 - pivot.y)); }
            set
            {
                Vector2 d = value - offsetMax;
                sizeDelta = sizeDelta + d;
                anchoredPosition = anchoredPosition + new Vector2(d.x * pivot.x, d.y * pivot.y);
            }
        }
        /// <summary>
        /// Corners here are the rect scaled by lossyScale and offset by position, with no rotation,
        /// while Unity transforms them with the full local-to-world matrix.
        /// </summary>
        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            Rect r = rect;
            Vector3 p = position, s = lossyScale;
            fourCornersArray[0] = new Vector3(p.x + r.xMin * s.x, p.y + r.yMin * s.y, p.z);
            fourCornersArray[1] = new Vector3(p.x + r.xMin * s.x, p.y + r.yMax * s.y, p.z);
            fourCornersArray[2] = new Vector3(p.x + r.xMax * s.x, p.y + r.yMax * s.y, p.z);
            fourCornersArray[3] = new Vector3(p.x + r.xMax * s.x, p.y + r.yMin * s.y, p.z);
        }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        public bool enabled
        {
            get { return isEnabled; }
            set { if (isEnabled == value) return; isEnabled = value; Runtime.EnabledChanged(this); }
        }
        internal bool isActiveAndEnabled { get { return isEnabled && go != null && go.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) { return Runtime.StartCoroutine(this, routine); }
        public Coroutine StartCoroutine(string methodName, object value)
        {
            System.Reflection.MethodInfo m = Runtime.FindMethod(GetType(), methodName, value.GetType());
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            return Runtime.StartCoroutine(this, (IEnumerator)Runtime.Call(this, m, new[] { value }));
        }
        public void StopCoroutine(IEnumerator routine) { Runtime.StopCoroutine(this, routine); }
        public void StopCoroutine(Coroutine routine) { Runtime.StopCoroutine(routine); }
        public void StopAllCoroutines() { Runtime.StopAllCoroutines(this); }
        public void Invoke(string methodName, float time) { Runtime.AddInvoke(this, methodName, time, -1f); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { Runtime.AddInvoke(this, methodName, time, repeatRate); }
        public void CancelInvoke(string methodName) { Runtime.CancelInvoke(this, methodName); }
        public bool IsInvoking(string methodName) { return Runtime.IsInvoking(this, methodName); }
        public static void print(object message) { Debug.Log(message); }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class SpaceAttribute : Attribute { public SpaceAttribute(float height) { } }
}
