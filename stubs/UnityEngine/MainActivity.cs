// Stand-in for the app's Android side (its MainActivity, not its code), reached through
// AndroidJavaClass "<identifier>.MainActivity". It answers as the activity does, by sending a
// message to the "GameManager" object. Settings: GAME_ALBUM_IMAGE (the picture the album picks;
// none: nothing is picked), GAME_ALBUM_DIR (where saveImage writes; default under the persistent
// data path), GAME_PERMISSION ("refused" refuses every permission). Payment always answers unpaid
// unless a test sets PayAnswer itself.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class MainActivity
    {
        /// <summary>What wechatPay / aliPay report; unpaid ("-2", the user left the payment) by default.</summary>
        public static string PayAnswer = "-2";
        /// <summary>The picture the album picks; GAME_ALBUM_IMAGE when null.</summary>
        public static string AlbumImage;
        /// <summary>Whether permissions are granted; GAME_PERMISSION when null.</summary>
        public static bool? Permission;

        public static string AlbumDir => Environment.GetEnvironmentVariable("GAME_ALBUM_DIR") ?? Path.Combine(Application.persistentDataPath, "album");

        static void UnitySendMessage(string method, string arg) =>
            Runtime.Post(() => GameObject.Find("GameManager")?.SendMessage(method, arg, SendMessageOptions.DontRequireReceiver));

        internal static object Call(string method, object[] args)
        {
            switch (method)
            {
                case "openAlbum":
                    var image = AlbumImage ?? Environment.GetEnvironmentVariable("GAME_ALBUM_IMAGE");
                    if (!string.IsNullOrEmpty(image) && File.Exists(image)) UnitySendMessage("onAndroidOpenAlbumCallBack", image);
                    break;
                case "saveImage":
                    Directory.CreateDirectory(AlbumDir);
                    var file = Path.Combine(AlbumDir, args[1] + "_" + DateTime.Now.Ticks + ".png");
                    File.WriteAllBytes(file, Convert.FromBase64String((string)args[0]));
                    UnitySendMessage("SaveImageResult", "success");
                    break;
                case "CheckPermission":
                    bool granted = Permission ?? Environment.GetEnvironmentVariable("GAME_PERMISSION") != "refused";
                    UnitySendMessage("PermissionResult", granted ? "ok" : "refused");
                    break;
                case "wechatPay":
                    UnitySendMessage("WXPayResult", PayAnswer);
                    break;
                case "aliPay":
                    UnitySendMessage("ALiPayResult", PayAnswer);
                    break;
            }
            return null;
        }
    }
}
