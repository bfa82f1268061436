using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

/// <summary>
/// Forwards drags on this object to the map camera; the pointer and click handlers only print or
/// log.
/// </summary>
public class selectPet : MonoBehaviour,IDragHandler,IPointerClickHandler, IPointerDownHandler, IPointerUpHandler
{

    public void OnDrag(PointerEventData eventData)
    {
        // The previous pointer position is rebuilt as position minus delta, so the camera is
        // dragged from last frame's point to the current one.
        MapMain.instance.DragCamera(eventData.position-eventData.delta, eventData.position);
    }
    public UnityEvent onUp = new UnityEvent();
    public int petpos=0;

    public void OnPointerClick(PointerEventData eventData)
    {
            print("ddddddddddd");
    }
    private Vector2 downPosition;
    public void OnPointerDown(PointerEventData eventData)
    {
        print("ddddddddddd");
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        print("ddddddddddd");
    }


    /// <summary>
    /// OnMouseDown is a Unity message sent only when the object has a collider.
    /// </summary>
    void OnMouseDown()
    {
        LogManager.DebugLog("OnMouseDown");
    }

    void OnEventTrigger(BaseEventData arg0)
    {
        LogManager.DebugLog("OnEventTrigger");
    }
}
