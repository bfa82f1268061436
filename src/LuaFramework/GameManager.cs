/*
 * On Awake, copies every file under the streaming assets folder into the data directory, keeping
 * subfolders, but only when that directory does not exist yet. Progress goes out through static
 * events: one extract message first, then after each file a fraction and an "n/m" count.
 */
using System;
using System.IO;
using UnityEngine;

namespace LuaFramework
{
    /// <summary>
    /// 游戏管理器：是否需要交给Lua更新界面，首次启动释放资源并通知更新进度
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

        void Awake()
        {
            ExtractResource();
        }

        /// <summary>
        /// 数据目录还没有资源时，把包内资源释放到数据目录
        /// </summary>
        void ExtractResource()
        {
            string dataPath = Util.DataPath;
            if (Directory.Exists(dataPath))
            {
                return;
            }
            string resPath = Application.streamingAssetsPath + "/";
            string[] files = Directory.GetFiles(resPath, "*", SearchOption.AllDirectories);
            if (updateMessage != null) updateMessage((int)UPDATE_MESSAGE_TYPE.ExtractAddition);
            for (int i = 0; i < files.Length; i++)
            {
                string outFile = dataPath + files[i].Substring(resPath.Length);
                Directory.CreateDirectory(Path.GetDirectoryName(outFile));
                File.Copy(files[i], outFile, true);
                // E.g. with 4 files, the third copy reports 0.75 and "3/4".
                if (updatePercentage != null) updatePercentage((i + 1) / (float)files.Length);
                if (updatefile != null) updatefile((i + 1) + "/" + files.Length);
            }
        }
    }
}
