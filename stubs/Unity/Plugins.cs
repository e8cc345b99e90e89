// Stand-in for the Unity plug-ins the scripts use (the plug-ins are not available here): XMLSafeSave's XmlDataStorage,
// Unity UI Extensions' ReorderableList and ColorPicker, the QR code plug-in's encode and decode (camera) controllers,
// StandaloneFileBrowser's native file dialog (a host: answered on the console), and the namespaces of plug-ins the
// scripts only name in `using` lines. Written from the scripts' calls and the plug-ins' documented behaviour.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.Events;

namespace XMLSafeSave
{
    /// <summary>Saves and loads a T as XML (XmlSerializer). A safe save writes a temporary file beside the target and
    /// then replaces the target with it, so an interrupted save never leaves a half-written file.</summary>
    public class XmlDataStorage<T> where T : new()
    {
        static XmlSerializer serializer;
        static XmlSerializer Serializer { get { return serializer ?? (serializer = new XmlSerializer(typeof(T))); } }

        public void Save(T data, string path, bool safe)
        {
            if (!safe) { Write(data, path); return; }
            string temp = path + ".tmp";
            Write(data, temp);
            if (File.Exists(path)) File.Replace(temp, path, null);
            else File.Move(temp, path);
        }
        static void Write(T data, string path)
        {
            using (var stream = new FileStream(path, FileMode.Create, FileAccess.Write))
            using (var writer = new StreamWriter(stream, new UTF8Encoding(false)))
                Serializer.Serialize(writer, data);
        }

        /// <summary>Loads the file; a safe load falls back on the temporary file of a save that was cut short.</summary>
        public T Load(string path, bool safe)
        {
            if (safe && !File.Exists(path) && File.Exists(path + ".tmp")) path = path + ".tmp";
            using (var stream = File.OpenRead(path)) return (T)Serializer.Deserialize(stream);
        }

        /// <summary>Loads XML text given as bytes: UTF-16 (what xcWebGLManager passes) or UTF-8, with or without a BOM.</summary>
        public T Load(byte[] data) { return Load(data, false); }
        public T Load(byte[] data, bool safe)
        {
            using (var reader = new StringReader(Decode(data))) return (T)Serializer.Deserialize(reader);
        }
        static string Decode(byte[] b)
        {
            string s;
            if (b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF) s = Encoding.UTF8.GetString(b, 3, b.Length - 3);
            else if (b.Length >= 2 && b[0] == 0xFF && b[1] == 0xFE) s = Encoding.Unicode.GetString(b, 2, b.Length - 2);
            else if (b.Length >= 2 && b[0] == 0xFE && b[1] == 0xFF) s = Encoding.BigEndianUnicode.GetString(b, 2, b.Length - 2);
            else if (b.Length >= 2 && b[0] != 0 && b[1] == 0) s = Encoding.Unicode.GetString(b);          // '<' then 0: UTF-16LE
            else if (b.Length >= 2 && b[0] == 0 && b[1] != 0) s = Encoding.BigEndianUnicode.GetString(b);
            else s = Encoding.UTF8.GetString(b);
            return s.TrimStart('\uFEFF');
        }
    }
}

namespace UnityEngine.UI.Extensions
{
    /// <summary>A list whose rows can be dragged to a new place. The list root carries it; its first child is the
    /// viewport and that one's first child the content, whose children are the rows.</summary>
    public class ReorderableList : MonoBehaviour
    {
        /// <summary>
        /// Only FromIndex and ToIndex are filled here. The plug-in's struct also carries the
        /// dropped and source objects, the source and target lists, and whether the row is a clone.
        /// </summary>
        [Serializable]
        public struct ReorderableListEventStruct
        {
            public int FromIndex;
            public int ToIndex;
        }
        [Serializable]
        public class ReorderableListHandler : UnityEvent<ReorderableListEventStruct> { }

        public bool IsDraggable = true;
        public bool IsDropable = true;
        public ReorderableListHandler OnElementDropped = new ReorderableListHandler();

        internal Transform Content
        {
            get
            {
                Transform t = transform;
                return t.childCount > 0 && t.GetChild(0).childCount > 0 ? t.GetChild(0).GetChild(0) : null;
            }
        }

        // The plug-in makes each row of the content draggable as rows come and go.
        void Update()
        {
            Transform content = Content;
            if (content == null) return;
            foreach (Transform row in content)
                if (row.GetComponent<ReorderableListElement>() == null) row.gameObject.AddComponent<ReorderableListElement>();
        }

        /// <summary>Drops row at toIndex of the content (clamped), as a finished drag does, and raises OnElementDropped.
        /// Nothing happens when the list is not draggable or not dropable, or row is not one of its rows.</summary>
        internal void Move(GameObject row, int toIndex)
        {
            Transform content = Content;
            if (!IsDraggable || !IsDropable) { Console.Out.WriteLine(name + ": the list cannot be reordered now"); return; }
            if (row == null || content == null || row.transform.parent != content) { Console.Out.WriteLine(name + ": not a row of this list"); return; }
            int from = row.transform.GetSiblingIndex();
            int to = Math.Max(0, Math.Min(toIndex, content.childCount - 1));
            row.transform.SetSiblingIndex(to);
            OnElementDropped.Invoke(new ReorderableListEventStruct { FromIndex = from, ToIndex = to });
        }

        internal override string Describe()
        {
            return "reorderable list" + (IsDraggable && IsDropable ? "" : " (locked: " + (IsDraggable ? "" : "not draggable ") + (IsDropable ? "" : "not dropable") + ")");
        }
    }

    /// <summary>What the plug-in puts on each row: a vertical drag moves the row by whole rows when dropped.</summary>
    public class ReorderableListElement : MonoBehaviour
    {
        [NonSerialized] float dragged;
        [NonSerialized] bool dragging;

        ReorderableList List { get { return transform.parent == null ? null : transform.parent.gameObject.GetComponentInParent<ReorderableList>(); } }

        /// <summary>Drags the row by dy pixels (up is positive, as on screen).</summary>
        internal void Drag(float dy)
        {
            ReorderableList list = List;
            if (list == null || !list.IsDraggable) return;
            dragging = true;
            dragged += dy;
        }

        /// <summary>Ends the drag: the row moves round(-dy / row height) places.</summary>
        internal void Drop()
        {
            if (!dragging) return;
            dragging = false;
            float dy = dragged;
            dragged = 0;
            ReorderableList list = List;
            if (list == null || !list.IsDraggable || !list.IsDropable) return;
            RectTransform rt = transform as RectTransform;
            float height = rt != null && rt.sizeDelta.y != 0 ? Math.Abs(rt.sizeDelta.y) : 30f;
            int slots = (int)Math.Round(-dy / height, MidpointRounding.AwayFromZero);
            list.Move(gameObject, transform.GetSiblingIndex() + slots);
        }
    }
}

namespace UnityEngine.UI.Extensions.ColorPicker
{
    [Serializable]
    public class ColorChangedEvent : UnityEvent<Color> { }

    /// <summary>The colour picker panel: setting CurrentColor to another colour raises onValueChanged.</summary>
    public class ColorPickerControl : MonoBehaviour
    {
        public ColorChangedEvent onValueChanged = new ColorChangedEvent();
        [SerializeField] Color color = Color.white;

        public Color CurrentColor
        {
            get { return color; }
            set
            {
                if (color == value) return;
                color = value;
                onValueChanged.Invoke(color);
            }
        }

        internal override string Describe() { return "colour " + color; }
    }
}

/// <summary>The QR plug-in's camera scanner. The camera is a host: the console's `scan TEXT` stands for a code
/// held in front of it (Scanned).</summary>
public class QRCodeDecodeController : MonoBehaviour
{
    public delegate void QRScanFinished(string str);
    public event QRScanFinished onQRScanFinished;

    [NonSerialized] bool working;
    [NonSerialized] bool found;

    public void StartWork() { working = true; }
    public void StopWork() { working = false; }
    /// <summary>Clears the last result so that the next code is decoded.</summary>
    public void Reset() { found = false; }

    /// <summary>A code seen by the camera: decoded and reported once while working, until Reset.</summary>
    internal void Scanned(string text)
    {
        if (!working) { Console.Out.WriteLine("the QR camera is not scanning"); return; }
        if (found) { Console.Out.WriteLine("the QR camera already has a result (waiting for Reset)"); return; }
        found = true;
        QRScanFinished handler = onQRScanFinished;
        if (handler == null) return;
        try { handler(text); }
        catch (Exception e) { Runtime.LogException(e, this, "onQRScanFinished"); }
    }

    internal override string Describe() { return working ? (found ? "QR camera: result taken" : "QR camera: scanning") : "QR camera: stopped"; }
}

/// <summary>The QR plug-in's encoder: builds the code image (QRCoder) and hands it on as a texture.</summary>
public class QRCodeEncodeController : MonoBehaviour
{
    public delegate void QREncodeFinished(Texture2D tex);
    public event QREncodeFinished onQREncodeFinished;
    const int pixelsPerModule = 10;

    [NonSerialized] string encoded;

    /// <summary>Encodes valueStr; 0 on success, -1 when there is nothing to encode.</summary>
    public int Encode(string valueStr)
    {
        if (string.IsNullOrEmpty(valueStr)) return -1;
        byte[] png;
        using (var generator = new QRCoder.QRCodeGenerator())
        using (QRCoder.QRCodeData data = generator.CreateQrCode(valueStr, QRCoder.QRCodeGenerator.ECCLevel.Q))
            png = new QRCoder.PngByteQRCode(data).GetGraphic(Math.Max(1, pixelsPerModule));
        var tex = new Texture2D(2, 2);
        tex.LoadImage(png);
        encoded = valueStr;
        QREncodeFinished handler = onQREncodeFinished;
        if (handler != null)
        {
            try { handler(tex); }
            catch (Exception e) { Runtime.LogException(e, this, "onQREncodeFinished"); }
        }
        return 0;
    }

    internal override string Describe() { return encoded == null ? null : "QR code of \"" + encoded + "\""; }
}

namespace SFB
{
    /// <summary>The native file dialog. It is a host: it blocks as a native one does and is answered on the console
    /// with `pick PATH` (several paths separated by ';' when multiselect) or `cancel`.</summary>
    public static class StandaloneFileBrowser
    {
        public static string[] OpenFilePanel(string title, string directory, string extension, bool multiselect)
        {
            string what = (multiselect ? "open one or more files" : "open a file") + (string.IsNullOrEmpty(extension) ? "" : " (*." + extension + ")");
            return Ask(title, what, directory, multiselect, p => File.Exists(p) || Directory.Exists(p), "no such file: ");
        }

        public static string[] OpenFolderPanel(string title, string directory, bool multiselect)
        {
            // a folder that does not exist yet is made, as the dialog's "New Folder" does, when its parent exists
            string[] picked = Ask(title, multiselect ? "choose one or more folders" : "choose a folder (a new one is made)", directory, multiselect,
                p => Directory.Exists(p) || Directory.Exists(Path.GetDirectoryName(Path.GetFullPath(p))), "no such folder: ");
            foreach (string p in picked) Directory.CreateDirectory(p);
            return picked;
        }

        static string[] Ask(string title, string what, string directory, bool multiselect, Func<string, bool> valid, string complaint)
        {
            string prompt = "File dialog: " + title + " - " + what + (string.IsNullOrEmpty(directory) ? "" : ", starting in " + directory);
            while (true)
            {
                string answer = Player.AwaitAnswer(prompt, "pick", "cancel");
                if (answer == null || answer.Split(' ')[0] == "cancel") return new string[0];
                string rest = answer.Substring("pick".Length).Trim();
                string[] paths = multiselect ? rest.Split(';').Select(p => p.Trim()).Where(p => p.Length > 0).ToArray() : new[] { rest };
                string bad = paths.Length == 0 ? "" : paths.FirstOrDefault(p => !valid(p));
                if (bad == null) return paths;
                Console.Out.WriteLine(complaint + bad);
            }
        }
    }
}

// Plug-ins the scripts name only in `using` lines: the namespaces exist, with nothing in them the scripts use.
namespace SimpleFileBrowser { internal static class NamespaceAnchor { } }
namespace Ookii.Dialogs { internal static class NamespaceAnchor { } }
namespace CielaSpike { internal static class NamespaceAnchor { } }
namespace Dummiesman { internal static class NamespaceAnchor { } }
namespace SCD { internal static class NamespaceAnchor { } }
namespace UnityEngine.SceneManagement { internal static class NamespaceAnchor { } }
