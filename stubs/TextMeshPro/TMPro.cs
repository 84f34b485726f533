// Stand-in for TextMeshPro: texts that print what they show, an input field that takes the
// host's typed text, and a dropdown that raises its change event.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
    public enum TextAlignmentOptions { Left, Center, Right, TopLeft, Top, TopRight, BottomLeft, Bottom, BottomRight }
    public enum FontStyles { Normal = 0, Bold = 1, Italic = 2, Underline = 4 }
    public class TMP_FontAsset : Object { }

    public class TMP_Text : MaskableGraphic
    {
        public virtual string text { get; set; } = "";
        public void SetText(string t) => text = t;
        /// <summary>How much of the text shows; typing effects count it up, and it prints once all shows.</summary>
        public int maxVisibleCharacters { get; set; } = 99999;
        public float fontSize { get; set; } = 36;
        public float alpha { get => color.a; set => color = new Color(color.r, color.g, color.b, value); }
        public TextAlignmentOptions alignment { get; set; }
        public FontStyles fontStyle { get; set; }
        public TMP_FontAsset font { get; set; }
        public bool enableWordWrapping { get; set; } = true;
        /// <summary>
        /// The raw string length, rich-text tags included; TextMeshPro counts the characters that
        /// its parser produced.
        /// </summary>
        public int characterCount => text.Length;
        /// <summary>
        /// Does nothing here; TextMeshPro regenerates the mesh and its text info.
        /// </summary>
        public void ForceMeshUpdate() { }
        internal override string Shown => maxVisibleCharacters >= text.Length ? text : null;
    }
    public class TextMeshProUGUI : TMP_Text { }
    public class TextMeshPro : TMP_Text { }

    public class TMP_InputField : Selectable
    {
        public enum InputType { Standard, AutoCorrect, Password }
        public enum ContentType { Standard, IntegerNumber, DecimalNumber, Alphanumeric, Password }
        public class SubmitEvent : UnityEvent<string> { }
        public class OnChangeEvent : UnityEvent<string> { }
        public SubmitEvent onSubmit { get; set; } = new SubmitEvent();
        public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();
        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
        public InputType inputType { get; set; }
        public ContentType contentType { get; set; }
        public TMP_Text textComponent { get; set; }
        public int characterLimit { get; set; }
        public int caretPosition { get; set; }
        public bool readOnly { get; set; }
        public bool isFocused { get; private set; }
        string value = "";
        public string text
        {
            get => value;
            set { if (this.value == value) return; this.value = value ?? ""; caretPosition = this.value.Length; onValueChanged.Invoke(this.value); }
        }
        public void SetTextWithoutNotify(string t) => value = t ?? "";
        public void ActivateInputField() { isFocused = true; focused = this; }
        public void DeactivateInputField() { isFocused = false; if (focused == this) focused = null; }
        public new void Select() => ActivateInputField();

        /// <summary>The field that has the keyboard, where the host's typed text goes.</summary>
        public static TMP_InputField focused;
        public void Type(string s)
        {
            if (readOnly) return;
            foreach (char ch in s)
                if (characterLimit <= 0 || value.Length < characterLimit) text = value + ch;
        }
        public void Backspace() { if (!readOnly && value.Length > 0) text = value.Substring(0, value.Length - 1); }
        public void Submit() { onSubmit.Invoke(value); onEndEdit.Invoke(value); }
        void OnDisable() => DeactivateInputField();
    }

    public class TMP_Dropdown : Selectable
    {
        public class OptionData
        {
            public string text;
            public OptionData() { }
            public OptionData(string t) { text = t; }
        }
        public class DropdownEvent : UnityEvent<int> { }
        public DropdownEvent onValueChanged { get; set; } = new DropdownEvent();
        public List<OptionData> options { get; set; } = new List<OptionData>();
        int current;
        public int value { get => current; set { if (current == value) return; current = value; onValueChanged.Invoke(value); } }
        public void SetValueWithoutNotify(int v) => current = v;
        /// <summary>
        /// Does nothing, since no caption is drawn; TextMeshPro updates the caption to the selected
        /// option.
        /// </summary>
        public void RefreshShownValue() { }
        public void AddOptions(List<string> o) { foreach (var s in o) options.Add(new OptionData(s)); }
        public void ClearOptions() => options.Clear();
    }
}
