// Stand-in for the Unity player: loads a scene that the start builds in code (filling the serialized references a
// scene file would hold), runs the frame loop in real time and reads console commands between frames.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static partial class Player
    {
        internal static bool quitRequested;
        internal static readonly Queue<string> pending = new Queue<string>();

        /// <summary>Queues console lines, read before the input stream (tests answer dialogs this way).</summary>
        public static void Enqueue(params string[] lines) { foreach (string l in lines) pending.Enqueue(l); }

        /// <summary>A host dialog (file browser...) blocks the frame as a native one does: it prints its prompt and
        /// reads console lines until one starts with one of the verbs; returns that line, or null at end of input.</summary>
        internal static string AwaitAnswer(string prompt, params string[] verbs)
        {
            Console.Out.WriteLine(prompt + "  (" + string.Join(" / ", verbs) + ")");
            for (string line; (line = ReadLine()) != null;)
            {
                string verb = line.Trim().Split(' ')[0];
                if (verbs.Contains(verb)) return line.Trim();
                if (line.Trim().Length > 0) Console.Out.WriteLine("a dialog is open: answer with " + string.Join(" / ", verbs));
            }
            return null;
        }

        /// <summary>Starts a new, empty scene: objects made until Load get no messages yet.</summary>
        public static void BeginScene()
        {
            Runtime.Reset();
            ReloadDomain();
            Cloner.leaveEmpty.Clear();
            quitRequested = false;
            Screen.SetResolution(1920, 1080, false);     // the window at its start size
            Runtime.loading = 1;
        }
        /// <summary>As entering play mode reloads the scripts: the project's static events and object references
        /// (singletons, subscribers of a previous scene) start empty.</summary>
        static void ReloadDomain()
        {
            string engine = typeof(Object).Assembly.GetName().Name;
            foreach (System.Reflection.Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (a == typeof(Object).Assembly || !a.GetReferencedAssemblies().Any(r => r.Name == engine)) continue;
                Type[] types;
                try { types = a.GetTypes(); } catch (System.Reflection.ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                foreach (Type t in types.Where(t => !t.ContainsGenericParameters))
                    foreach (System.Reflection.FieldInfo f in t.GetFields(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic))
                        if (!f.IsLiteral && !f.IsInitOnly && (typeof(Delegate).IsAssignableFrom(f.FieldType) || typeof(Object).IsAssignableFrom(f.FieldType)))
                            f.SetValue(null, null);
            }
        }
        /// <summary>A serialized reference the scene leaves empty (None in the Inspector): Load does not fill it.</summary>
        public static void LeaveEmpty(Type type, string field) { Cloner.leaveEmpty.Add(type.Name + "." + field); }
        /// <summary>Marks a hierarchy as a prefab: an asset outside the scene, never awoken, found by no Find.</summary>
        public static GameObject Prefab(GameObject root) { root.isPrefab = true; return root; }
        /// <summary>Fills null serialized references of the scene and the prefabs, then Awake/OnEnable the active scene.</summary>
        public static void Load()
        {
            foreach (GameObject g in Runtime.all.Where(x => x.transform.parent == null).ToList()) Cloner.Fill(g);
            Runtime.loading = 0;
            Runtime.AwakeScene();
        }
        public static string Version { get { return Application.appVersion; } set { Application.appVersion = value; } }
        public static bool QuitRequested { get { return quitRequested; } }
        public static IReadOnlyList<string> Errors { get { return Runtime.errors; } }
        public static IReadOnlyList<string> Log { get { return Debug.lines; } }
        public static IReadOnlyList<string> OpenedUrls { get { return Application.openedUrls; } }

        /// <summary>Runs one frame.</summary>
        public static void Frame() { Runtime.Frame(); }
        /// <summary>Runs frames at about 30 a second for the given real time.</summary>
        public static void Run(double seconds)
        {
            double end = Runtime.Now + seconds;
            do { Runtime.Frame(); Pace(); } while (Runtime.Now < end && !quitRequested);
        }
        static void Pace()
        {
            double wait = Runtime.lastFrameTime + 1.0 / 30 - Runtime.Now;
            if (wait > 0) System.Threading.Thread.Sleep(TimeSpan.FromSeconds(wait));
        }
        /// <summary>Ends the player as Unity does on quit: OnApplicationQuit to every behaviour.</summary>
        public static void Quit()
        {
            Runtime.Broadcast("OnApplicationQuit");
            quitRequested = true;
        }
    }
}
