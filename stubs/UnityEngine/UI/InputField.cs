// Stand-in for the Unity engine API: uGUI InputField (text shown in its Text child; while focused it takes
// Input.inputString, Backspace removes, Return ends the edit, Escape cancels it). Plain .NET code, not Unity.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class InputField : Selectable
    {
        [Serializable]
        public class SubmitEvent : UnityEvent<string> { }

        [Serializable]
        public class OnChangeEvent : UnityEvent<string> { }

        [SerializeField] protected Text m_TextComponent;
        [SerializeField] protected Graphic m_Placeholder;
        [SerializeField] private int m_CharacterLimit;
        [SerializeField] private SubmitEvent m_OnEndEdit = new SubmitEvent();
        [SerializeField] private OnChangeEvent m_OnValueChanged = new OnChangeEvent();
        [SerializeField] protected string m_Text = "";

        [NonSerialized] private bool m_AllowInput;
        [NonSerialized] private string m_OriginalText = "";

        public Text textComponent { get { return m_TextComponent; } set { m_TextComponent = value; UpdateLabel(); } }
        public Graphic placeholder { get { return m_Placeholder; } set { m_Placeholder = value; UpdateLabel(); } }
        public int characterLimit { get { return m_CharacterLimit; } set { m_CharacterLimit = Math.Max(0, value); } }
        public SubmitEvent onEndEdit { get { return m_OnEndEdit; } set { m_OnEndEdit = value; } }
        public OnChangeEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }
        public bool isFocused { get { return m_AllowInput; } }

        // A single-line field: line breaks and tabs are dropped, the text is cut to characterLimit.
        public string text
        {
            get { return m_Text; }
            set
            {
                if (m_Text == value) return;
                if (value == null) value = "";
                value = value.Replace("\0", string.Empty).Replace("\n", string.Empty).Replace("\t", string.Empty);
                m_Text = m_CharacterLimit > 0 && value.Length > m_CharacterLimit ? value.Substring(0, m_CharacterLimit) : value;
                UpdateLabel();
                m_OnValueChanged.Invoke(m_Text);
            }
        }

        public void ActivateInputField()
        {
            if (m_TextComponent == null || !IsActive() || !IsInteractable())
                return;
            if (m_AllowInput)
                return;
            // Focus starts here at once, so isFocused is true on return; Unity's
            // ActivateInputField only marks the field to be focused on its next LateUpdate, and
            // also returns early when the Text child has no font, which this stub does not check.
            m_AllowInput = true;
            m_OriginalText = m_Text;
            Select();
        }

        public void DeactivateInputField()
        {
            if (!m_AllowInput)
                return;
            m_AllowInput = false;
            EventSystem es = EventSystem.current;
            if (es != null && es.currentSelectedGameObject == gameObject)
                es.SetSelectedGameObject(null);
            m_OnEndEdit.Invoke(m_Text);
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            if (m_Text == null) m_Text = "";
            UpdateLabel();
        }

        protected override void OnDisable()
        {
            DeactivateInputField();
            base.OnDisable();
        }

        protected virtual void LateUpdate()
        {
            if (!m_AllowInput)
                return;
            if (!IsInteractable())
            {
                DeactivateInputField();
                return;
            }
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                text = m_OriginalText;
                DeactivateInputField();
                return;
            }
            bool submit = Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter);
            string typed = Input.inputString;
            string edited = m_Text;
            foreach (char c in typed)
            {
                // With no caret in this stub, Backspace always removes the last character and
                // typed characters are always appended; Unity edits at the caret or replaces the
                // selection.
                if (c == '\b')
                {
                    if (edited.Length > 0) edited = edited.Substring(0, edited.Length - 1);
                }
                else if (c == '\n' || c == '\r')
                {
                    submit = true;
                    break;
                }
                else if (!char.IsControl(c) && (m_CharacterLimit == 0 || edited.Length < m_CharacterLimit))
                    edited += c;
            }
            text = edited;
            if (submit)
                DeactivateInputField();
        }

        private void UpdateLabel()
        {
            if (m_TextComponent != null)
                m_TextComponent.text = m_Text;
            if (m_Placeholder != null)
                m_Placeholder.enabled = string.IsNullOrEmpty(m_Text);
        }
    }
}
