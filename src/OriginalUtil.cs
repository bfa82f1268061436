/*
 * Static entry points that forward to UI panels, the star core minigame, the map and the server,
 * so callers can use one class. Most members are single calls into other singletons or static
 * panels, so those must exist when called; for example, the StarCore_ methods require
 * StarCoreGamePanel.instance to be set. InitUserInfo is asynchronous and only updates
 * DataMain.userInfo when the server replies.
 */
using LuaFramework;
using UnityEngine;

public static class OriginalUtil
{
    #region UI

    /// <summary>
    /// 添加1001级ui
    /// </summary>
    /// <param name="name"></param>
    /// <param name="parent"></param>
    /// <param name="index"></param>
    /// <returns></returns>
    public static GameObject AddSubUI(string name, Transform parent, int index = -1)
    {
        return UIMain.AddSubUI(name, parent, index);
    }


    /// <summary>
    /// 开启登录／注册界面
    /// </summary>
    public static void LoginShow()
    {
        LoginPanel.Show();
    }

    /// <summary>
    /// 天梯界面
    /// </summary>
    public static void LadderPanelShow()
    {
        LadderPanel.Show(0, null);
    }

    /// <summary>
    /// 背包界面
    /// </summary>
    public static void InventoryFormShow()
    {
        InventoryForm.Show();
    }

    /// <summary>
    /// 回到主界面
    /// </summary>
    public static void MainMenuPanelShow()
    {
        // Returning to the main menu is a broadcast of "UI_ACTIVE" with "mainMenu" through the Lua
        // EventManager, followed by a reset of the map camera.
        Util.CallMethod("EventManager", "Brocast", new object[] { "UI_ACTIVE", "mainMenu" });
        MapMain.instance.ResetCameraDF();
    }

    /// <summary>
    /// 二维码界面
    /// </summary>
    public static void QRFormShow(int type, string words)
    {
        QRForm.Show((QRForm.Type)type, words);
    }

    /// <summary>
    /// 添加扫描界面
    /// </summary>
    /// <param name="qrlv"></param>
    public static void ScanPanelShow(int qrlv)
    {
        ScanPanel.Show(qrlv);
    }

    /// <summary>
    /// 星核小游戏界面
    /// </summary>
    public static void StarCoreGameShowSub(Transform parent, int index, int checkpointID, bool practice, int resetTimes, int tipTimes)
    {
        StarCoreGamePanel.SubShow(parent, index, checkpointID, practice, resetTimes, tipTimes);
    }

    //订阅重生消息
    public static void StarCoreRespawn()
    {
        StarCoreGamePanel.instance.Respawn();
    }

    //订阅是否有提示
    public static bool StarCore_hasTips()
    {
        return StarCoreGamePanel.instance.hasTips();
    }

    //订阅提示 
    public static void StarCore_OnConsumeCoinTips()
    {
        StarCoreGamePanel.instance.OnConsumeCoinTips();
    }

    public static void StarCore_onConsumeCoinsRetry()
    {
        StarCoreGamePanel.instance.onConsumeCoinsRetry();
    }

    public static void StarCoreGameShow(int checkpointID = 0, bool cbr = false, bool practice = false)
    {
    }

    #endregion

    #region 地图

    //打开新手指路
    public static bool IsNovice()
    {
        return NoviceApproachManager.IsNovice;
    }


    /// <summary>
    /// 获取主UI相机GPS
    /// </summary>
    /// <returns></returns>
    public static double GetLat()
    {
        return MapMain.instance.GetLat();
    }
    public static double GetLng()
    {
        return MapMain.instance.GetLng();
    }

    public static Vector3 GetMapPostion(double lng, double lat)
    {
        // VectorD is built with longitude first and latitude second, the reverse of the usual
        // lat/lng order.
        VectorD vd = new VectorD(new double[] { lng, lat });
        return MapMain.instance.GetMapPosition(vd);
    }

    /// <summary>
    /// 关闭panel
    /// </summary>
    /// <param name="go"></param>
    public static void ClosePanel(GameObject go)
    {
        UIMain.ClosePanel(go);
    }

    public static void InitUserInfo()
    {
        // Uses the current token and uid from ServerMain.auth; DataMain.userInfo stays unchanged
        // until the response arrives, and only then is the result stored.
        ServerMain.Send<Users_InfoResponse>(new Users_InfoRequest() { token = ServerMain.auth.token, uid = ServerMain.auth.uid }, res =>
        {
            DataMain.userInfo = res.resultData;
        });
    }
    #endregion

}
