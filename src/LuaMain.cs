using UnityEngine;
using LuaFramework;
using UnityEngine.Networking;

/// <summary>
/// Lua client component; its Start and Update are empty.
/// </summary>
public class LuaMain : LuaClient{
    
    // Use this for initialization
    void Start () {
    }
    
    /// <summary>
	/// 打印日志
	/// </summary>
	public static void LuaT()
    {
        LogManager.DebugLog("LuaT");
    }

        // Update is called once per frame
    void Update () {
    }


}
