/*
 * Bridges game code to native sharing and permission requests. A static AndroidJavaClass, set up
 * in Start, carries permission checks to the native side. CheckPermission keeps a single pending
 * callback, which PermissionResult fires with true for "ok" and then clears. Share waits for the
 * Album result, picks platforms by the default language, builds web-page content in ShareContent
 * for ShareMain.Instance and records one ShareFriend quest step.
 */
using UnityEngine;
using System.Runtime.InteropServices;
using cn.sharesdk.unity3d;
using LuaFramework;
using System;

public class PlatformMain : MonoBehaviour
{

    private static AndroidJavaClass jc = null;

    private void Start()
    {
        // The field is static, so only the first Start creates it. Its class name is the app
        // identifier plus ".MainActivity", e.g. identifier "a.b" gives "a.b.MainActivity".
        // CheckPermission depends on this having run.
        if (jc == null) { jc = new AndroidJavaClass(Application.identifier + ".MainActivity"); }
    }

    /// <summary>
    /// 分享额外的内容
    /// </summary>
    /// <param name="platforms">分享平台列表</param>
    /// <param name="url">分享的链接地址</param>
    /// <param name="title">分享的标题</param>
    /// <param name="des">分享的描述</param>
    /// <param name="instagramImgUrl">针对instagram分享的预览图</param>
    /// <param name="wechatImgUrl">针对wechat的分享预览图</param>
    public static void ShareContent(cn.sharesdk.unity3d.PlatformType[] platforms, string url, string title, string des, string instagramImgUrl, string wechatImgUrl)
    {
        ShareContent content = new ShareContent();
        content.SetUrl(url);
        content.SetTitle(title);
        content.SetText(des);
        content.SetShareType(ContentType.Webpage);

        // The WeChat preview becomes the image of the shared web page itself. Instagram instead
        // gets separate image-only content, registered as its custom content.
        if (!string.IsNullOrEmpty(wechatImgUrl))
            content.SetImageUrl(wechatImgUrl);
        if (!string.IsNullOrEmpty(instagramImgUrl))
        {
            ShareContent shareContent = new ShareContent();
            shareContent.SetImageUrl(instagramImgUrl);
            shareContent.SetShareType(ContentType.Image);
            content.SetShareContentCustomize(PlatformType.Instagram, shareContent);
        }

        ShareMain.Instance.ShareHandler(platforms, content, null);
    }

    /// <summary>
    /// 分享处理
    /// </summary>
    /// <param name="title">分享标题</param>
    /// <param name="des">分享描述</param>
    public static void Share(string url, string title, string des, string insImgUrl, string wechatImgUrl)
    {
        CheckPermission(PermissionType.Album, m => 
        {
            // en_us and zh_tc share to Facebook and Instagram; every other language shares to
            // WeChat and WeChat Moments. All three branches pass the same url, texts and both
            // image URLs.
            LANGUAGE language = (LANGUAGE)Util.GetDefaultLanguage();
            if (language == LANGUAGE.en_us) {
                ShareContent(
                    new cn.sharesdk.unity3d.PlatformType[] {
                        PlatformType.Facebook,
                        PlatformType.Instagram,
                    }
                , url, title, des, insImgUrl, wechatImgUrl);
                            } else if (language == LANGUAGE.zh_tc) {
                ShareContent(
                    new cn.sharesdk.unity3d.PlatformType[] {
                        PlatformType.Facebook,
                        PlatformType.Instagram,
                    }
                , url, title, des, insImgUrl, wechatImgUrl);
} else {
                ShareContent(
                    new cn.sharesdk.unity3d.PlatformType[] {
                        PlatformType.WeChat,
                        PlatformType.WeChatMoments
                    }
                , url, title, des, insImgUrl, wechatImgUrl);
}
            // One ShareFriend step is recorded each time this callback runs, after the content is
            // handed on for sharing.
            QuestMain.Do(QuestMain.QuestTarget.ShareFriend, 1);
        });
    }

    /// <summary>
    /// 请求权限
    /// </summary>
    public static void CheckPermission(PermissionType type, Action<bool> callback)
    {
        // Only one check can be pending. A second request made while one waits is logged and
        // dropped, and its callback never runs.
        if (permissionCall != null)
        {
            LogManager.DebugLog("当前还有另一项权限在检查");
            return;
        }
        // The enum name is sent as the argument, e.g. PermissionType.Album sends "Album".
        jc.CallStatic("CheckPermission", type.ToString());
        permissionCall = callback;
    }

    public enum PermissionType
    {
        Camera,
        Album,
        Scan
    }

    [DllImport("__Internal")]
    private static extern void _CheckPermission(string str1, System.IntPtr resultHandler);

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void ResultHandler(string resultString);
    private static Action<bool> permissionCall;
    /// <summary>
    /// Any result other than exactly "ok" is reported as false. A result that arrives with no
    /// pending check is ignored. Clearing the field lets the next CheckPermission go through.
    /// </summary>
    public void PermissionResult(string result)
    {
        if (permissionCall != null)
        {
            permissionCall(result == "ok");
            permissionCall = null;
        }
    }

    public void Log(string msg)
    {
        LogManager.DebugLog(msg);
    }
}
