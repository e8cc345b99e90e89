// Stand-in for Unity's UI (UnityEngine.UI); the real one is not on these machines. Nothing is drawn: the
// components keep their values and fire their events as Unity does (setting a new value fires onValueChanged,
// setting the same value again fires nothing), and describe themselves for the console's `show`.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    internal static class UIShow
    {
        /// <summary>A text as `show` prints it: quoted, on one line, cut when long.</summary>
        internal static string Quote(string s)
        {
            s = Plain(s).Replace("\n", "\\n");
            if (s.Length > 80) s = s.Substring(0, 77) + "...";
            return "\"" + s + "\"";
        }
        /// <summary>Rich text as its text, as the screen renders it.</summary>
        internal static string Plain(string s)
        {
            return System.Text.RegularExpressions.Regex.Replace(s ?? "", "</?(color|b|i|u|s|size|mark|sup|sub)(=[^>]*)?>", "").Replace("\r", "");
        }
        internal static string Number(float f) { return f.ToString("0.###", System.Globalization.CultureInfo.InvariantCulture); }
    }

    // ---------- graphics ----------

    public abstract class Graphic : UIBehaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        string m_Text = "";
        public string text { get { return m_Text; } set { m_Text = value ?? ""; } }
        internal override string Describe() { return UIShow.Quote(m_Text); }
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
        internal override string Describe() { return fillAmount < 1f ? "fill " + UIShow.Number(fillAmount) : null; }
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture;
        internal override string Describe() { return IsNull(texture) ? null : ("texture " + texture.name + " " + texture.width + "x" + texture.height).Replace("  ", " "); }
    }

    // ---------- selectables ----------

    public struct ColorBlock : IEquatable<ColorBlock>
    {
        public Color normalColor;
        public Color highlightedColor;
        public Color disabledColor;

        /// <summary>Unity's colours for a new selectable.</summary>
        public static ColorBlock defaultColorBlock
        {
            get
            {
                return new ColorBlock
                {
                    normalColor = new Color(1f, 1f, 1f, 1f),
                    highlightedColor = new Color(245 / 255f, 245 / 255f, 245 / 255f, 1f),
                    disabledColor = new Color(200 / 255f, 200 / 255f, 200 / 255f, 128 / 255f),
                };
            }
        }
        public bool Equals(ColorBlock other) { return normalColor == other.normalColor && highlightedColor == other.highlightedColor && disabledColor == other.disabledColor; }
        public override bool Equals(object obj) { return obj is ColorBlock && Equals((ColorBlock)obj); }
        public override int GetHashCode() { return normalColor.GetHashCode() ^ highlightedColor.GetHashCode() << 1 ^ disabledColor.GetHashCode() >> 1; }
        public static bool operator ==(ColorBlock a, ColorBlock b) { return a.Equals(b); }
        public static bool operator !=(ColorBlock a, ColorBlock b) { return !a.Equals(b); }
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
        public ColorBlock colors = ColorBlock.defaultColorBlock;

        public virtual void Select() { EventSystem.current.SetSelectedGameObject(gameObject); }

        /// <summary>What a user can reach: interactable, active, enabled, and no enabled CanvasGroup above (or on
        /// its object) with interactable off.</summary>
        internal bool IsInteractable()
        {
            if (!interactable || !enabled || gameObject == null || !gameObject.activeInHierarchy) return false;
            for (Transform t = transform; t != null; t = t.parent)
                foreach (CanvasGroup g in t.gameObject.GetComponents<CanvasGroup>())
                    if (g.enabled && !g.interactable) return false;
            return true;
        }
        internal string State(string s) { return IsInteractable() ? s : s + " (not interactable)"; }
        internal override string Describe() { return State("selectable"); }
    }

    public class Button : Selectable
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        /// <summary>A user's click: onClick when the button can be reached.</summary>
        internal void Press() { if (IsInteractable()) onClick.Invoke(); }
        internal override string Describe() { return State("button"); }
    }

    public class Toggle : Selectable
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        bool m_IsOn;

        public bool isOn
        {
            get { return m_IsOn; }
            set { if (m_IsOn == value) return; m_IsOn = value; onValueChanged.Invoke(value); }
        }
        internal override string Describe() { return State(m_IsOn ? "on" : "off"); }
    }

    public class InputField : Selectable
    {
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }
        [Serializable] public class SubmitEvent : UnityEvent<string> { }
        public OnChangeEvent onValueChanged = new OnChangeEvent();
        public SubmitEvent onEndEdit = new SubmitEvent();
        [SerializeField] Text m_TextComponent;
        string m_Text = "";
        [NonSerialized] bool typing;

        public string text
        {
            get { return m_Text; }
            set
            {
                value = value ?? "";
                if (m_Text == value) return;
                m_Text = value;
                if (!IsNull(m_TextComponent)) m_TextComponent.text = value;
                onValueChanged.Invoke(value);
            }
        }
        /// <summary>The Text that shows the field's text (the field's "Text" child in a scene).</summary>
        public Text textComponent { get { return m_TextComponent; } set { m_TextComponent = value; } }
        /// <summary>True while the user types in it, or while it is the selected object.</summary>
        public bool isFocused { get { return typing || (EventSystem.Selected == gameObject && isActiveAndEnabled); } }

        /// <summary>A user typing the text and pressing Enter: onValueChanged (if it changed), then onEndEdit.</summary>
        internal void UserType(string value)
        {
            if (!IsInteractable()) return;
            typing = true;
            try { text = value; }
            finally { typing = false; }
            onEndEdit.Invoke(m_Text);
        }
        internal override string Describe() { return State("input " + UIShow.Quote(m_Text)); }
    }

    public class Slider : Selectable
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }
        public SliderEvent onValueChanged = new SliderEvent();
        public float minValue = 0f;
        public float maxValue = 1f;
        float m_Value;

        public float value
        {
            get { return m_Value; }
            set
            {
                float v = Mathf.Clamp(value, minValue, maxValue);
                if (m_Value == v) return;
                m_Value = v;
                onValueChanged.Invoke(v);
            }
        }
        internal override string Describe() { return State("slider " + UIShow.Number(m_Value) + " [" + UIShow.Number(minValue) + ".." + UIShow.Number(maxValue) + "]"); }
    }

    public class Scrollbar : Selectable
    {
        [Serializable] public class ScrollEvent : UnityEvent<float> { }
        public ScrollEvent onValueChanged = new ScrollEvent();
        float m_Value;

        public float value
        {
            get { return m_Value; }
            set
            {
                float v = Mathf.Clamp01(value);
                if (m_Value == v) return;
                m_Value = v;
                onValueChanged.Invoke(v);
                // A ScrollRect follows its scrollbar (Unity adds that listener when the scrollbar is assigned).
                foreach (ScrollRect r in FindObjectsOfType<ScrollRect>())
                    if (ReferenceEquals(r.vertical, this)) r.Scrolled(v);
            }
        }
        internal void SetSilently(float v) { m_Value = Mathf.Clamp01(v); }
        internal override string Describe() { return State("scrollbar " + UIShow.Number(m_Value)); }
    }

    public class Dropdown : Selectable
    {
        [Serializable]
        public class OptionData
        {
            public string text;
            public OptionData() { }
            public OptionData(string text) { this.text = text; }
        }
        [Serializable] public class DropdownEvent : UnityEvent<int> { }

        public List<OptionData> options = new List<OptionData>();
        public DropdownEvent onValueChanged = new DropdownEvent();
        int m_Value;

        /// <summary>As in Unity's player: ignored when the same or when there are no options, clamped to the options.</summary>
        public int value
        {
            get { return m_Value; }
            set
            {
                if (value == m_Value || options.Count == 0) return;
                m_Value = Math.Max(0, Math.Min(value, options.Count - 1));
                RefreshShownValue();
                onValueChanged.Invoke(m_Value);
            }
        }
        /// <summary>The caption shows options[value]; `show` reads it from the options, so nothing to redraw.</summary>
        public void RefreshShownValue() { }

        /// <summary>The inactive template of the list (with an item Toggle whose first Text is its label), as in the Inspector.</summary>
        public RectTransform template;
        [NonSerialized] GameObject list;

        /// <summary>Opens the list as a click does: a copy of the template with one item (a Toggle) per option;
        /// choosing an item sets the value and closes the list.</summary>
        internal void Show()
        {
            if (!IsInteractable() || IsNull(template) || list != null) return;
            list = Instantiate(template.gameObject, transform);
            list.name = "Dropdown List";
            list.SetActive(true);
            Toggle item = list.GetComponentsInChildren<Toggle>(true).FirstOrDefault();
            if (item == null) return;
            for (int i = 0; i < options.Count; i++)
            {
                Toggle t = Instantiate(item.gameObject, item.transform.parent).GetComponent<Toggle>();
                t.name = "Item " + i + ": " + options[i].text;
                t.gameObject.SetActive(true);
                Text label = t.GetComponentsInChildren<Text>(true).FirstOrDefault();
                if (label != null) label.text = options[i].text;
                t.isOn = i == m_Value;
                int index = i;
                t.onValueChanged.AddListener(on => { value = index; Hide(); });
            }
            item.gameObject.SetActive(false);
        }
        /// <summary>Closes the open list.</summary>
        public void Hide()
        {
            if (list != null) Destroy(list);
            list = null;
        }

        internal override string Describe()
        {
            string caption = m_Value >= 0 && m_Value < options.Count ? options[m_Value].text : "";
            string all = string.Join("|", options.Select(o => o.text));
            if (all.Length > 80) all = all.Substring(0, 77) + "...";
            return State("dropdown " + m_Value + " " + UIShow.Quote(caption) + " [" + all + "]");
        }
    }

    public class ScrollRect : UIBehaviour
    {
        [Serializable] public class ScrollRectEvent : UnityEvent<Vector2> { }
        public ScrollRectEvent onValueChanged = new ScrollRectEvent();
        [SerializeField] internal Scrollbar vertical;
        Vector2 m_Position = new Vector2(0f, 1f);

        /// <summary>The vertical scrollbar; a scene's scroll view has one, so one is made (as a child) if none was set.</summary>
        public Scrollbar verticalScrollbar
        {
            get
            {
                if (IsNull(vertical) && gameObject != null)
                {
                    var g = new GameObject("Scrollbar Vertical");
                    g.transform.SetParent(transform, false);
                    vertical = g.AddComponent<Scrollbar>();
                    vertical.SetSilently(m_Position.y);
                }
                return vertical;
            }
            set { vertical = value; }
        }
        /// <summary>The scrollbar moved: the content follows and onValueChanged gets the normalized position.</summary>
        internal void Scrolled(float v)
        {
            if (m_Position.y == v) return;
            m_Position = new Vector2(m_Position.x, v);
            onValueChanged.Invoke(m_Position);
        }
    }

    public class AspectRatioFitter : UIBehaviour { }
    public class RectMask2D : UIBehaviour { }
}
