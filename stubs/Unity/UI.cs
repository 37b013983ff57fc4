// Stand-in for Unity's UI package (UnityEngine.UI, UnityEngine.Events, UnityEngine.EventSystems): the widgets
// with the members the scripts use; layout types are plain holders.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        private readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => calls.Add(call);
        public void RemoveListener(UnityAction call) => calls.Remove(call);
        public void RemoveAllListeners() => calls.Clear();

        public void Invoke()
        {
            foreach (UnityAction call in calls.ToList())
            {
                call();
            }
        }
    }

    public class UnityEvent<T0>
    {
        private readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => calls.Add(call);
        public void RemoveListener(UnityAction<T0> call) => calls.Remove(call);
        public void RemoveAllListeners() => calls.Clear();

        public void Invoke(T0 arg)
        {
            foreach (UnityAction<T0> call in calls.ToList())
            {
                call(arg);
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface ISubmitHandler : IEventSystemHandler { void OnSubmit(BaseEventData eventData); }

    public class BaseEventData { }

    public class PointerEventData : BaseEventData
    {
        public Vector2 position;
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }

    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; set; }

        /// <summary>Every active UI object whose rectangle holds the pointer, top-most first.</summary>
        public void RaycastAll(PointerEventData data, List<RaycastResult> results)
        {
            // Any listed object whose RectTransform holds the point counts here, graphic or not;
            // Unity's raycasters hit only graphics that are raycast targets and sort them by
            // depth.
            foreach (GameObject go in Player.AllObjects(true).Reverse())
            {
                if (go.transform is RectTransform rt && UI.Hit.Contains(rt, data.position))
                {
                    results.Add(new RaycastResult { gameObject = go });
                }
            }
        }
    }

    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

        public static EventFunction<IPointerDownHandler> pointerDownHandler = (h, d) => h.OnPointerDown((PointerEventData)d);
        public static EventFunction<IPointerUpHandler> pointerUpHandler = (h, d) => h.OnPointerUp((PointerEventData)d);
        public static EventFunction<IPointerClickHandler> pointerClickHandler = (h, d) => h.OnPointerClick((PointerEventData)d);
        public static EventFunction<ISubmitHandler> submitHandler = (h, d) => h.OnSubmit(d);

        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            List<T> handlers = target.components.OfType<T>().ToList();
            // A handler that throws stops the loop and escapes to the caller here; Unity catches
            // each handler's exception, logs it and goes on to the next.
            foreach (T h in handlers)
            {
                functor(h, eventData);
            }
            return handlers.Count > 0;
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    /// <summary>Host hook: hit-tests UI rectangles on the main camera.</summary>
    public static class Hit
    {
        /// <summary>Whether a screen point lies inside a RectTransform's rectangle on the main camera.</summary>
        public static bool Contains(RectTransform rt, Vector2 screen)
        {
            Camera cam = Camera.main;
            if (cam == null)
            {
                return false;
            }
            Vector3 local = rt.InverseTransformPoint(cam.ScreenToWorldPoint(new Vector3(screen.x, screen.y, 0)));
            Rect r = rt.rect;
            return local.x >= r.x && local.x <= r.x + r.width && local.y >= r.y && local.y <= r.y + r.height;
        }
    }

    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public RectTransform rectTransform => transform as RectTransform;
    }

    public class Image : Graphic
    {
        public enum Type
        {
            Simple,
            Sliced,
            Tiled,
            Filled
        }

        public Sprite sprite;
        public Type type;
        public float fillAmount = 1;

        public void SetNativeSize()
        {
            if (sprite != null && rectTransform != null)
            {
                rectTransform.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
            }
        }
    }

    public class Text : Graphic
    {
        public string text = "";
        public int fontSize = 30;

        /// <summary>One line of fontSize per line of text, as the text would lay out.</summary>
        public float preferredHeight => (text.Split('\n').Length) * fontSize * 1.2f;
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }

        public ToggleEvent onValueChanged = new ToggleEvent();

        [SerializeField]
        private bool m_IsOn;

        public bool isOn
        {
            get => m_IsOn;
            set
            {
                if (m_IsOn != value)
                {
                    m_IsOn = value;
                    onValueChanged.Invoke(value);
                }
            }
        }
    }

    public class InputField : Selectable
    {
        public class SubmitEvent : UnityEvent<string> { }

        public SubmitEvent onEndEdit = new SubmitEvent();
        public string text = "";
    }

    public class Slider : Selectable
    {
        /// <summary>
        /// A plain field here: setting it neither clamps to a range nor raises an event, unlike
        /// Unity's Slider.value.
        /// </summary>
        public float value;
    }

    public class ScrollRect : MonoBehaviour
    {
        public class ScrollRectEvent : UnityEvent<Vector2> { }

        public ScrollRectEvent onValueChanged = new ScrollRectEvent();
        public RectTransform content;
        public Vector2 normalizedPosition = new Vector2(0, 1);

        /// <summary>A drag moves the view by its height per viewport height; y 0 is the bottom.</summary>
        public void Scroll(float dragUpPixels)
        {
            float viewport = ((RectTransform)transform).sizeDelta.y;
            normalizedPosition = new Vector2(normalizedPosition.x, Mathf.Clamp01(normalizedPosition.y - dragUpPixels / Math.Max(1, viewport)));
            onValueChanged.Invoke(normalizedPosition);
        }
    }

    public class ContentSizeFitter : MonoBehaviour
    {
        /// <summary>
        /// Both do nothing here; Unity's fitter resizes the RectTransform to its content's
        /// preferred size.
        /// </summary>
        public void SetLayoutHorizontal() { }
        public void SetLayoutVertical() { }
    }

    public class VerticalLayoutGroup : MonoBehaviour { }

    public static class LayoutRebuilder
    {
        /// <summary>
        /// Does nothing here; Unity recomputes the layout under the root at once, so sizes read
        /// after this call are not updated in this stub.
        /// </summary>
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot) { }
    }
}
