// Stand-in for the Unity engine: the UI (rect transforms in screen pixels, Text, Image, Button,
// Slider), UnityEvent, and the pointer events.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>A UI transform; its position is in screen pixels, its pivot at its centre.</summary>
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        public Vector2 anchoredPosition { get => localPosition; set => localPosition = new Vector3(value.x, value.y, localPosition.z); }
        public Rect rect => new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y);
    }

    public static class RectTransformUtility
    {
        /// <summary>
        /// Always true, with cam ignored: this stub maps the point through InverseTransformPoint
        /// alone, unlike Unity, which projects it through the camera and gives false when it cannot
        /// reach the rectangle's plane.
        /// </summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = rect.InverseTransformPoint(screenPoint);
            return true;
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        internal List<Delegate> listeners = new List<Delegate>();

        // A copied event calls the copies of the objects the original called.
        internal UnityEventBase CopyFor(Func<object, object> map)
        {
            var copy = (UnityEventBase)MemberwiseClone();
            copy.listeners = listeners.Select(d => map(d.Target) == d.Target ? d : Delegate.CreateDelegate(d.GetType(), map(d.Target), d.Method)).ToList();
            return copy;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void Invoke() => listeners.ForEach(l => ((UnityAction)l)());
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => listeners.Add(call);
        public void Invoke(T0 arg0) => listeners.ForEach(l => ((UnityAction<T0>)l)(arg0));
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public RectTransform rectTransform => transform as RectTransform;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Button : Behaviour
    {
        public class ButtonClickedEvent : Events.UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Slider : Behaviour
    {
        public float value;
    }
}

namespace UnityEngine.EventSystems
{
    public class BaseEventData { }

    public class PointerEventData : BaseEventData
    {
        public Vector2 position;
    }

    /// <summary>Calls its listeners when the object is clicked.</summary>
    public class EventTrigger : MonoBehaviour
    {
        public Events.UnityEvent<BaseEventData> pointerClick = new Events.UnityEvent<BaseEventData>();
    }

    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
}
