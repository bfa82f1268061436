/*
 * Tests album picking, sharing, payment and rewarded ads through static fields of MainActivity and
 * ShareSDK. The constructor resets the permission answer, the album image, the payment answer "-2"
 * and the list of recorded shares before each test. Picture writes a 16×8 PNG into persistent
 * storage for the album to return. The tests check the upload for the manual real-name
 * certificate, a refused album permission, the platform chosen for sharing by language, and the
 * payment and ad callbacks.
 */
using System.IO;
using System.Linq;
using cn.sharesdk.unity3d;
using UnityEngine;
using Xunit;
using static Game.Tests.TestGame;

namespace Game.Tests
{
    public class NativeTests : WithServer
    {
        public NativeTests()
        {
            MainActivity.Permission = null;
            MainActivity.AlbumImage = null;
            MainActivity.PayAnswer = "-2";
            ShareSDK.Shared.Clear();
        }

        string Picture()
        {
            var file = Path.Combine(Application.persistentDataPath, "id.png");
            // The 16-pixel width is checked later against the texture loaded through the album.
            var t = new Texture2D(16, 8);
            File.WriteAllBytes(file, t.EncodeToPNG());
            return file;
        }

        [Fact]
        public void APickedPictureIsUploadedForTheCertificate()
        {
            SignIn();
            // With getIDImage returning nil and nothing picked, the certificate request must send
            // no bytes at all.
            Do("lua manualForm = {getIDImage = function() return nil end}");
            Do("call CommonUtil.SendMsg_RealNameManualCert Alice");
            Do("wait 0.5");
            Assert.Equal(0, alice.CertBytes);   // nothing picked: nothing sent

            MainActivity.AlbumImage = Picture();
            Do("call CommonUtil.OpenAlbums");
            // IsSelectIDImg turns "True" only once the album has handed back and loaded the
            // picture.
            Until(() => Player.Shell.Execute("call CommonUtil.IsSelectIDImg") == "True");
            Assert.Equal(16, AlbumManager.Instance.texture.width);
            Do("call CommonUtil.SendMsg_RealNameManualCert Alice");
            Until(() => Logged("[lua] EventManager.Brocast MVC_REALNAME_MANUALCERT"));
            Assert.Equal("Alice", alice.CertName);
            // The picture reaches the server under the file name temp.jpg and holds more than 100
            // bytes.
            Assert.Equal("temp.jpg", alice.CertFile);
            Assert.True(alice.CertBytes > 100);
        }

        [Fact]
        public void ARefusedPermissionStopsTheAlbum()
        {
            // A refused permission must stop the album before it returns the image, so nothing
            // gets selected.
            MainActivity.Permission = false;
            MainActivity.AlbumImage = Picture();
            Do("call CommonUtil.OpenAlbums");
            Until(() => Tree("Canvas/Hint").Contains("请先允许访问相册"));
            Assert.Equal("False", Player.Shell.Execute("call CommonUtil.IsSelectIDImg"));
        }

        [Fact]
        public void ShareGoesToThePlatformsOfTheLanguage()
        {
            // The arguments are the page address, title, text, an empty local image and an image
            // address; in the default language the share goes to WeChat.
            Do("call CommonUtil.Share http://game/x Title Words \"\" http://img/w.png");
            Until(() => ShareSDK.Shared.Count == 1);
            Assert.Equal(PlatformType.WeChat, ShareSDK.Shared[0].type);
            Assert.Equal("http://game/x", ShareSDK.Shared[0].content["url"]);
            Assert.True(Logged("[lua] EventManager.Brocast DO_TASK_BY_TARGET 1021"));

            // Language 3 sends the share to Facebook, with extra content for Instagram stored
            // under "customize_" plus the platform's number.
            Start(3, server.Port);
            Do("call CommonUtil.Share http://game/y Title Words http://img/i.png \"\"");
            Until(() => ShareSDK.Shared.Count == 2);
            Assert.Equal(PlatformType.Facebook, ShareSDK.Shared[1].type);
            Assert.True(ShareSDK.Shared[1].content.ContainsKey("customize_" + (int)PlatformType.Instagram));
        }

        [Fact]
        public void PaymentAnswersUnpaidAndTheAdRunsItsCallback()
        {
            // The payment answer "-2" set in the constructor is logged as the result and still
            // broadcasts PRODUCT_PURCHASED_WECHAT.
            Do("call CommonUtil.wechatPay mch prepay nonce 1 sign");
            Until(() => Logged("微信支付结果：-2"));
            Assert.True(Logged("[lua] EventManager.Brocast PRODUCT_PURCHASED_WECHAT"));

            Do("call CommonUtil.ShowAd \"function() print('rewarded') end\"");
            Until(() => Logged("rewarded"));
        }
    }
}
