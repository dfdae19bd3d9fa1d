// Stand-in for the Unity engine's UI, events, event system and video player (not the engine):
// they keep their values and call their listeners; nothing is drawn or decoded.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        protected List<Delegate> calls = new List<Delegate>();

        public void RemoveAllListeners() => calls.Clear();

        /// <summary>A copy with its own listener list, for an instantiated object.</summary>
        internal UnityEventBase Copy()
        {
            var copy = (UnityEventBase)MemberwiseClone();
            copy.calls = new List<Delegate>(calls);
            return copy;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => calls.Add(call);

        public void Invoke()
        {
            foreach (UnityAction call in calls.ToArray()) call();
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => calls.Add(call);

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in calls.ToArray()) call(arg0);
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Text : Behaviour
    {
        public string text { get; set; } = "";
    }

    public class Image : Behaviour
    {
        public Sprite sprite { get; set; }
        public float fillAmount { get; set; } = 1f;
        public Material material { get; set; }
    }

    public class RawImage : Behaviour { }

    public class Button : Behaviour
    {
        public bool interactable { get; set; } = true;

        public UnityEvent onClick { get; } = new UnityEvent();

        /// <summary>The Image on the same object.</summary>
        public Image image => GetComponent<Image>();
    }

    public class InputField : Behaviour
    {
        public string text { get; set; } = "";

        public UnityEvent<string> onEndEdit { get; } = new UnityEvent<string>();
    }

    public class Toggle : Behaviour
    {
        public bool isOn { get; set; }
    }

    public class Slider : Behaviour
    {
        public float value { get; set; }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem
    {
        public static EventSystem current { get; internal set; } = new EventSystem();

        public GameObject currentSelectedGameObject { get; internal set; }
    }

    public class PointerEventData
    {
        public Vector2 position { get; set; }
        public int pointerId { get; set; }
        public Camera pressEventCamera { get; set; }
    }

    public interface IEventSystemHandler { }

    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler : IEventSystemHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public interface IDragHandler : IEventSystemHandler
    {
        void OnDrag(PointerEventData eventData);
    }
}

namespace UnityEngine
{
    public static class RectTransformUtility
    {
        /// <summary>Whether the point lies in a rect of sizeDelta centred on the transform's position.</summary>
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
        {
            Vector3 c = rect.position;
            return Math.Abs(screenPoint.x - c.x) <= rect.sizeDelta.x / 2 && Math.Abs(screenPoint.y - c.y) <= rect.sizeDelta.y / 2;
        }
    }
}

namespace UnityEngine.Video
{
    /// <summary>No decoder: a playing clip's time runs with the frames, and its end is raised.</summary>
    public class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);

        public event EventHandler loopPointReached;

        public string url { get; set; }
        public double time { get; set; }
        public bool isPlaying { get; private set; }

        /// <summary>The clip's length in seconds; the host sets it.</summary>
        public double length { get; set; }

        public void Play() => isPlaying = true;

        public void Pause() => isPlaying = false;

        void Update()
        {
            if (!isPlaying) return;
            time += Time.deltaTime;
            if (time < length) return;
            isPlaying = false;
            loopPointReached?.Invoke(this);
        }
    }
}
