/*
 * Base component whose ResManager looks up the shared ResourceManager again on each read.
 */
using UnityEngine;

namespace LuaFramework
{
    /// <summary>
    /// 管理器基类：提供资源管理器
    /// </summary>
    public class Manager : MonoBehaviour
    {
        protected ResourceManager ResManager
        {
            get { return LuaHelper.GetResManager(); }
        }
    }
}
