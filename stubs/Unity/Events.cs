// Stand-in for UnityEngine.Events: UnityEvent with runtime listeners (AddListener/RemoveAllListeners) and the
// persistent listeners that a scene file would hold (target object + method name, optional constant argument),
// which Instantiate retargets to the clone and RemoveAllListeners leaves alone, as in Unity.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);

    [Serializable]
    public abstract class UnityEventBase
    {
        internal sealed class PersistentCall { public Object target; public string method; public bool hasArgument; public object argument; }
        [NonSerialized] internal List<PersistentCall> persistent = new List<PersistentCall>();
        [NonSerialized] internal readonly List<Delegate> runtime = new List<Delegate>();

        /// <summary>What the Inspector's event list holds: a call of target.method, with the event's arguments or none.</summary>
        public void AddPersistentListener(Object target, string method) { persistent.Add(new PersistentCall { target = target, method = method }); }
        /// <summary>A persistent call with a constant argument (the Inspector's int/float/string/bool/object field).</summary>
        public void AddPersistentListener(Object target, string method, object argument) { persistent.Add(new PersistentCall { target = target, method = method, hasArgument = true, argument = argument }); }
        public void RemoveAllListeners() { runtime.Clear(); }

        internal UnityEventBase CloneFor(Dictionary<Object, Object> map)
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType());
            foreach (PersistentCall p in persistent)
            {
                Object t;
                copy.persistent.Add(new PersistentCall { target = p.target != null && map.TryGetValue(p.target, out t) ? t : p.target, method = p.method, hasArgument = p.hasArgument, argument = p.argument });
            }
            return copy;
        }

        protected void InvokeAll(object[] args)
        {
            foreach (PersistentCall p in persistent.ToList())
            {
                if (Object.IsNull(p.target)) continue;
                // Overloads are chosen by parameter count alone, and parameter types are ignored.
                // Unity's persistent call records its argument type and looks up the method with
                // that exact signature.
                MethodInfo m = p.target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
                    .Where(x => x.Name == p.method).OrderBy(x => Score(x, p, args)).FirstOrDefault();
                if (m == null) { Debug.LogError("Missing method " + p.target.GetType().Name + "." + p.method); continue; }
                ParameterInfo[] ps = m.GetParameters();
                object[] call = ps.Length == 0 ? new object[0] : p.hasArgument ? new[] { Convert(p.argument, ps[0].ParameterType) } : args;
                Runtime.Call(p.target, m, call);
            }
            foreach (Delegate d in runtime.ToList())
            {
                try { d.DynamicInvoke(args); }
                catch (TargetInvocationException e) { Runtime.LogException(e.InnerException, d.Target ?? this, d.Method.Name); }
            }
        }
        static int Score(MethodInfo m, PersistentCall p, object[] args)
        {
            int n = m.GetParameters().Length;
            if (p.hasArgument) return n == 1 ? 0 : 1;
            return n == args.Length ? 0 : n == 0 ? 1 : 2;
        }
        static object Convert(object value, Type type)
        {
            if (value == null || type.IsInstanceOfType(value)) return value;
            if (type.IsEnum) return Enum.Parse(type, value.ToString());
            return System.Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { runtime.Add(call); }
        public void Invoke() { InvokeAll(new object[0]); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { runtime.Add(call); }
        public void Invoke(T0 arg0) { InvokeAll(new object[] { arg0 }); }
    }

    [Serializable]
    public class UnityEvent<T0, T1, T2> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1, T2> call) { runtime.Add(call); }
        public void Invoke(T0 arg0, T1 arg1, T2 arg2) { InvokeAll(new object[] { arg0, arg1, arg2 }); }
    }
}
