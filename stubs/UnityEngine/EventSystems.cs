// Stand-in for the Unity engine (not Unity's code): EventSystems pointer and drag events. The player
// sends them to an object by path (click, drag); nothing hit-tests the screen.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData e); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData e); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData e); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData e); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData e); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData e); }
    public interface IDropHandler : IEventSystemHandler { void OnDrop(PointerEventData e); }
    public interface IScrollHandler : IEventSystemHandler { void OnScroll(PointerEventData e); }

    public class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() => isActiveAndEnabled;
        protected virtual void OnRectTransformDimensionsChange() { }
    }

    public class BaseEventData
    {
        /// <summary>
        /// The EventSystem argument is ignored and currentInputModule stays null in this stub,
        /// unlike Unity, which takes it from the event system's current input module.
        /// </summary>
        public BaseEventData(EventSystem es) { currentInputModule = null; }
        public object currentInputModule { get; }
        public bool used { get; private set; }
        public void Use() { used = true; }
    }
    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
        public float distance;
        public Vector2 screenPosition;
    }
    public class PointerEventData : BaseEventData
    {
        public enum InputButton { Left, Right, Middle }
        public PointerEventData(EventSystem es) : base(es) { }
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public Vector2 pressPosition { get; set; }
        public Vector2 scrollDelta { get; set; }
        public int pointerId { get; set; }
        public bool dragging { get; set; }
        public InputButton button { get; set; }
        public GameObject pointerEnter { get; set; }
        public GameObject pointerPress { get; set; }
        public Camera pressEventCamera => null;
    }

    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }
        /// <summary>
        /// Always false in this stub, with or without a pointer id, unlike Unity, which reports
        /// whether the pointer is over an object its raycasters hit.
        /// </summary>
        public bool IsPointerOverGameObject() => false;
        public bool IsPointerOverGameObject(int id) => false;
        public void RaycastAll(PointerEventData e, List<RaycastResult> results)
        {
            // Only pointerEnter, when set, is added, and the list is not cleared first; Unity
            // clears the list, raycasts through every active raycaster and sorts the hits.
            if (e.pointerEnter != null) results.Add(new RaycastResult { gameObject = e.pointerEnter, screenPosition = e.position });
        }
        protected virtual void OnEnable() { current = this; }
    }

    public static class ExecuteEvents
    {
        public delegate void EventFunction<T>(T handler, BaseEventData e);
        public static EventFunction<IPointerClickHandler> pointerClickHandler = (h, e) => h.OnPointerClick((PointerEventData)e);
        public static EventFunction<IPointerDownHandler> pointerDownHandler = (h, e) => h.OnPointerDown((PointerEventData)e);
        public static EventFunction<IPointerUpHandler> pointerUpHandler = (h, e) => h.OnPointerUp((PointerEventData)e);
        public static EventFunction<IBeginDragHandler> beginDragHandler = (h, e) => h.OnBeginDrag((PointerEventData)e);
        public static EventFunction<IDragHandler> dragHandler = (h, e) => h.OnDrag((PointerEventData)e);
        public static EventFunction<IEndDragHandler> endDragHandler = (h, e) => h.OnEndDrag((PointerEventData)e);
        public static EventFunction<IDropHandler> dropHandler = (h, e) => h.OnDrop((PointerEventData)e);

        /// <summary>Calls the handler on the object's enabled components; says whether any took it.</summary>
        public static bool Execute<T>(GameObject target, BaseEventData e, EventFunction<T> f) where T : IEventSystemHandler
        {
            if (target == null || !target.activeInHierarchy) return false;
            var handlers = target.GetComponents<T>().Where(h => !(h is Behaviour b) || b.isActiveAndEnabled).ToArray();
            // As the event system does, a handler's exception is logged and the event goes on.
            foreach (var h in handlers)
                try { f(h, e); } catch (System.Exception ex) { Runtime.Report(ex); }
            return handlers.Length > 0;
        }
        /// <summary>Walks up from the object to the first one with a handler, as a touch bubbles.</summary>
        public static GameObject ExecuteHierarchy<T>(GameObject root, BaseEventData e, EventFunction<T> f) where T : IEventSystemHandler
        {
            for (var t = root?.transform; t != null; t = t.parent)
                if (Execute(t.gameObject, e, f)) return t.gameObject;
            return null;
        }
        public static GameObject GetEventHandler<T>(GameObject root) where T : IEventSystemHandler
        {
            for (var t = root?.transform; t != null; t = t.parent)
                if (t.gameObject.GetComponents<T>().Length > 0) return t.gameObject;
            return null;
        }
    }
}
