// Stand-in for the Unity engine: UnityEngine.EventSystems. Pointer events come from the typed commands
// (click, rclick, hover, leave in EngineCommands.cs). EventSystem.current is made on first use if the
// scenes hold none.
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        internal bool Active { get { return Alive && enabled && gameObject.activeInHierarchy; } }
    }

    public interface IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }

    public class BaseEventData
    {
        internal readonly EventSystem eventSystem;
        public BaseEventData(EventSystem eventSystem) { this.eventSystem = eventSystem; }
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton { Left = 0, Right = 1, Middle = 2 }

        public InputButton button { get; set; }

        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }

    public class EventSystem : UIBehaviour
    {
        static EventSystem m_Current;
        GameObject m_Selected;

        public static EventSystem current
        {
            get
            {
                if (m_Current == null)
                {
                    var go = new GameObject("EventSystem");
                    DontDestroyOnLoad(go);
                    m_Current = go.AddComponent<EventSystem>();
                }
                return m_Current;
            }
        }

        void OnEnable() { if (m_Current == null) m_Current = this; }

        internal static void Clear() { m_Current = null; }

        public GameObject currentSelectedGameObject { get { return m_Selected; } }

        /// <summary>
        /// The pointer argument is ignored and no deselect or select events are sent, unlike Unity,
        /// which passes them to the handlers; here the only side effect is that an InputField
        /// losing the selection ends its edit.
        /// </summary>
        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer) { Select(selected); }

        /// Selecting another object ends the editing of a selected input field.
        internal void Select(GameObject selected)
        {
            if (selected == m_Selected) return;
            GameObject old = m_Selected;
            m_Selected = selected;
            InputField field = old != null ? old.GetComponent<InputField>() : null;
            if (field != null) field.EndEdit();
        }
    }
}
