// Stand-in for the Unity engine (headless): the UI components, events and drag interfaces the
// scripts use. Nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        /// <summary>
        /// A copy for an instantiated object: listeners on objects of the copied hierarchy are bound
        /// to their copies, as the editor's persistent listeners are.
        /// </summary>
        internal abstract UnityEventBase Copy(Func<object, object> map);

        internal static List<T> CopyListeners<T>(List<T> listeners, Func<object, object> map) where T : Delegate
        {
            List<T> result = new List<T>();
            foreach (T listener in listeners)
            {
                object target = map(listener.Target);
                result.Add(target == listener.Target ? listener : (T)Delegate.CreateDelegate(typeof(T), target, listener.Method));
            }
            return result;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        List<UnityAction> listeners = new List<UnityAction>();

        internal override UnityEventBase Copy(Func<object, object> map)
        {
            UnityEvent copy = (UnityEvent)Activator.CreateInstance(GetType());
            copy.listeners = CopyListeners(listeners, map);
            return copy;
        }

        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void Invoke() { foreach (UnityAction call in listeners.ToArray()) call(); }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        internal override UnityEventBase Copy(Func<object, object> map)
        {
            UnityEvent<T0> copy = (UnityEvent<T0>)Activator.CreateInstance(GetType());
            copy.listeners = CopyListeners(listeners, map);
            return copy;
        }

        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> call in listeners.ToArray()) call(arg0); }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }

    public class PointerEventData
    {
        public Vector2 position { get; set; }
    }

    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public RectTransform rectTransform { get { return (RectTransform)transform; } }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Outline : Behaviour
    {
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
        public Graphic targetGraphic;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Dropdown : Selectable
    {
        public class OptionData
        {
            public string text;
            public OptionData(string text) { this.text = text; }
        }

        public class DropdownEvent : UnityEvent<int> { }

        public List<OptionData> options = new List<OptionData>();
        public DropdownEvent onValueChanged = new DropdownEvent();
        public Text captionText;
        [SerializeField]
        int value_;

        /// <summary>Setting another value raises onValueChanged and shows the option.</summary>
        public int value
        {
            get { return value_; }
            set
            {
                // Any value is stored and reported here. Unity's Dropdown clamps the value to the
                // option range and ignores the change when there are no options.
                if (value_ == value)
                    return;
                value_ = value;
                RefreshShownValue();
                onValueChanged.Invoke(value);
            }
        }

        public void RefreshShownValue()
        {
            if (captionText != null && value_ >= 0 && value_ < options.Count)
                captionText.text = options[value_].text;
        }
    }

    public class ScrollRect : MonoBehaviour
    {
        public RectTransform content;
        /// <summary>
        /// Plain fields here: setting them moves nothing, while in Unity setting a normalized
        /// position scrolls the content.
        /// </summary>
        public float horizontalNormalizedPosition;
        public float verticalNormalizedPosition;
    }
}
