// Stand-in for the Unity engine's UI (UnityEngine.UI, UnityEngine.Events, UnityEngine.EventSystems):
// images, texts, buttons and toggles, and the pointer events that the host's clicks and drags send.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase { }
    public class UnityEvent : UnityEventBase
    {
        List<UnityAction> mListeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => mListeners.Add(call);
        public void RemoveListener(UnityAction call) => mListeners.Remove(call);
        public void RemoveAllListeners() => mListeners.Clear();
        public void Invoke()
        {
            foreach (UnityAction a in mListeners.ToArray()) World.Call(a.Target as Component ?? World.Current, () => { a(); return null; });
        }
        /// <summary>
        /// The copy keeps every listener added at run time, unlike Unity, where Instantiate carries
        /// over only listeners set up in the Inspector.
        /// </summary>
        internal UnityEvent Copy() { var e = (UnityEvent)MemberwiseClone(); e.mListeners = new List<UnityAction>(mListeners); return e; }
    }
    public class UnityEvent<T0> : UnityEventBase
    {
        List<UnityAction<T0>> mListeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => mListeners.Add(call);
        public void RemoveListener(UnityAction<T0> call) => mListeners.Remove(call);
        public void RemoveAllListeners() => mListeners.Clear();
        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> a in mListeners.ToArray()) World.Call(a.Target as Component ?? World.Current, () => { a(arg0); return null; });
        }
        internal UnityEvent<T0> Copy() { var e = (UnityEvent<T0>)MemberwiseClone(); e.mListeners = new List<UnityAction<T0>>(mListeners); return e; }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
        public RectTransform rectTransform => (RectTransform)transform;
    }
    public class Image : Graphic
    {
        public Sprite sprite;
    }
    // What a text shows is logged, as the screen would show it.
    public class Text : Graphic
    {
        string mText = "";
        public string text
        {
            get { return mText; }
            set { if (mText != value) { mText = value; Debug.Log("Text " + name + ": " + value); } }
        }
    }
    public class Selectable : Behaviour
    {
        public bool interactable = true;
    }
    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        internal override void OnCloned() => onClick = (ButtonClickedEvent)onClick.Copy();
    }
    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        bool mIsOn;
        public bool isOn
        {
            get { return mIsOn; }
            set { if (mIsOn != value) { mIsOn = value; onValueChanged.Invoke(value); } }
        }
        internal override void OnCloned() => onValueChanged = (ToggleEvent)onValueChanged.Copy();
    }
    public class Canvas : Behaviour
    {
        public Camera worldCamera;
    }
}

namespace UnityEngine.EventSystems
{
    using UnityEngine.Events;

    public enum EventTriggerType { PointerEnter, PointerExit, PointerDown, PointerUp, PointerClick, Drag, Drop, Scroll, UpdateSelected, Select, Deselect, Move, InitializePotentialDrag, BeginDrag, EndDrag, Submit, Cancel }

    public class BaseEventData { }
    public class PointerEventData : BaseEventData
    {
        public GameObject pointerPress, pointerDrag, pointerEnter, rawPointerPress;
        public Vector2 position, pressPosition, delta;
        public Camera pressEventCamera, enterEventCamera;
        public bool dragging;
    }

    public class EventTrigger : MonoBehaviour
    {
        public class TriggerEvent : UnityEvent<BaseEventData> { }
        public class Entry
        {
            public EventTriggerType eventID = EventTriggerType.PointerClick;
            public TriggerEvent callback = new TriggerEvent();
        }
        public List<Entry> triggers = new List<Entry>();
        /// <summary>
        /// Copies only the list, so original and clone share each Entry and its callback, unlike
        /// Unity, where a clone gets its own entries.
        /// </summary>
        internal override void OnCloned() => triggers = new List<Entry>(triggers);

        internal bool Handle(EventTriggerType type, BaseEventData data)
        {
            bool any = false;
            foreach (Entry e in triggers.ToArray())
                if (e.eventID == type) { e.callback.Invoke(data); any = true; }
            return any;
        }
    }
}
