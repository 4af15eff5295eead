// Stand-in for UnityEngine.EventSystems: the event system (a plain rect test of the active raycast
// targets under a screen point), pointer event data, ExecuteEvents, the pointer handler interfaces,
// EventTrigger and the input modules (StandaloneInputModule turns the mouse state that the host sets
// into pointer enter/exit/down/up/click events). The host may also call the handlers directly.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() => isActiveAndEnabled;
    }

    public interface IEventSystemHandler { }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }

    public class BaseEventData
    {
        /// <summary>
        /// In this stub the event system argument is dropped, unlike Unity, where the event data
        /// keeps it.
        /// </summary>
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton { Left = 0, Right = 1, Middle = 2 }

        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public Vector2 position { get; set; }
        public InputButton button { get; set; }
        public bool eligibleForClick { get; set; }
    }

    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
    }

    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

        static T ValidateEventData<T>(BaseEventData data) where T : class =>
            data as T ?? throw new ArgumentException("Invalid type: " + data?.GetType() + " passed to event expecting " + typeof(T).FullName);

        public static EventFunction<IPointerEnterHandler> pointerEnterHandler { get; } = (h, d) => h.OnPointerEnter(ValidateEventData<PointerEventData>(d));
        public static EventFunction<IPointerExitHandler> pointerExitHandler { get; } = (h, d) => h.OnPointerExit(ValidateEventData<PointerEventData>(d));
        public static EventFunction<IPointerDownHandler> pointerDownHandler { get; } = (h, d) => h.OnPointerDown(ValidateEventData<PointerEventData>(d));
        public static EventFunction<IPointerUpHandler> pointerUpHandler { get; } = (h, d) => h.OnPointerUp(ValidateEventData<PointerEventData>(d));
        public static EventFunction<IPointerClickHandler> pointerClickHandler { get; } = (h, d) => h.OnPointerClick(ValidateEventData<PointerEventData>(d));

        /// <summary>The components of target that handle T and are active and enabled (plain components always are).</summary>
        static List<T> Handlers<T>(GameObject target) where T : IEventSystemHandler =>
            target == null || !target.activeInHierarchy ? new List<T>()
                : target.GetComponents<T>().Where(h => !(h is Behaviour b) || b.isActiveAndEnabled).ToList();

        /// <summary>Calls the function on each handler of target; an exception in one is logged, as Unity does.</summary>
        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            var handlers = Handlers<T>(target);
            foreach (var h in handlers)
            {
                try { functor(h, eventData); }
                catch (Exception e) { Debug.LogException(e); }
            }
            return handlers.Count > 0;
        }

        /// <summary>Executes on root or the nearest parent that handles T; returns the object that handled it.</summary>
        public static GameObject ExecuteHierarchy<T>(GameObject root, BaseEventData eventData, EventFunction<T> callbackFunction) where T : IEventSystemHandler
        {
            for (var t = root == null ? null : root.transform; t != null; t = t.parent)
                if (Execute(t.gameObject, eventData, callbackFunction)) return t.gameObject;
            return null;
        }

        internal static GameObject GetEventHandler<T>(GameObject root) where T : IEventSystemHandler
        {
            for (var t = root == null ? null : root.transform; t != null; t = t.parent)
                if (Handlers<T>(t.gameObject).Count > 0) return t.gameObject;
            return null;
        }
    }

    public class EventSystem : UIBehaviour
    {
        static readonly List<EventSystem> systems = new List<EventSystem>();
        /// <summary>The object selected by Selectable.Select.</summary>
        internal GameObject selected;

        public static EventSystem current => systems.Count > 0 ? systems[0] : null;

        void OnEnable() { if (!systems.Contains(this)) systems.Add(this); }
        void OnDisable() => systems.Remove(this);

        /// <summary>Each frame the first active input module on this object processes its input.</summary>
        void Update()
        {
            if (current != this) return;
            GetComponents<BaseInputModule>().FirstOrDefault(m => m.isActiveAndEnabled)?.Process();
        }

        /// <summary>Whether the mouse is over a raycast target.</summary>
        public bool IsPointerOverGameObject()
        {
            var hits = new List<RaycastResult>();
            RaycastAll(new PointerEventData(this) { position = Input.mousePosition }, hits);
            return hits.Count > 0;
        }

        /// <summary>The active graphics with raycastTarget whose screen rect holds the pointer, topmost first.</summary>
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            // In this stub every graphic with raycastTarget can be hit. Unity hits only graphics
            // on canvases that have a GraphicRaycaster, and it reaches physics objects through
            // physics raycasters.
            raycastResults.Clear();
            var hits = new List<(Graphic g, int sorting, int order)>();
            int order = 0;
            foreach (var root in PlayerLoop.Roots.ToArray())
                foreach (var t in root.transform.SelfAndDescendants())
                {
                    order++;
                    var go = t.gameObject;
                    if (!go.activeInHierarchy) continue;
                    foreach (var g in go.GetComponents<Graphic>())
                        if (g.isActiveAndEnabled && g.raycastTarget && BlocksRaycasts(t) && ScreenRect.Contains(g.rectTransform, eventData.position))
                        {
                            var canvas = g.GetComponentInParent<Canvas>();
                            hits.Add((g, canvas == null ? 0 : canvas.rootCanvas.sortingOrder, order));
                        }
                }
            // Hits are ordered by the root canvas's sortingOrder, then by later place in the
            // hierarchy walk. Unity also weighs sorting layer, canvas depth and camera distance.
            foreach (var h in hits.OrderByDescending(h => h.sorting).ThenByDescending(h => h.order))
                raycastResults.Add(new RaycastResult { gameObject = h.g.gameObject });
        }

        static bool BlocksRaycasts(Transform t)
        {
            for (; t != null; t = t.parent)
                foreach (var group in t.GetComponents<CanvasGroup>())
                {
                    if (!group.enabled) continue;
                    if (!group.blocksRaycasts) return false;
                    if (group.ignoreParentGroups) return true;
                }
            return true;
        }
    }

    /// <summary>Where a RectTransform lies on the screen, through its root canvas.</summary>
    static class ScreenRect
    {
        internal static bool Contains(RectTransform rt, Vector2 screen)
        {
            if (rt == null) return false;
            var corners = new Vector3[4];
            rt.GetWorldCorners(corners);
            var canvas = rt.GetComponentInParent<Canvas>();
            if (canvas != null) canvas = canvas.rootCanvas;
            float xMin = float.MaxValue, yMin = float.MaxValue, xMax = float.MinValue, yMax = float.MinValue;
            foreach (var c in corners)
            {
                var p = ToScreen(canvas, c);
                xMin = Math.Min(xMin, p.x); xMax = Math.Max(xMax, p.x);
                yMin = Math.Min(yMin, p.y); yMax = Math.Max(yMax, p.y);
            }
            return screen.x >= xMin && screen.x <= xMax && screen.y >= yMin && screen.y <= yMax;
        }

        /// <summary>The inverse of ToScreen for an overlay canvas (or none): the world point that shows at the screen point.</summary>
        internal static Vector3 ToWorld(RectTransform rt, Vector2 screen)
        {
            var canvas = rt.GetComponentInParent<Canvas>();
            if (canvas == null) return screen;
            canvas = canvas.rootCanvas;
            var scaler = canvas.GetComponent<CanvasScaler>();
            float k = scaler != null && scaler.enabled ? scaler.ScaleFactor() : canvas.scaleFactor;
            return canvas.transform.TransformPoint(new Vector3((screen.x - Screen.width / 2f) / k, (screen.y - Screen.height / 2f) / k, 0));
        }

        /// <summary>A camera canvas maps through its camera; an overlay canvas puts its centre at the screen's centre, scaled by its CanvasScaler.</summary>
        static Vector2 ToScreen(Canvas canvas, Vector3 world)
        {
            if (canvas == null) return world;
            if (canvas.renderMode != RenderMode.ScreenSpaceOverlay && canvas.worldCamera != null)
                return canvas.worldCamera.WorldToScreenPoint(world);
            var local = canvas.transform.InverseTransformPoint(world);
            var scaler = canvas.GetComponent<CanvasScaler>();
            float k = scaler != null && scaler.enabled ? scaler.ScaleFactor() : canvas.scaleFactor;
            return new Vector2(Screen.width / 2f + local.x * k, Screen.height / 2f + local.y * k);
        }
    }

    public enum EventTriggerType { PointerEnter = 0, PointerExit = 1, PointerDown = 2, PointerUp = 3, PointerClick = 4 }

    /// <summary>Raises the callbacks of its entries whose event type matches the pointer event received.</summary>
    public class EventTrigger : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler
    {
        [Serializable]
        public class TriggerEvent : UnityEvent<BaseEventData> { }

        [Serializable]
        public class Entry
        {
            public EventTriggerType eventID = EventTriggerType.PointerClick;
            public TriggerEvent callback = new TriggerEvent();
        }

        [SerializeField] List<Entry> m_Delegates;

        public List<Entry> triggers => m_Delegates ??= new List<Entry>();

        void Raise(EventTriggerType id, BaseEventData eventData)
        {
            foreach (var entry in triggers.ToArray())
                if (entry.eventID == id) entry.callback?.Invoke(eventData);
        }

        public virtual void OnPointerEnter(PointerEventData eventData) => Raise(EventTriggerType.PointerEnter, eventData);
        public virtual void OnPointerExit(PointerEventData eventData) => Raise(EventTriggerType.PointerExit, eventData);
        public virtual void OnPointerDown(PointerEventData eventData) => Raise(EventTriggerType.PointerDown, eventData);
        public virtual void OnPointerUp(PointerEventData eventData) => Raise(EventTriggerType.PointerUp, eventData);
        public virtual void OnPointerClick(PointerEventData eventData) => Raise(EventTriggerType.PointerClick, eventData);
    }

    [RequireComponent(typeof(EventSystem))]
    public abstract class BaseInputModule : UIBehaviour
    {
        protected EventSystem eventSystem => GetComponent<EventSystem>();
        public abstract void Process();
    }

    public abstract class PointerInputModule : BaseInputModule { }

    /// <summary>Sends pointer events for the mouse: enter and exit as it moves, down, up and click for the left button.</summary>
    public class StandaloneInputModule : PointerInputModule
    {
        GameObject hovered, pressed, pressedClick;

        /// <summary>
        /// Only enter, exit, down, up and click are produced. Drag, drop, scroll and selection
        /// events, which Unity's module also sends, are never raised here, and the event data is
        /// rebuilt each frame rather than kept per pointer.
        /// </summary>
        public override void Process()
        {
            var es = eventSystem;
            if (es == null) return;
            var data = new PointerEventData(es) { position = Input.mousePosition, button = PointerEventData.InputButton.Left };
            var hits = new List<RaycastResult>();
            es.RaycastAll(data, hits);
            var over = hits.Count > 0 ? hits[0].gameObject : null;

            if (over != hovered)
            {
                var common = CommonRoot(hovered, over);
                for (var t = hovered == null ? null : hovered.transform; t != null && t != common; t = t.parent)
                    ExecuteEvents.Execute(t.gameObject, data, ExecuteEvents.pointerExitHandler);
                for (var t = over == null ? null : over.transform; t != null && t != common; t = t.parent)
                    ExecuteEvents.Execute(t.gameObject, data, ExecuteEvents.pointerEnterHandler);
                hovered = over;
            }

            if (Input.GetMouseButtonDown(0))
            {
                // This stays true until release, so a press that moves away still clicks if it is
                // released over the same click handler. Unity drops the click once a drag starts.
                data.eligibleForClick = true;
                pressedClick = ExecuteEvents.GetEventHandler<IPointerClickHandler>(over);
                pressed = ExecuteEvents.ExecuteHierarchy(over, data, ExecuteEvents.pointerDownHandler) ?? pressedClick;
            }
            if (Input.GetMouseButtonUp(0))
            {
                if (pressed != null) ExecuteEvents.Execute(pressed, data, ExecuteEvents.pointerUpHandler);
                if (pressedClick != null && pressedClick == ExecuteEvents.GetEventHandler<IPointerClickHandler>(over))
                    ExecuteEvents.Execute(pressedClick, data, ExecuteEvents.pointerClickHandler);
                pressed = pressedClick = null;
            }
        }

        static Transform CommonRoot(GameObject a, GameObject b)
        {
            if (a == null || b == null) return null;
            for (var t = a.transform; t != null; t = t.parent)
                if (b.transform.IsChildOf(t)) return t;
            return null;
        }
    }
}
