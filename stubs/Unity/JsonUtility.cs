// Stand-in for Unity's JsonUtility (Unity is not on these machines). Unity's rules: the top level is an object; the
// public and [SerializeField] instance fields (never properties) of the object and of nested [Serializable] classes
// and structs, List<T> and T[] of those, enums as ints; UnityEngine.Object, decimal, object, dictionaries and other
// types Unity does not serialize are skipped. Reading keeps the constructor's value for keys that are missing or of
// the wrong JSON kind, ignores unknown keys, and never leaves a list, array or nested class null (Unity's serializer
// has no null for them). Parsing and writing use System.Text.Json; the field walk is our own.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        const int MaxDepth = 10;   // Unity's serialization depth limit for nested classes
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }

        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            JsonDocument doc;
            try { doc = JsonDocument.Parse(json); }
            catch (JsonException e) { throw new ArgumentException("JSON parse error: " + e.Message, e); }
            using (doc)
            {
                if (doc.RootElement.ValueKind != JsonValueKind.Object) throw new ArgumentException("JSON must represent an object type.");
                // A MonoBehaviour or ScriptableObject type is constructed here like any other
                // type. Unity refuses to make new instances of those types from JSON and throws.
                object obj = New(type);
                Fill(obj, doc.RootElement, 0);
                return obj;
            }
        }

        public static string ToJson(object obj)
        {
            if (obj == null) return "";
            var stream = new MemoryStream();
            using (var w = new Utf8JsonWriter(stream, new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
                WriteObject(w, obj, 0);
            return Encoding.UTF8.GetString(stream.ToArray());
        }

        // ---------- which fields and types ----------
        static IEnumerable<FieldInfo> SerializedFields(Type t)
        {
            var chain = new Stack<Type>();
            for (; t != null && t != typeof(object) && t != typeof(ValueType) && !IsEngineBase(t); t = t.BaseType) chain.Push(t);
            foreach (Type c in chain)   // base class fields first, as Unity writes them
                foreach (FieldInfo f in c.GetFields(Fields))
                {
                    if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
                    if (Supported(f.FieldType)) yield return f;
                }
        }
        // MonoBehaviour and the engine's own bases carry no JSON fields.
        static bool IsEngineBase(Type t) { return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour); }

        static bool Supported(Type t)
        {
            if (IsLeaf(t)) return true;
            Type e = ElementType(t);
            if (e != null) return ElementType(e) == null && (IsLeaf(e) || IsSerializableClass(e));   // no lists of lists
            return IsSerializableClass(t);
        }
        static bool IsLeaf(Type t) { return t.IsPrimitive && t != typeof(IntPtr) && t != typeof(UIntPtr) || t == typeof(string) || t.IsEnum; }
        static bool IsSerializableClass(Type t)
        {
            if (typeof(Object).IsAssignableFrom(t) || typeof(Delegate).IsAssignableFrom(t) || typeof(IEnumerable).IsAssignableFrom(t) || t.IsAbstract || t.IsInterface) return false;
            if (t.Assembly == typeof(object).Assembly) return false;   // decimal, DateTime, Nullable, dictionaries...: not Unity-serializable
            return t.IsDefined(typeof(SerializableAttribute), false);
        }
        static Type ElementType(Type t)
        {
            if (t.IsArray) return t.GetArrayRank() == 1 ? t.GetElementType() : null;
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return t.GetGenericArguments()[0];
            return null;
        }
        static object New(Type t)
        {
            if (t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                return Activator.CreateInstance(t, true);
            return RuntimeHelpers.GetUninitializedObject(t);
        }

        // ---------- reading ----------
        static void Fill(object obj, JsonElement json, int depth)
        {
            foreach (FieldInfo f in SerializedFields(obj.GetType()))
            {
                JsonElement v;
                bool present = json.TryGetProperty(f.Name, out v);
                object current = f.GetValue(obj);
                bool ok;
                object value = present ? Read(v, f.FieldType, current, depth, out ok) : Default(f.FieldType, current, depth, out ok);
                if (ok) f.SetValue(obj, value);
            }
        }

        /// <summary>A missing key keeps the field, except that lists, arrays and nested classes are never null.</summary>
        static object Default(Type t, object current, int depth, out bool ok)
        {
            ok = false;
            if (current != null || IsLeaf(t) || t.IsValueType) return null;
            if (ElementType(t) != null) { ok = true; return t.IsArray ? Array.CreateInstance(t.GetElementType(), 0) : Activator.CreateInstance(t); }
            if (depth >= MaxDepth) return null;
            object o = New(t);
            Fill(o, EmptyObject, depth + 1);
            ok = true;
            return o;
        }
        static readonly JsonElement EmptyObject = JsonDocument.Parse("{}").RootElement;

        static object Read(JsonElement v, Type t, object current, int depth, out bool ok)
        {
            ok = true;
            if (t == typeof(string))
            {
                if (v.ValueKind == JsonValueKind.String) return v.GetString();
                ok = false; return null;
            }
            if (t == typeof(bool))
            {
                if (v.ValueKind == JsonValueKind.True || v.ValueKind == JsonValueKind.False) return v.GetBoolean();
                ok = false; return null;
            }
            if (t.IsEnum || t.IsPrimitive)
            {
                object n = v.ValueKind == JsonValueKind.Number ? Number(v, t.IsEnum ? Enum.GetUnderlyingType(t) : t) : null;
                if (n == null) { ok = false; return null; }
                return t.IsEnum ? Enum.ToObject(t, n) : n;
            }
            Type e = ElementType(t);
            if (e != null)
            {
                if (v.ValueKind != JsonValueKind.Array) return Default(t, null, depth, out ok);
                IList list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(e));
                foreach (JsonElement item in v.EnumerateArray())
                {
                    bool itemOk;
                    object x = Read(item, e, null, depth, out itemOk);
                    if (!itemOk) x = IsLeaf(e) || e.IsValueType ? (e == typeof(string) ? "" : Activator.CreateInstance(e)) : Default(e, null, depth, out itemOk);
                    list.Add(x);
                }
                if (!t.IsArray) return list;
                Array a = Array.CreateInstance(e, list.Count);
                list.CopyTo(a, 0);
                return a;
            }
            // a nested [Serializable] class or struct
            if (depth >= MaxDepth) { ok = false; return null; }
            object o = current ?? New(t);
            Fill(o, v.ValueKind == JsonValueKind.Object ? v : EmptyObject, depth + 1);
            return o;
        }

        static object Number(JsonElement v, Type t)
        {
            double d = v.GetDouble();
            if (t == typeof(float)) return (float)d;
            if (t == typeof(double)) return d;
            long l; ulong u;
            if (t == typeof(ulong)) return v.TryGetUInt64(out u) ? (object)u : d >= 0 && d < 1.8446744073709552E+19 ? (object)(ulong)d : null;
            if (!v.TryGetInt64(out l))
            {
                if (double.IsNaN(d) || d < long.MinValue || d > long.MaxValue) return null;
                l = (long)d;   // a fraction into an integer field is cut, as a C cast does
            }
            if (t == typeof(char)) return l >= char.MinValue && l <= char.MaxValue ? (object)(char)l : null;
            try { return Convert.ChangeType(l, t, System.Globalization.CultureInfo.InvariantCulture); }
            catch (OverflowException) { return null; }
        }

        // ---------- writing ----------
        static void WriteObject(Utf8JsonWriter w, object obj, int depth)
        {
            w.WriteStartObject();
            foreach (FieldInfo f in SerializedFields(obj.GetType()))
            {
                if (depth >= MaxDepth && !IsLeaf(f.FieldType)) continue;
                w.WritePropertyName(f.Name);
                WriteValue(w, f.GetValue(obj), f.FieldType, depth);
            }
            w.WriteEndObject();
        }

        static void WriteValue(Utf8JsonWriter w, object v, Type t, int depth)
        {
            if (t == typeof(string)) { w.WriteStringValue((string)v ?? ""); return; }
            if (t == typeof(bool)) { w.WriteBooleanValue((bool)v); return; }
            if (t.IsEnum) { w.WriteNumberValue(Convert.ToInt64(v)); return; }
            if (t == typeof(float)) { WriteReal(w, (float)v, true); return; }
            if (t == typeof(double)) { WriteReal(w, (double)v, false); return; }
            if (t == typeof(char)) { w.WriteNumberValue((char)v); return; }
            if (t == typeof(ulong)) { w.WriteNumberValue((ulong)v); return; }
            if (t.IsPrimitive) { w.WriteNumberValue(Convert.ToInt64(v)); return; }
            Type e = ElementType(t);
            if (e != null)
            {
                w.WriteStartArray();
                if (v != null)
                    foreach (object item in (IEnumerable)v)
                        WriteValue(w, item ?? (IsLeaf(e) ? null : New(e)), e, depth);
                w.WriteEndArray();
                return;
            }
            WriteObject(w, v ?? New(t), depth + 1);
        }

        static void WriteReal(Utf8JsonWriter w, double d, bool single)
        {
            if (double.IsNaN(d) || double.IsInfinity(d)) { w.WriteRawValue(double.IsNaN(d) ? "NaN" : d > 0 ? "Infinity" : "-Infinity", true); return; }
            if (single) w.WriteNumberValue((float)d); else w.WriteNumberValue(d);
        }
    }
}
