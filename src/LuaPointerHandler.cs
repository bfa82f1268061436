/*
 * A Unity pointer component that relays click, down and up events to Lua by two independent
 * routes. When a name has been set through SetLuaName, LuaFramework.Util.CallMethod is called with
 * that name and the matching method name. After that, any LuaFunction passed to SetLuaScript for
 * that event is called with the same PointerEventData. Both routes, either one, or neither can be
 * active at once.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using LuaInterface;


public class LuaPointerHandler : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler
{
    /// <summary>
    /// Empty by default, which keeps the by-name route off until SetLuaName is called.
    /// </summary>
    string m_strLuaName = "";
    LuaFunction m_onPointerClick;
    LuaFunction m_onPointerDown;
    LuaFunction m_onPointerUp;

    /// <summary>
    /// Replaces all three callbacks together; a null argument switches off only that event's
    /// callback.
    /// </summary>
    public void SetLuaScript( LuaFunction onPointerClick, LuaFunction onPointerDown,LuaFunction onPointerUp )
    {
        this.m_onPointerClick = onPointerClick;
        this.m_onPointerDown = onPointerDown;
        this.m_onPointerUp = onPointerUp;
    }

    public void SetLuaName( string value )
    {
        this.m_strLuaName = value;
    }

    public void OnPointerClick( PointerEventData eventData )
    {
        if (!String.IsNullOrEmpty(m_strLuaName))
        {
            LuaFramework.Util.CallMethod(m_strLuaName, "OnPointerClick", eventData); 
        }

        if (m_onPointerClick != null)
        {
            m_onPointerClick.Call<PointerEventData>(eventData);
        }
    }

    public void OnPointerDown( PointerEventData eventData )
    {
        if (!String.IsNullOrEmpty(m_strLuaName))
        {
            LuaFramework.Util.CallMethod(m_strLuaName, "OnPointerDown", eventData);
        }

        if (m_onPointerDown != null)
        {
            m_onPointerDown.Call<PointerEventData>(eventData);
        }
    }

    public void OnPointerUp( PointerEventData eventData )
    {
        if (!String.IsNullOrEmpty(m_strLuaName))
        {
            LuaFramework.Util.CallMethod(m_strLuaName, "OnPointerUp", eventData);
        }

        if (m_onPointerUp != null)
        {
            m_onPointerUp.Call<PointerEventData>(eventData);
        }
    }
}
