// Stand-in for UnityEngine.UI (uGUI): the components hold their state and raise their events (Button.onClick
// on a click, Toggle and Slider onValueChanged when their value changes); graphics keep their values and draw
// nothing. On a placeholder (a lenient object, DESIGN.md) the parts a scene's control carries (a button's
// Image, a dropdown's caption, a scroll view's content) are made blank when first asked for.
// Also TextAnchor and FontStyle of namespace UnityEngine.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] Color m_Color = Color.white;
        [SerializeField] bool m_RaycastTarget = true;
        [SerializeField] Material m_Material;

        public virtual Color color { get => m_Color; set => m_Color = value; }
        /// <summary>Whether EventSystem.RaycastAll finds this graphic.</summary>
        public virtual bool raycastTarget { get => m_RaycastTarget; set => m_RaycastTarget = value; }
        /// <summary>A graphic without its own material draws with a default one (a blank placeholder made on first use).</summary>
        public virtual Material material
        {
            get => m_Material ??= new Material(Shader.Find("UI/Default"));
            set => m_Material = value;
        }
        public RectTransform rectTransform => transform as RectTransform;
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        [SerializeField] string m_Text = "";
        [SerializeField] int m_FontSize = 14;
        [SerializeField] FontStyle m_FontStyle;
        [SerializeField] TextAnchor m_Alignment;
        [SerializeField] float m_LineSpacing = 1f;

        public virtual string text { get => m_Text; set => m_Text = value ?? ""; }
        public int fontSize { get => m_FontSize; set => m_FontSize = value; }
        public FontStyle fontStyle { get => m_FontStyle; set => m_FontStyle = value; }
        public TextAnchor alignment { get => m_Alignment; set => m_Alignment = value; }
        public float lineSpacing { get => m_LineSpacing; set => m_LineSpacing = value; }
    }

    public class Image : MaskableGraphic
    {
        [SerializeField] Sprite m_Sprite;

        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }

        /// <summary>Sizes the rect to the sprite's pixel size.</summary>
        public void SetNativeSize()
        {
            var rt = rectTransform;
            if (m_Sprite == null || rt == null) return;
            rt.anchorMax = rt.anchorMin;
            rt.sizeDelta = new Vector2(m_Sprite.rect.width, m_Sprite.rect.height);
        }
    }

    public class RawImage : MaskableGraphic { }

    public class Selectable : UIBehaviour
    {
        [SerializeField] bool m_Interactable = true;
        [SerializeField] Graphic m_TargetGraphic;

        public bool interactable { get => m_Interactable; set => m_Interactable = value; }
        public Image image
        {
            get
            {
                if (m_TargetGraphic == null && gameObject.lenient) m_TargetGraphic = GetComponent<Image>();
                return m_TargetGraphic as Image;
            }
            set => m_TargetGraphic = value;
        }

        /// <summary>Without a target graphic the selectable takes the graphic on its object.</summary>
        protected virtual void Awake()
        {
            if (m_TargetGraphic == null) m_TargetGraphic = GetComponent<Graphic>();
        }

        /// <summary>Interactable, and no enabled CanvasGroup above forbids it (up to one that ignores its parents).</summary>
        public virtual bool IsInteractable()
        {
            if (!m_Interactable) return false;
            for (var t = transform; t != null; t = t.parent)
                foreach (var group in t.GetComponents<CanvasGroup>())
                {
                    if (!group.enabled) continue;
                    if (!group.interactable) return false;
                    if (group.ignoreParentGroups) return true;
                }
            return true;
        }

        /// <summary>Makes this the selected object of the current event system.</summary>
        public virtual void Select()
        {
            var es = EventSystem.current;
            if (es != null) es.selected = gameObject;
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick { get => m_OnClick; set => m_OnClick = value; }

        /// <summary>A left click raises onClick while the button is active and interactable.</summary>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left) return;
            if (!IsActive() || !IsInteractable()) return;
            m_OnClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool> { }

        [SerializeField] bool m_IsOn;
        public ToggleEvent onValueChanged = new ToggleEvent();

        /// <summary>Setting a new value raises onValueChanged.</summary>
        public bool isOn
        {
            get => m_IsOn;
            set
            {
                if (m_IsOn == value) return;
                m_IsOn = value;
                onValueChanged.Invoke(m_IsOn);
            }
        }

        /// <summary>A left click flips isOn while the toggle is active and interactable.</summary>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left) return;
            if (!IsActive() || !IsInteractable()) return;
            isOn = !isOn;
        }
    }

    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float> { }

        [SerializeField] float m_MinValue;
        [SerializeField] float m_MaxValue = 1f;
        [SerializeField] float m_Value;
        [SerializeField] SliderEvent m_OnValueChanged = new SliderEvent();

        public SliderEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }
        public float minValue { get => m_MinValue; set { m_MinValue = value; Set(m_Value); } }
        public float maxValue { get => m_MaxValue; set { m_MaxValue = value; Set(m_Value); } }
        /// <summary>Clamped to [minValue, maxValue]; a change raises onValueChanged.</summary>
        public float value { get => m_Value; set => Set(value); }

        void Set(float input)
        {
            var v = Mathf.Clamp(input, m_MinValue, m_MaxValue);
            if (m_Value == v) return;
            m_Value = v;
            m_OnValueChanged.Invoke(v);
        }
    }

    public class ScrollRect : UIBehaviour
    {
        [SerializeField] RectTransform m_Content;
        [SerializeField] bool m_Horizontal = true;
        [SerializeField] bool m_Vertical = true;

        /// <summary>The scrolled content (on a placeholder, a blank "Viewport/Content" as in Unity's scroll view).</summary>
        public RectTransform content
        {
            get
            {
                if (m_Content == null && gameObject.lenient) m_Content = transform.Find("Viewport/Content") as RectTransform;
                return m_Content;
            }
            set => m_Content = value;
        }
        public bool horizontal { get => m_Horizontal; set => m_Horizontal = value; }
        public bool vertical { get => m_Vertical; set => m_Vertical = value; }
    }

    public class InputField : Selectable
    {
        public enum ContentType { Standard, Autocorrected, IntegerNumber, DecimalNumber, Alphanumeric, Name, EmailAddress, Password, Pin, Custom }
        public enum InputType { Standard, AutoCorrect, Password }

        [SerializeField] string m_Text = "";
        [SerializeField] ContentType m_ContentType;
        [SerializeField] InputType m_InputType;
        [NonSerialized] internal bool focused;

        public string text { get => m_Text; set => m_Text = value ?? ""; }

        /// <summary>Password and Pin hide the input; the other content types show it.</summary>
        public ContentType contentType
        {
            get => m_ContentType;
            set
            {
                m_ContentType = value;
                if (value == ContentType.Password || value == ContentType.Pin) m_InputType = InputType.Password;
                else if (value == ContentType.Autocorrected) m_InputType = InputType.AutoCorrect;
                else if (value != ContentType.Custom) m_InputType = InputType.Standard;
            }
        }
        public InputType inputType { get => m_InputType; set { m_InputType = value; m_ContentType = ContentType.Custom; } }

        /// <summary>Focuses the field for typing; selecting it does the same.</summary>
        public void ActivateInputField() { if (IsActive() && IsInteractable()) focused = true; }
        public override void Select() { base.Select(); ActivateInputField(); }
    }

    public class Dropdown : Selectable
    {
        [Serializable]
        public class OptionData
        {
            [SerializeField] string m_Text;
            public string text { get => m_Text; set => m_Text = value; }
        }

        [SerializeField] Text m_CaptionText;
        [SerializeField] List<OptionData> m_Options = new List<OptionData>();
        [SerializeField] int m_Value;

        /// <summary>The text that shows the selected option (on a placeholder, a blank "Label" child as in Unity's dropdown).</summary>
        public Text captionText
        {
            get
            {
                if (m_CaptionText == null && gameObject.lenient) m_CaptionText = transform.Find("Label").GetComponent<Text>();
                return m_CaptionText;
            }
        }
        public List<OptionData> options { get => m_Options; set { m_Options = value; RefreshShownValue(); } }

        /// <summary>Clamped to the options; the caption shows the selected option.</summary>
        public int value
        {
            get => m_Value;
            set
            {
                if (value == m_Value || m_Options.Count == 0) return;
                m_Value = Mathf.Clamp(value, 0, m_Options.Count - 1);
                RefreshShownValue();
            }
        }

        void RefreshShownValue()
        {
            var caption = captionText;
            if (caption == null) return;
            caption.text = m_Value >= 0 && m_Value < m_Options.Count ? m_Options[m_Value].text ?? "" : "";
        }

        public void ClearOptions() { m_Options.Clear(); m_Value = 0; RefreshShownValue(); }
    }

    /// <summary>Scales its canvas with the screen size, matching width or height as matchWidthOrHeight says.</summary>
    [RequireComponent(typeof(Canvas))]
    public class CanvasScaler : UIBehaviour
    {
        [SerializeField] Vector2 m_ReferenceResolution = new Vector2(800, 600);
        [SerializeField] float m_MatchWidthOrHeight;

        public Vector2 referenceResolution { get => m_ReferenceResolution; set => m_ReferenceResolution = value; }
        public float matchWidthOrHeight { get => m_MatchWidthOrHeight; set => m_MatchWidthOrHeight = value; }

        /// <summary>The canvas scale for the current screen: 2 to the power of log2(width ratio) and log2(height ratio), lerped by the match.</summary>
        internal float ScaleFactor()
        {
            float w = Screen.width / Math.Max(1f, m_ReferenceResolution.x), h = Screen.height / Math.Max(1f, m_ReferenceResolution.y);
            return (float)Math.Pow(2, Mathf.Lerp((float)Math.Log(w, 2), (float)Math.Log(h, 2), m_MatchWidthOrHeight));
        }

        void OnEnable() => Handle();
        void Update() => Handle();
        void Handle()
        {
            var canvas = GetComponent<Canvas>();
            if (canvas != null && canvas.isRootCanvas) canvas.scaleFactor = ScaleFactor();
        }
    }
}
