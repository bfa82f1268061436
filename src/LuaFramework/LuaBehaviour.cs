/*
 * Hands Awake, Start and OnDestroy to Lua functions of the table named like the GameObject. Only
 * Awake gets the object.
 */
using UnityEngine;

namespace LuaFramework
{
    /// <summary>
    /// 把界面的生命周期交给同名的Lua表
    /// </summary>
    public class LuaBehaviour : MonoBehaviour
    {
        void Awake()
        {
            Util.CallMethod(name, "Awake", gameObject);
        }

        void Start()
        {
            Util.CallMethod(name, "Start");
        }

        void OnDestroy()
        {
            Util.CallMethod(name, "OnDestroy");
        }
    }
}
