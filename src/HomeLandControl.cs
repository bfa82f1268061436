/*
 * Lets the player open the starry-sky view in the home scene, either by tapping an object tagged
 * "Telescope" or by tilting the device. The touched flag then locks out further triggers until
 * Reset or OnEnable clears it. OnPointerDown raycasts through MapMain's room camera. Update polls
 * the accelerometer every frame. Whichever fires first calls MapMain.instance.LookAtStarrySky,
 * with false for a tap and true for a tilt.
 */
using DG.Tweening;
using UnityEngine;
using LuaFramework;
using System.Collections;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class HomeLandControl : MonoBehaviour, IDragHandler, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler
{
    public UnityEvent onUp = new UnityEvent();
    private Vector2 downPosition;
    /// <summary>
    /// Lock shared by the tap and tilt paths: once true, neither calls LookAtStarrySky again.
    /// </summary>
    private bool touched = false;

    void Update()
    {
        _acceleration();
    }

    void OnEnable()
    {
        touched = false;
        if (MapMain.instance != null)
        {
            if (MapMain.instance.M_RoomCamera)
            {
                // Puts the room camera 0.15 up and 0.3 back from the world origin.
                MapMain.instance.M_RoomCamera.transform.position = Vector3.forward * -0.3f + Vector3.up * 0.15f;
            }
        }
        StartCoroutine(WaitOneFrame());
        //新手引导：
        NoviceApproachManager.Complete(11);
    }
    IEnumerator WaitOneFrame()
    {
        yield return 0;
    }


    public void OnDrag(PointerEventData eventData)
    {
    }

    public void OnPointerClick(PointerEventData eventData)
    {
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (touched) return;
        if (GetTelescope(eventData))
        {
            touched = true;
            NoviceApproachManager.instance.HideGuide();
            MapMain.instance.LookAtStarrySky(false);
        }
    }

    public bool GetLockState()
    {
        return touched;
    }
    
    /// <summary>
    /// 重置（让用户可以触发天文镜）
    /// </summary>
    public void Reset()
    {
        touched = false;
        Util.CallMethod("EventManager", "Brocast", "MVC_UI_UNLOCK");
    }

    public void OnPointerUp(PointerEventData eventData)
    {
    }
    private bool GetTelescope(PointerEventData eventData)
    {
        var ray = MapMain.instance.M_RoomCamera.ScreenPointToRay(eventData.position);
        // RaycastAll returns every collider on the ray, not just the nearest, so a telescope
        // behind another collider still counts.
        var hits = Physics.RaycastAll(ray);
        foreach (var hit in hits)
        {
            if (hit.collider.tag == "Telescope")
            {
                return true;
            }
        }
        return false;
    }

    public void _acceleration()
    {
        
        // Acceleration is in g, so z above 0.8 needs a steep tilt. A form open under formCanvas
        // blocks the tilt trigger.
        if (touched==false && Input.acceleration.z > .8f && UIMain.instance.formCanvas.transform.childCount == 0)
        {
            touched = true;
            MapMain.instance.LookAtStarrySky(true);
        }
    }
}
