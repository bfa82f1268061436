/*
 * Passes the begin, move and end callbacks of a UI drag to events that can be assigned in the
 * inspector. Each drag delta is converted from screen pixels into a 1080x1920 reference space.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

[System.Serializable]
public class DragEvent : UnityEvent<Vector2> { }

public class Dragger : MonoBehaviour, IDragHandler, IBeginDragHandler, IEndDragHandler {
    public DragEvent onDrag = new DragEvent();

    public UnityEvent onDragBegin = new UnityEvent();

    public UnityEvent onDragEnd = new UnityEvent();

    public void OnBeginDrag(PointerEventData eventData) {
        onDragBegin.Invoke();
    }

    public void OnDrag(PointerEventData eventData) {
        var pos = eventData.delta;
        var screenAspect = (float) Screen.width/Screen.height;
        const float targetAspect = 0.5625f;
        // A screen wider than 9:16 scales by height and a narrower one by width. For example,
        // 2048x1536 has aspect 1.33 > 0.5625, so scale = 1536/1920 = 0.8 and an 8-pixel delta
        // becomes 10.
        var scale = screenAspect > targetAspect ? Screen.height/1920f : Screen.width/1080f;
        onDrag.Invoke(pos/scale);
    }

    public void OnEndDrag(PointerEventData eventData) {
        onDragEnd.Invoke();
    }
}
