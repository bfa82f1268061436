/*
 * Finds the object named GameManager and returns its ResourceManager, adding one on first use so
 * callers share it.
 */
using UnityEngine;

namespace LuaFramework
{
    public static class LuaHelper
    {
        /// <summary>
        /// 资源管理器，挂在GameManager对象上（没有时添加）
        /// </summary>
        public static ResourceManager GetResManager()
        {
            GameObject go = GameObject.Find("GameManager");
            ResourceManager res = go.GetComponent<ResourceManager>();
            return res ? res : go.AddComponent<ResourceManager>();
        }
    }
}
