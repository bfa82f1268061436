/*
 * Gives the data directory, which is the persistent data path plus the lower-cased product name,
 * along with server settings from config/serverpaths.txt and a way to call Lua. Each server getter
 * reads the whole file again and returns one line by index, trimmed. CallMethod looks up
 * module.func in the main Lua state and calls it, or logs the call when the state or function is
 * missing.
 */
using System;
using System.IO;
using UnityEngine;
using LuaInterface;

namespace LuaFramework
{
    /// <summary>
    /// 工具类：数据路径、服务器地址（serverpaths.txt）、调用Lua函数
    /// serverpaths.txt 各行：1 核心接口地址，2 登录接口地址，3 语言id，4 支付接口地址，5 地图瓦片地址
    /// </summary>
    public static class Util
    {
        /// <summary>
        /// 取得数据存放目录（首次启动时由GameManager从包内资源释放）
        /// </summary>
        public static string DataPath
        {
            get { return Application.persistentDataPath + "/" + Application.productName.ToLower() + "/"; }
        }

        /// <summary>
        /// 取得资源的相对目录（URL形式）
        /// </summary>
        public static string GetRelativePath()
        {
            return "file://" + DataPath;
        }

        static string ServerPath(int line)
        {
            string[] lines = File.ReadAllLines(Application.streamingAssetsPath + "/config/serverpaths.txt");
            // A line past the end gives an empty string; e.g. a three-line file gives "" for the
            // pay and map paths.
            return line < lines.Length ? lines[line].Trim() : "";
        }

        public static string GetCorePath()
        {
            return ServerPath(0);
        }

        public static string GetLoginPath()
        {
            return ServerPath(1);
        }

        public static int GetDefaultLanguage()
        {
            // Needs a third line holding an integer, otherwise int.Parse throws.
            return int.Parse(ServerPath(2));
        }

        public static string GetPayPath()
        {
            return ServerPath(3);
        }

        /// <summary>
        /// 地图瓦片服务地址
        /// </summary>
        public static string GetMapPath()
        {
            return ServerPath(4);
        }

        /// <summary>
        /// 执行Lua方法：module.func 存在时调用，否则只记录日志
        /// </summary>
        public static object[] CallMethod(string module, string func, params object[] args)
        {
            LuaState lua = LuaClient.GetMainState();
            LuaFunction function = lua == null ? null : lua.GetFunction(module + "." + func);
            if (function == null)
            {
                // The log writes nil for a null argument and the name for a live Unity object, so
                // an unhandled call still leaves a readable trace.
                Debug.Log("[lua] " + module + "." + func + " " + string.Join(" ", Array.ConvertAll(args ?? new object[0], a => a == null ? "nil" : a is UnityEngine.Object o && o ? o.name : a.ToString())));
                return null;
            }
            object[] result = function.Call(args);
            // The handle is disposed after every call, since a new one is fetched each time.
            function.Dispose();
            return result;
        }
    }
}
