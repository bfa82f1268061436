/*
 * Forwards Unity drag events to Lua. Each begin, drag or end event first calls Util.CallMethod
 * with this object's name and the event's name. It then calls the matching LuaFunction stored by
 * SetLuaScript, if one was set.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using LuaInterface;
using LuaFramework;

public class LuaDragHandler : MonoBehaviour, IDragHandler, IEventSystemHandler, IBeginDragHandler, IEndDragHandler
{
    private LuaFunction m_onDrag = null;
    private LuaFunction m_onBeginDrag = null;
    private LuaFunction m_onEndDrag = null;
    // Use this for initialization
    void Start()
    {

    }
    /// <summary>
    /// Any argument may be null. That event then gets only the Util.CallMethod call.
    /// </summary>
    public void SetLuaScript(LuaFunction onDrag, LuaFunction onBeginDrag, LuaFunction onEndDrag)
    {
        m_onDrag = onDrag;
        m_onBeginDrag = onBeginDrag;
        m_onEndDrag = onEndDrag;

    }
    public void OnBeginDrag(PointerEventData eventData)
    {
        Util.CallMethod(name, "OnBeginDrag", eventData);
        if (m_onBeginDrag != null)
        {
            m_onBeginDrag.Call(eventData);
        }
    }
    public void OnEndDrag(PointerEventData eventData)
    {
        Util.CallMethod(name, "OnEndDrag", eventData);
        if (m_onEndDrag != null)
        {
            m_onEndDrag.Call(eventData);
        }
    }
    public void OnDrag(PointerEventData eventData)
    {

        Util.CallMethod(name, "OnDrag", eventData);
        if (m_onDrag != null)
        {
            m_onDrag.Call(eventData);
        }
    }
    // Update is called once per frame
    void Update()
    {

    }
}
