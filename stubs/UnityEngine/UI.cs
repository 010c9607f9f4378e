// Stand-in for the Unity engine: UnityEngine.UI. Components hold their state and fire their events as
// Unity does; nothing is drawn.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] Color m_Color = Color.white;

        public virtual Color color { get { return m_Color; } set { m_Color = value; } }
        public RectTransform rectTransform { get { return (RectTransform)transform; } }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        [SerializeField] string m_Text = "";
        [SerializeField] int m_FontSize = 14;
        [SerializeField] TextAnchor m_Alignment = TextAnchor.UpperLeft;

        public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }
        public int fontSize { get { return m_FontSize; } set { m_FontSize = value; } }
        public TextAnchor alignment { get { return m_Alignment; } set { m_Alignment = value; } }
    }

    public class Image : MaskableGraphic
    {
        [SerializeField] Sprite m_Sprite;
        [SerializeField] float m_FillAmount = 1f;

        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
    }

    public struct SpriteState
    {
        public Sprite highlightedSprite { get; set; }
        public Sprite pressedSprite { get; set; }
    }

    public class Selectable : UIBehaviour
    {
        [SerializeField] bool m_Interactable = true;
        [SerializeField] SpriteState m_SpriteState;

        /// <summary>
        /// Clearing interactable only stores the flag in this stub; Unity also deselects the object
        /// when it is the EventSystem's current selection.
        /// </summary>
        public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
        public SpriteState spriteState { get { return m_SpriteState; } set { m_SpriteState = value; } }

        /// The Image a scene's selectable draws with (added if the object has none).
        public Image image
        {
            // Unity's image returns the targetGraphic as an Image and adds nothing, so it can be
            // null there; this stub adds an Image instead.
            get { return GetComponent<Image>() ?? gameObject.AddComponent<Image>(); }
        }

        internal bool Interactable { get { return m_Interactable && Active; } }

        /// <summary>
        /// There is no check for a missing or busy EventSystem in this stub; Unity's Select returns
        /// without selecting when EventSystem.current is null or already selecting.
        /// </summary>
        public virtual void Select() { EventSystem.current.Select(gameObject); }

        /// A left press selects an interactable selectable.
        internal virtual void PointerDown(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left && Interactable) Select();
        }

        public Selectable FindSelectableOnLeft() { return FindSelectable(-1, 0); }
        public Selectable FindSelectableOnRight() { return FindSelectable(1, 0); }
        public Selectable FindSelectableOnUp() { return FindSelectable(0, 1); }
        public Selectable FindSelectableOnDown() { return FindSelectable(0, -1); }

        /// The nearest active, interactable selectable in that direction by position; when the selectables
        /// all share one position (no layout held), the next one (right, down) or the previous one (left, up)
        /// in hierarchy order.
        Selectable FindSelectable(float dx, float dy)
        {
            var all = new List<Selectable>();
            foreach (GameObject go in Engine.AllInHierarchy())
                foreach (Selectable s in go.components.FindAll(c => c is Selectable))
                    if (s == this || s.Interactable) all.Add(s);
            Vector3 p = transform.position;
            Selectable best = null;
            float bestScore = float.NegativeInfinity;
            bool spread = false;
            foreach (Selectable s in all)
            {
                if (s == this) continue;
                Vector3 d = Vector3.Sub(s.transform.position, p);
                float sq = d.x * d.x + d.y * d.y;
                if (sq == 0) continue;
                spread = true;
                float dot = dx * d.x + dy * d.y;
                if (dot <= 0) continue;
                float score = dot / sq;
                if (score > bestScore) { bestScore = score; best = s; }
            }
            if (spread) return best;
            int i = all.IndexOf(this) + (dx < 0 || dy > 0 ? -1 : 1);
            return i >= 0 && i < all.Count ? all[i] : null;
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }

        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick { get { return m_OnClick; } }

        /// Left clicks on an active, interactable button invoke onClick.
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left || !Interactable) return;
            m_OnClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        public class ToggleEvent : UnityEvent<bool> { }

        [SerializeField] bool m_IsOn;
        public ToggleEvent onValueChanged = new ToggleEvent();

        /// Setting a different value fires onValueChanged.
        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn == value) return;
                m_IsOn = value;
                onValueChanged.Invoke(value);
            }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left || !Interactable) return;
            isOn = !isOn;
        }
    }

    public class InputField : Selectable, IPointerClickHandler
    {
        public class OnChangeEvent : UnityEvent<string> { }
        public class SubmitEvent : UnityEvent<string> { }

        [SerializeField] string m_Text = "";
        [SerializeField] OnChangeEvent m_OnValueChanged = new OnChangeEvent();
        [SerializeField] SubmitEvent m_OnEndEdit = new SubmitEvent();
        bool focused;

        /// Setting a different text fires onValueChanged.
        public string text
        {
            get { return m_Text; }
            set
            {
                value = value ?? "";
                if (m_Text == value) return;
                m_Text = value;
                m_OnValueChanged.Invoke(value);
            }
        }

        public OnChangeEvent onValueChanged { get { return m_OnValueChanged; } }
        public SubmitEvent onEndEdit { get { return m_OnEndEdit; } }

        /// Starts editing (the caret goes into the field).
        public void ActivateInputField()
        {
            if (Interactable) focused = true;
        }

        /// Editing ends (onEndEdit) when another object is selected or the typed text is entered.
        internal void EndEdit()
        {
            if (!focused) return;
            focused = false;
            m_OnEndEdit.Invoke(m_Text);
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left) return;
            ActivateInputField();
        }
    }

    public class Slider : Selectable
    {
        [SerializeField] float m_MinValue = 0f, m_MaxValue = 1f, m_Value;

        public float minValue { get { return m_MinValue; } set { m_MinValue = value; this.value = m_Value; } }
        public float maxValue { get { return m_MaxValue; } set { m_MaxValue = value; this.value = m_Value; } }
        public float value
        {
            get { return m_Value; }
            // Clamps into the range, so 1.5 gives 1 with the default 0 to 1. This stub has no
            // onValueChanged, whereas Unity's Slider fires it when the value changes, including
            // changes made through minValue and maxValue.
            set { m_Value = value < m_MinValue ? m_MinValue : value > m_MaxValue ? m_MaxValue : value; }
        }
    }

    public class Shadow : UIBehaviour
    {
        [SerializeField] Color m_EffectColor = new Color(0f, 0f, 0f, 0.5f);
        public Color effectColor { get { return m_EffectColor; } set { m_EffectColor = value; } }
    }

    public class Outline : Shadow { }
}
