using System;
using System.Security.Cryptography;
using ICSharpCode.SharpZipLib.Zip;
using LuaFramework;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using LitJson;

using Debugger = UnityEngine.Debug;
using Object = UnityEngine.Object;
using Array = System.Array;
using Types = LuaInterface.LuaDLL;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;

#if UNITY_IPHONE
using UnityEngine.iOS;
#endif

public static class CommonUtil {

	/// <summary>
	/// 递归 按名字搜索
	/// </summary>
	/// <param name="root"></param>
	/// <param name="name"></param>
	/// <returns></returns>
	public static Transform FindRecursively (this Transform root, string name) {
		if (root.name == name)
			return root;

		foreach (var x in root) {
			var result = FindRecursively ((Transform)x, name);
			if (result != null)
				return result;
		}
		return null;
	}

	public static T FindRecursively<T> (this Transform root, string name) where T : MonoBehaviour {
		var obj = FindRecursively (root.transform, name);
		if (obj == null) {
			LogManager.DebugLogError (string.Format ("root{0}下没有子物体{1}", root.name, name));
			return null;
		}
		var com = obj.GetComponent<T> ();
		if (com == null) {
			LogManager.DebugLogError (string.Format ("root{0}下子物体{1}没有组件", root.name, name));
		}
		return com;
	}
    /// <summary>
    /// 设置相对于世界坐标系位置
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="x"></param>
    /// <param name="y"></param>
    /// <param name="z"></param>
    public static void SetPos(GameObject obj, float x, float y, float z)
    {
        obj.transform.position = new Vector3(x, y, z);
    }
    /// <summary>
    /// 设置相对于父对象坐标系的位置
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="x"></param>
    /// <param name="y"></param>
    /// <param name="z"></param>
    public static void SetLocationPos(GameObject obj, float x, float y, float z)
    {
        obj.transform.localPosition = new Vector3(x, y, z);
    }

    /// <summary>
    /// 分享
    /// </summary>
    /// <param name="url"></param>
    /// <param name="title"></param>
    /// <param name="des"></param>
    /// <param name="insImgUrl"></param>
    /// <param name="wechatImgUrl"></param>
    public static void Share(string url, string title, string des, string insImgUrl, string wechatImgUrl)
    {
        PlatformMain.Share(url, title, des, insImgUrl, wechatImgUrl);
    }
    /// <summary>
    /// 打开浏览器
    /// </summary>
    /// <param name="url"></param>
    public static void OpenURL(string url) {
		Application.OpenURL (url);
	}
    /// <summary>
    /// 加载场景
    /// </summary>
    /// <param name="scene"></param>
    public static void LoadScene(string scene)
    { //场景名
        SceneManager.LoadScene(scene);
    }
    /// <summary>
    /// 动画
    /// </summary>
    /// <param name="animator"></param>
    /// <param name="clipName"></param>
    /// <returns></returns>
    public static float GetAnimationLength( Animator animator, string clipName)
    {
        AnimationClip[] acs = animator.runtimeAnimatorController.animationClips;
        foreach (AnimationClip ac in acs)
        {
            if (ac.name == clipName)
            {
                return ac.length;
            }
        }
        return 0f;
    }
    /// <summary>
    /// 播放视频广告
    /// </summary>
    /// <param name="luaFunc"></param>
    public static void ShowAd( LuaInterface.LuaFunction luaFunc) {

		AdMain.ShowVideo (() => {
			if (luaFunc != null) {
				luaFunc.Call ();
				luaFunc.Dispose ();
			}
		});
	}



    private static StoreKitManager m_StoreKitManager;

    private static StoreKitManager GetStoreKitManager()
    {
        if (m_StoreKitManager == null)
        {
            GameObject go = GameObject.Find("GameManager");
            m_StoreKitManager = go.GetComponent<StoreKitManager>();

            if (m_StoreKitManager == null)
            {
                m_StoreKitManager = go.AddComponent<StoreKitManager>();
            }
        }

        return m_StoreKitManager;
    }

    public static void requestProductData(string productIdentifiers)
    {
    }

    public static void purchaseProduct(string productIdentifier)
    {
    }

    public static void wechatPay(string mch_id, string prepayId, string nonceStr, string timeStamp, string sign)
    {
        AndroidPayManager.Instance.wechatPay(mch_id, prepayId, nonceStr, timeStamp, sign);
    }

    public static void aliPay(string orderInfo)
    {
        AndroidPayManager.Instance.aliPay(orderInfo);
    }

    public static void finishTransaction(string transactionId)
    {
    }
    
    public static void processTranscations()
    {
    }

    //进入星空地图
    public static void GotoStarrySky()
    {
        MapMain.instance.LookAtStarrySky(false);
    }
    //离开星空地图
    public static void LeaveStarrySky(GameObject go = null)
    {
        MapMain.instance.LeaveStarrySky(go);
    }

    //ShareSDK 第三方授权登录
    /// <param name="platFormType">SINA=新浪微博,WECHAT=微信, QQ = qq空间, TWITTER=推特, FACEBOOK=脸谱, GOOGLE_PLUS = 谷歌+, INSTAGRAM = instagram</param>
    public static void ShareSDKLogin(int platFormType, LuaInterface.LuaFunction func)
    {
        ShareMain.Instance.Login((cn.sharesdk.unity3d.PlatformType)platFormType, (state, data) =>
        {
            if (state == cn.sharesdk.unity3d.ResponseState.Fail || state == cn.sharesdk.unity3d.ResponseState.Cancel)
            {
                func.Call<string>("error");
            }
            else
            {
                string json = MiniJSON.jsonEncode(data);
                LogManager.DebugLog(json);
                func.Call<string>(json);
            }
        });
    }
    /// <summary>
    /// 是否是编辑模式
    /// </summary>
    /// <returns></returns>
    public static bool IsEditor()
    {
        #if UNITY_EDITOR
                return true;
        #else
        return false;
        #endif
    }
    /// <summary>
    /// 获取GPS信息，用于LUA调用
    /// </summary>
    /// <param name="func"></param>
    public static void GetGPS_Lua(LuaInterface.LuaFunction func)
    {
        MapMain.GetGPS_Lua(func);
    }
    /// <summary>
    /// 开始地图
    /// </summary>
    public static void StartMap()
    {
        MapMain.instance.StartUp();
    }
    /// <summary>
    /// 初始化服务器
    /// </summary>
    public static void InitSocket()
    {
        DataMain.InitSocket();
    }
    /// <summary>
    /// 重置absorter 使flag不变形
    /// </summary>
    /// <param name="obj"></param>
    public static void ResetEditorShardr(GameObject obj)
    {
        ResMain.ResetEditorShardr(obj);
    }
    /// <summary>
    /// 从相册挑选身份证照片
    /// </summary>
    public static void OpenAlbums()
    {
        PlatformMain.CheckPermission(PlatformMain.PermissionType.Album, (m) =>
        {
            if (m)
            {
                AlbumManager.Instance.OpenAlbums();
            }
            else
            {
                UIMain.ShowMessage(TranslateNMain.T("AUTHORITY_01"));


            }
        });
    }

    public static int GetSystem()
    {
#if UNITY_ANDROID
        return 0;
#endif
#if UNITY_IPHONE
        return 1;
#endif
        return 2;
    }
    
    /// <summary>
    /// 实名认证－手工认证
    /// </summary>
    /// <param name="userName">姓名</param>
    public static void SendMsg_RealNameManualCert(string userName)
    {
        AlbumManager.Instance.CompressPicture(bytes =>
        {
            ServerMain.Send_Upload<Realname_ManualcertResponse>(new Realname_ManualcertRequest() { name = userName }, bytes, response =>
            {
                Util.CallMethod("EventManager", "Brocast", new object[] { "MVC_REALNAME_MANUALCERT" });
            });
        });
    }
    /// <summary>
    /// 是否成功选中了ID图片
    /// </summary>
    /// <returns></returns>
    public static bool IsSelectIDImg()
    {
        return AlbumManager.Instance.texture != null;
    }
    
    public static void CreateARBackGround(Transform parent, LuaInterface.LuaFunction luaFunc)
    {
        PlatformMain.CheckPermission(PlatformMain.PermissionType.Camera, (m) =>
        {
            if (m)
            {
                Transform background = UIMain.AddSubUI("ARBackGround", parent).transform;
                luaFunc.Call(true, background);
            }else
            {
                luaFunc.Call(false);
            }
        });
    }
}
