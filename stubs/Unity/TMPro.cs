// Stand-in for TextMesh Pro (namespace TMPro); the real one is not on these machines. Nothing is laid out or
// drawn: texts keep their settings, the input field keeps its text, caret and selection and fires its events as TMP does.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TMPro
{
    /// <summary>TMP's values (horizontal flags | vertical flags).</summary>
    public enum TextAlignmentOptions
    {
        TopLeft = 257, Top = 258, TopRight = 260,
        BottomLeft = 1025, Bottom = 1026, BottomRight = 1028,
        MidlineLeft = 4097, Midline = 4098, MidlineRight = 4100,
    }

    public enum FontWeight { Thin = 100, ExtraLight = 200, Light = 300, Regular = 400, Medium = 500, SemiBold = 600, Bold = 700, Heavy = 800, Black = 900 }

    [Serializable]
    public struct TMP_FontWeightPair
    {
        public TMP_FontAsset regularTypeface;
    }

    /// <summary>A font asset; its weight table has TMP's ten slots (weights 0-900), empty in a blank asset.</summary>
    public class TMP_FontAsset : UnityEngine.Object
    {
        public TMP_FontWeightPair[] fontWeightTable = new TMP_FontWeightPair[10];
    }

    public abstract class TMP_Text : MaskableGraphic
    {
        string m_Text = "";
        public string text { get { return m_Text; } set { m_Text = value ?? ""; } }
        public TextAlignmentOptions alignment = TextAlignmentOptions.TopLeft;
        public float fontSize = 36f;
        public bool enableAutoSizing;
        public float fontSizeMin = 18f;
        public float fontSizeMax = 72f;
        public bool enableWordWrapping = true;
        public TMP_FontAsset font;
        public FontWeight fontWeight = FontWeight.Regular;
        public float lineSpacing;
        internal override string Describe() { return UIShow.Quote(m_Text); }
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TMP_InputField : Selectable
    {
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }
        [Serializable] public class TextSelectionEvent : UnityEvent<string, int, int> { }
        public OnChangeEvent onValueChanged = new OnChangeEvent();
        public TextSelectionEvent onTextSelection = new TextSelectionEvent();
        public bool onFocusSelectAll = true;
        [SerializeField] TMP_Text m_TextComponent;
        [SerializeField] TMP_FontAsset m_FontAsset;
        string m_Text = "";
        int m_Anchor, m_Focus;                    // the selection: anchor and focus (the caret) string indexes
        [NonSerialized] bool focused;

        public string text
        {
            get { return m_Text; }
            set { SetText(value, true); }
        }
        public void SetTextWithoutNotify(string input) { SetText(input, false); }
        void SetText(string value, bool notify)
        {
            value = value ?? "";
            if (m_Text == value) return;
            m_Text = value;
            m_Anchor = Math.Min(m_Anchor, m_Text.Length);
            m_Focus = Math.Min(m_Focus, m_Text.Length);
            if (!IsNull(m_TextComponent)) m_TextComponent.text = value;
            if (notify) onValueChanged.Invoke(value);
        }

        /// <summary>The text's component; the field's "Text Area/Text" child, made if the scene set none.</summary>
        public TMP_Text textComponent
        {
            get
            {
                if (IsNull(m_TextComponent) && gameObject != null)
                {
                    var area = new GameObject("Text Area");
                    area.transform.SetParent(transform, false);
                    var g = new GameObject("Text");
                    g.transform.SetParent(area.transform, false);
                    m_TextComponent = g.AddComponent<TextMeshProUGUI>();
                    m_TextComponent.text = m_Text;
                    if (!IsNull(m_FontAsset)) m_TextComponent.font = m_FontAsset;
                }
                return m_TextComponent;
            }
            set { m_TextComponent = value; }
        }
        public TMP_FontAsset fontAsset
        {
            get { return m_FontAsset; }
            set { m_FontAsset = value; if (!IsNull(m_TextComponent)) m_TextComponent.font = value; }
        }

        /// <summary>As TMP: the get is the focus (the end that moves while selecting), the set places both ends
        /// (no selection), kept within 0..text.Length.</summary>
        public int stringPosition { get { return m_Focus; } set { m_Anchor = m_Focus = Math.Max(0, Math.Min(value, m_Text.Length)); } }
        public int caretPosition { get { return m_Focus; } set { m_Anchor = m_Focus = Math.Max(0, Math.Min(value, m_Text.Length)); } }
        public void MoveToEndOfLine(bool shift, bool ctrl) { m_Focus = m_Text.Length; if (!shift) m_Anchor = m_Focus; }

        /// <summary>Focus; with onFocusSelectAll the whole text is selected (anchor at the end, focus at 0).</summary>
        public void ActivateInputField()
        {
            if (!focused && onFocusSelectAll) { m_Anchor = m_Text.Length; m_Focus = 0; }
            focused = true;
        }
        public void DeactivateInputField(bool clearSelection = false) { focused = false; if (clearSelection) m_Anchor = m_Focus; }
        public override void Select() { base.Select(); ActivateInputField(); }

        // While focused: Ctrl+A selects the whole text; a selection is sent (onTextSelection: text, anchor, focus)
        // each frame after the scripts' updates, as TMP does when it draws the selection highlight.
        void LateUpdate()
        {
            if (!focused || !isActiveAndEnabled) return;
            if ((Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl)) && Input.GetKeyDown(KeyCode.A)) { m_Anchor = m_Text.Length; m_Focus = 0; }
            if (m_Anchor != m_Focus) onTextSelection.Invoke(m_Text, m_Anchor, m_Focus);
        }

        /// <summary>A user typing the text over the selection: the caret after the typed text, then onValueChanged
        /// (if it changed).</summary>
        internal void UserType(string value)
        {
            if (!IsInteractable()) return;
            value = value ?? "";
            m_Anchor = m_Focus = value.Length;
            text = value;
        }
        internal override string Describe() { return State("input " + UIShow.Quote(m_Text) + (focused ? " (editing)" : "")); }
    }
}
