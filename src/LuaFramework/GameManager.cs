using System;
using UnityEngine;

namespace LuaFramework
{
    /// <summary>
    /// 游戏管理器：是否需要交给Lua更新界面，资源更新进度事件
    /// </summary>
    public class GameManager : MonoBehaviour
    {
        public bool shouldUpdate = false;

        /// <summary>
        /// 更新消息（UPDATE_MESSAGE_TYPE）
        /// </summary>
        public static event Action<int> updateMessage;
        /// <summary>
        /// 更新进度 0~1
        /// </summary>
        public static event Action<float> updatePercentage;
        /// <summary>
        /// 文件进度 "n/m"
        /// </summary>
        public static event Action<string> updatefile;
    }
}
