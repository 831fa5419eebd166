// Stand-in for Unity's UI (UnityEngine.UI), EventSystems and Events. Not the real engine: nothing is
// drawn; the components keep their state and EngineHost sends the pointer events.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public class UnityEvent
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction a) => listeners.Add(a);
        public void Invoke() { foreach (UnityAction a in listeners.ToArray()) a(); }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }

    public class BaseEventData { }
    public enum EventTriggerType { PointerEnter, PointerExit, PointerDown, PointerUp, PointerClick }
    /// <summary>Calls the callbacks of its entries (wired as the inspector would) for the pointer events it gets.</summary>
    public class EventTrigger : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler
    {
        public class TriggerEvent : UnityEngine.Events.UnityEvent { }
        public class Entry { public EventTriggerType eventID; public TriggerEvent callback = new TriggerEvent(); }
        public List<Entry> triggers = new List<Entry>();
        private void Execute(EventTriggerType id) { foreach (Entry e in triggers.ToArray()) if (e.eventID == id) e.callback.Invoke(); }
        public virtual void OnPointerDown(PointerEventData eventData) => Execute(EventTriggerType.PointerDown);
        public virtual void OnPointerUp(PointerEventData eventData) => Execute(EventTriggerType.PointerUp);
        public virtual void OnPointerClick(PointerEventData eventData) => Execute(EventTriggerType.PointerClick);
    }
    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) { }
    }

    /// <summary>Always there; whether the pointer is over UI is what EngineHost says for the frame.</summary>
    public class EventSystem
    {
        public static EventSystem current { get; } = new EventSystem();
        internal static bool pointerOverUI;
        public bool IsPointerOverGameObject() => pointerOverUI;
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;
    using UnityEngine.EventSystems;

    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public bool preserveAspect;
    }

    public class Text : Graphic
    {
        public string text = string.Empty;
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        public void OnPointerClick(PointerEventData eventData) { if (interactable) onClick.Invoke(); }
    }

    /// <summary>Typing is setting text (EngineHost.Type does it as a player would).</summary>
    public class InputField : Selectable
    {
        public string text = string.Empty;
        public bool isFocused { get; private set; }
        public void ActivateInputField() => isFocused = true;
    }
}
