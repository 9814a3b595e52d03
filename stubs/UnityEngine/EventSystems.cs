// Stand-in for Unity's EventSystems: the pointer event data and handler interfaces that UI
// components and scripts implement; the host's clicks arrive through them.
using UnityEngine;

namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public Vector2 position { get; set; }
    }

    public class EventSystem : Behaviour
    {
        public static EventSystem current { get { return Object.FindObjectOfType<EventSystem>(); } }
    }

    public interface IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
}
