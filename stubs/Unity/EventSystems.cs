// Stand-in for Unity's event system (UnityEngine.EventSystems); the real one is not on these machines. There is no
// mouse here: the console's `pointer` command builds a PointerEventData and calls the handler interfaces below.
using System;

namespace UnityEngine.EventSystems
{
    /// <summary>Base of the UI components, as in Unity.</summary>
    public abstract class UIBehaviour : MonoBehaviour { }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public Vector2 pressPosition { get; set; }
        public int clickCount { get; set; }
        public Camera pressEventCamera { get; set; }
    }

    public interface IEventSystemHandler { }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

    public enum EventTriggerType { PointerEnter = 0, PointerExit = 1, PointerDown = 2, PointerUp = 3, PointerClick = 4 }

    /// <summary>The scene's event triggers: calls set in the Inspector for pointer events on an object.</summary>
    public class EventTrigger : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler
    {
        [Serializable] public class TriggerEvent : Events.UnityEvent<BaseEventData> { }
        [Serializable] public class Entry { public EventTriggerType eventID = EventTriggerType.PointerClick; public TriggerEvent callback = new TriggerEvent(); }
        public System.Collections.Generic.List<Entry> triggers = new System.Collections.Generic.List<Entry>();

        void Execute(EventTriggerType id, BaseEventData data) { foreach (Entry e in triggers.ToArray()) if (e.eventID == id) e.callback.Invoke(data); }
        public void OnPointerEnter(PointerEventData eventData) { Execute(EventTriggerType.PointerEnter, eventData); }
        public void OnPointerExit(PointerEventData eventData) { Execute(EventTriggerType.PointerExit, eventData); }
        public void OnPointerDown(PointerEventData eventData) { Execute(EventTriggerType.PointerDown, eventData); }
        public void OnPointerUp(PointerEventData eventData) { Execute(EventTriggerType.PointerUp, eventData); }
        public void OnPointerClick(PointerEventData eventData) { Execute(EventTriggerType.PointerClick, eventData); }
    }

    /// <summary>Keeps the selected object. `current` is the scene's EventSystem, made on first use if the scene has none.</summary>
    public class EventSystem : UIBehaviour
    {
        static EventSystem active;
        [NonSerialized] internal GameObject selected;

        public static EventSystem current
        {
            get
            {
                if (IsNull(active)) active = FindObjectOfType<EventSystem>();
                if (IsNull(active)) active = new GameObject("EventSystem").AddComponent<EventSystem>();
                return active;
            }
            set { active = value; }
        }
        /// <summary>The selected object, without making an EventSystem.</summary>
        internal static GameObject Selected { get { return IsNull(active) || IsNull(active.selected) ? null : active.selected; } }

        public void SetSelectedGameObject(GameObject selected) { this.selected = selected; }
    }
}
