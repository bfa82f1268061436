/*
 * Turns pointer drags on the map into camera drags, unless novice mode is active, and raises onUp
 * when the pointer is released.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;

public class MainMenuMapControl: MonoBehaviour,IDragHandler,IPointerClickHandler,IPointerDownHandler,IPointerUpHandler
{
    public UnityEvent onUp = new UnityEvent();
    private Vector2 downPosition;
    public void OnDrag(PointerEventData eventData)
    {

		if (!NoviceApproachManager.IsNovice) {
			// The previous position is rebuilt by subtracting this frame's delta, so each call
			// moves the camera by one drag step.
			MapMain.instance.DragCamera (eventData.position - eventData.delta, eventData.position);
		}
    }
    public void OnPointerClick(PointerEventData eventData)
    {
    }
    public void OnPointerDown(PointerEventData eventData)
    {
        downPosition = eventData.position;
    }
    public void OnPointerUp(PointerEventData eventData)
    {
        onUp.Invoke();
    }
}
