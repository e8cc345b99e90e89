// Stand-in for Unity's serialization as the player uses it: Instantiate's deep clone (serialized fields copied,
// references into the cloned hierarchy remapped, persistent event listeners retargeted) and the filling of a
// scene's serialized references, which Unity reads from scene files that this project does not have.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    internal static class Cloner
    {
        internal static readonly Assembly standIn = typeof(Object).Assembly;
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static Object Instantiate(Object original, Transform parent, Vector3? position)
        {
            if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcRoot = original as GameObject ?? (original as Component)?.gameObject;
            if (srcRoot == null)
            {
                // Assets outside any hierarchy are copied shallowly here, so the copy's list,
                // array and serializable class fields share the original's instances. Unity's
                // Instantiate gives the clone its own copies of serialized data.
                Object copy = (Object)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
                copy.Renew();
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            Runtime.loading++;
            GameObject root;
            try
            {
                root = CloneTree(srcRoot, map);
                root.name = srcRoot.name + "(Clone)";
                foreach (var kv in map.ToList())
                {
                    Component src = kv.Key as Component;
                    if (src != null) CopyFields(src, (Component)kv.Value, map);
                }
                if (parent != null) root.transform.SetParent(parent, false);
                if (position.HasValue) root.transform.position = position.Value;
            }
            finally { Runtime.loading--; }
            if (root.activeInHierarchy && !Runtime.IsPrefab(root)) Runtime.ActivationChanged(root, true);
            return original is GameObject ? root : map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var g = new GameObject(src.name);
            g.active = src.active;
            g.tag = src.tag;
            g.layer = src.layer;
            map[src] = g;
            map[src.transform] = g.transform;
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType());
                copy.go = g;
                g.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in src.transform.children)
            {
                GameObject cg = CloneTree(child.gameObject, map);
                cg.transform.parentT = g.transform;
                g.transform.children.Add(cg.transform);
            }
            return g;
        }

        internal static bool IsSerialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsLiteral || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
            if (f.DeclaringType.Assembly == standIn) return true;
            return f.IsPublic || f.IsDefined(typeof(SerializeField), false);
        }

        static IEnumerable<FieldInfo> SerializedFields(Type t)
        {
            for (; t != null && t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Fields))
                    if (IsSerialized(f)) yield return f;
        }

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in SerializedFields(src.GetType()))
            {
                object v = f.GetValue(src);
                bool ok;
                object c = CloneValue(v, f.FieldType, map, 0, out ok);
                if (ok) f.SetValue(dst, c);
            }
        }

        static object CloneValue(object v, Type type, Dictionary<Object, Object> map, int depth, out bool ok)
        {
            ok = true;
            if (v == null) return null;
            Object o = v as Object;
            if (o != null) { Object m; return map.TryGetValue(o, out m) ? m : o; }
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType) return v;
            if (depth > 12) { ok = false; return null; }
            UnityEventBase ev = v as UnityEventBase;
            if (ev != null) return ev.CloneFor(map);
            if (t.IsArray)
            {
                Array a = (Array)v;
                Array r = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) { bool e; r.SetValue(CloneValue(a.GetValue(i), t.GetElementType(), map, depth + 1, out e), i); }
                return r;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList r = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)v) { bool e; r.Add(CloneValue(item, t.GetGenericArguments()[0], map, depth + 1, out e)); }
                return r;
            }
            if (t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null && !t.IsGenericType)
            {
                object r = Activator.CreateInstance(t);
                foreach (FieldInfo f in SerializedFields(t))
                {
                    bool e;
                    object c = CloneValue(f.GetValue(v), f.FieldType, map, depth + 1, out e);
                    if (e) f.SetValue(r, c);
                }
                return r;
            }
            ok = false;
            return null;
        }

        // ---------- scene filling ----------
        /// <summary>Fields ("Type.field") that the scene leaves empty (None in the Inspector).</summary>
        internal static readonly HashSet<string> leaveEmpty = new HashSet<string>();
        /// <summary>Gives every null serialized reference of the project's components under root what the scene would hold.</summary>
        internal static void Fill(GameObject root)
        {
            foreach (Component c in Subtree(root).SelectMany(g => g.components).ToList()) FillComponent(c);
        }
        static IEnumerable<GameObject> Subtree(GameObject g)
        {
            yield return g;
            foreach (Transform t in g.transform.children.ToList())
                foreach (GameObject d in Subtree(t.gameObject)) yield return d;
        }
        static void FillComponent(Component c)
        {
            if (c.GetType().Assembly == standIn) return;
            for (Type t = c.GetType(); t != null && t.Assembly != standIn; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    if (!IsSerialized(f) || !typeof(Object).IsAssignableFrom(f.FieldType) || f.FieldType.IsAbstract) continue;
                    if (leaveEmpty.Contains(t.Name + "." + f.Name)) continue;
                    if (!Object.IsNull((Object)f.GetValue(c))) continue;
                    Object v = Make(f.FieldType, f.Name, c.gameObject);
                    if (v != null) f.SetValue(c, v);
                }
        }
        static Object Make(Type type, string name, GameObject owner)
        {
            if (type == typeof(GameObject)) return Child(name, owner);
            if (type == typeof(Transform) || type == typeof(RectTransform)) return Child(name, owner).transform;
            if (typeof(Component).IsAssignableFrom(type))
            {
                if (type.Assembly != standIn && typeof(MonoBehaviour).IsAssignableFrom(type))
                {
                    // A null reference to a project MonoBehaviour goes to the first component of
                    // that type found among the scene objects. If none is found, it goes to a new
                    // child carrying one, which is filled the same way. Unity would instead load
                    // whatever object the scene file names.
                    Object existing = Runtime.SceneObjects().SelectMany(g => g.components).FirstOrDefault(x => type.IsInstanceOfType(x));
                    if (existing != null) return existing;
                    GameObject g2 = Child(name, owner);
                    Component made = g2.AddComponent(type);
                    FillComponent(made);
                    return made;
                }
                return Child(name, owner).AddComponent(type);
            }
            return Placeholder(type, name);
        }
        static GameObject Child(string name, GameObject owner)
        {
            var g = new GameObject(name);
            g.transform.SetParent(owner.transform, false);
            return g;
        }
        /// <summary>A blank asset (art the project's scenes would reference).</summary>
        internal static Object Placeholder(Type type, string name)
        {
            Object o;
            // Placeholder assets are blank and named after the field: a 2×2 texture, or a
            // one-sample mono clip at 44100 Hz. Unity would load the actual asset the scene
            // references.
            if (type == typeof(Texture2D) || type == typeof(Texture)) o = new Texture2D(2, 2);
            else if (type == typeof(AudioClip)) o = AudioClip.Create(name, 1, 1, 44100, false);
            else if (type.GetConstructor(Type.EmptyTypes) != null) o = (Object)Activator.CreateInstance(type);
            else return null;
            o.name = name;
            return o;
        }
    }
}
