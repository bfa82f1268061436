using System.IO;
using UnityEngine;
using System;
using UnityEngine.UI;
using System.Collections;
using System.Runtime.InteropServices;
using LuaFramework;

/// <summary>
/// Shows a gallery picture picked through the native side: Android sends a file path and iOS sends
/// base64. The last loaded picture is kept in texture so it can be saved or compressed later.
/// </summary>
public class AlbumManager : MonoBehaviour
{
    private static AlbumManager instance;
    public Texture2D texture;  //下载图片

    private AndroidJavaClass jc;
    public static AlbumManager Instance => instance;

    [DllImport("__Internal")]
    private static extern void _iosOpenAlbums();

    [DllImport("__Internal")]
    private static extern void _iosSaveImage(string base64);

    private void Awake()
    {
        // Whichever AlbumManager wakes last becomes Instance.
        instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        if (jc == null)
        {
            string packageName = Application.identifier;
            // MainActivity is looked up under the app's own package id and must expose the
            // openAlbum and saveImage statics called below.
            jc = new AndroidJavaClass(packageName + ".MainActivity");//类所在的包名/类的路径
        }
    }

    /// <summary>
    /// 打开相册
    /// </summary>
    public void OpenAlbums()
    {
#if UNITY_IPHONE
        _iosOpenAlbums();
#else
        jc.CallStatic("openAlbum");
#endif
    }

    private string ImageConvertString(string imagepath)
    {
        if (string.IsNullOrEmpty(imagepath))
        {
            LogManager.DebugLogError("imagepath is null");
            return null;
        }

        using (FileStream file = new FileStream(imagepath, FileMode.Open))
        {
            // The whole file is read into memory in one buffer sized by file.Length.
            byte[] bt = new byte[file.Length];
            file.Read(bt, 0, bt.Length);
            file.Close();
            return Convert.ToBase64String(bt);
        }

    }

    //ios回调
    private void OpenAlbumsCallBack_Base64(string base64)
    {
        if (base64 == null)
        {
            LogManager.DebugLogError("base64 is null");
            return;
        }

        texture = Base64StringToTexture2D(base64);
        setImage(texture);
    }

    /// <summary>
    /// android 回调
    /// </summary>
    /// <param name="path"></param>
    private void onAndroidOpenAlbumCallBack(string path)
    {
        if (path == null)
        {
            LogManager.DebugLogError("path is null");
            return;
        }
        texture = FilePathToTexture2D(path);
        setImage(texture);
    }

    /// <summary>
    /// 设置图片
    /// </summary>
    /// <param name="texture"></param>
    private void setImage(Texture2D texture)
    {
        // The Lua function manualForm.getIDImage must return the target Image as its first result.
        // When that result is null, nothing is shown.
        var idImage = (Image)Util.CallMethod("manualForm", "getIDImage")[0];
        if (idImage != null)
        {
            // The rect covers the whole texture. A zero pivot puts the sprite's pivot at its
            // bottom-left corner.
            idImage.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.zero);
            idImage.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 从base64字符串里转成Texture2D
    /// </summary>
    /// <param name="base64"></param>
    /// <returns></returns>
    private Texture2D Base64StringToTexture2D(String base64)
    {
        // The 0x0 size is replaced by LoadImage with the decoded size. If decoding fails, the
        // error is only logged and the empty texture is still returned, so callers always get a
        // texture.
        Texture2D texture = new Texture2D(0, 0, TextureFormat.ARGB32, false);
        try
        {
            byte[] data = Convert.FromBase64String(base64);
            texture.LoadImage(data);
        }
        catch (Exception ex)
        {
            Debug.LogError(ex.Message);
        }
        return texture;
    }

    /// <summary>
    /// 从path转成Texture2D
    /// </summary>
    /// <param name="path"></param>
    /// <returns></returns>
    private Texture2D FilePathToTexture2D(string path)
    {
        Texture2D texture = new Texture2D(0, 0, TextureFormat.ARGB32, false);
        try
        {
            byte[] bytes = File.ReadAllBytes(path);
            texture.LoadImage(bytes);
        }
        catch (Exception ex)
        {
            Debug.LogError(ex.Message);
        }
        return texture;
    }

    /// <summary>
    /// 保存图片到本地
    /// </summary>
    /// <param name="texture"></param>
    public void SaveToPhoto(Texture2D texture)
    {
        // All work runs inside the permission callback. Without album permission, only a message
        // is shown.
        PlatformMain.CheckPermission(PlatformMain.PermissionType.Album, (bool m) =>
        {
            if (m)
            {
                byte[] bytes = texture.EncodeToPNG();

                if (Application.isEditor)
                {
                    // In the editor the PNG is written to persistentDataPath/screen.png instead of
                    // the gallery.
                    File.WriteAllBytes(Application.persistentDataPath + "/screen.png", bytes);
                    LogManager.DebugLog("save at " + Application.persistentDataPath);
                    return;
                }

                string base64 = Convert.ToBase64String(bytes);
                LogManager.DebugLogError("base64base64:" + base64.Length);

                // The PNG crosses to Java (or to iOS) as a base64 string, together with the product
                // name.
#if UNITY_IPHONE
                _iosSaveImage(base64);
#else
                jc.CallStatic("saveImage", base64, Application.productName);
#endif
            }
            else
            {
                UIMain.ShowMessage(TranslateNMain.T("PLATFORMMAIN_01"));    //需要相册权限
            }
        });
    }

    /// <summary>
    /// 保存图片回调
    /// </summary>
    /// <param name="result"></param>
    private void SaveImageResult(string result)
    {
        // Any result other than the exact string "success" is reported as a failure.
        if (result == "success")
        {
            UIMain.ShowMessage(TranslateNMain.T("FRIEND_19"));  //保存成功
        }
        else
        {
            UIMain.ShowMessage(TranslateNMain.T("FRIEND_20"));  //保存失败
        }
    }

    public void CompressPicture(Action<byte[]> done)
    {
        // With no picture loaded, done is never invoked.
        if (texture == null)
        {
            LogManager.DebugLogError("未选择图片");
            return;
        }

        StartCoroutine(ICompressPicture(texture, done));
    }

    /// <summary>
    /// Re-encodes as JPEG, lowering quality by 5 from 100 while the size is at least limitI KB.
    /// With 900, that means at least 921600 bytes. It stops after the quality-20 encode (16
    /// re-encodes at most) and delivers that result even if it is still over the limit. One frame
    /// passes between encodes.
    /// </summary>
    IEnumerator ICompressPicture(Texture2D texture, Action<byte[]> done, int limitI = 900)
    {
        int qualityI = 100;
        // The first encode happens one frame after the call, not synchronously.
        yield return null;
        byte[] bytes = texture.EncodeToJPG(qualityI);
        if (bytes.Length / 1024 >= limitI)
        {
            while (bytes.Length / 1024 >= limitI)
            {
                qualityI -= 5;
                bytes = texture.EncodeToJPG(qualityI);
                if (qualityI <= 20)
                {
                    break;
                }
                yield return null;
            }
            done?.Invoke(bytes);
        }
        else
        {
            done?.Invoke(bytes);
        }

    }
}
