// Stand-in for the Unity engine (UnityEngine.EventSystems): pointer events and EventTrigger.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }

    /// <summary>
    /// Only PointerUp is defined in this stub, while Unity's EventTriggerType also lists the
    /// pointer, drag, drop, scroll, select, move, submit and cancel kinds.
    /// </summary>
    public enum EventTriggerType { PointerUp = 3 }

    public class BaseEventData { }

    public class PointerEventData : BaseEventData
    {
        public Vector2 position { get; set; }
    }

    public abstract class UIBehaviour : MonoBehaviour
    {
        internal bool IsActive() => enabled && gameObject.activeInHierarchy;
    }

    public class EventTrigger : MonoBehaviour, IPointerUpHandler
    {
        [Serializable] public class TriggerEvent : UnityEvent<BaseEventData> { }

        [Serializable]
        public class Entry
        {
            public EventTriggerType eventID;
            public TriggerEvent callback = new TriggerEvent();
        }

        public List<Entry> triggers { get; set; } = new List<Entry>();

        public virtual void OnPointerUp(PointerEventData eventData)
        {
            foreach (var e in triggers.Where(e => e.eventID == EventTriggerType.PointerUp).ToList()) e.callback.Invoke(eventData);
        }
    }
}
