/*
 * Drives the game through the TestGame helpers (Do, Until, Tree) against a running server to check
 * the friend QR code, the scan panel, the camera permission check and the AR photo panel. The
 * constructor clears the static camera settings, then signs in and waits for the user info. The
 * scan test reads the drawn QR texture back with ZXing, then points the camera at image files it
 * writes: first a frame with no code, then the code pasted into a white frame. It ends by checking
 * that the server logged exactly one follow request.
 */
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.TestGame;

namespace Game.Tests
{
    public class CameraTests : WithServer
    {
        /// <summary>
        /// Permission and ImageFile are static, so a value left by an earlier test would carry
        /// over. Clearing them here gives every test the default camera. User 1002 is added so
        /// there is someone to follow.
        /// </summary>
        public CameraTests()
        {
            MainActivity.Permission = null;
            WebCamTexture.ImageFile = null;
            server.State.AddUser("1002,tok2,key2,bob");
            SignIn();
            Do("call OriginalUtil.InitUserInfo");
            Until(() => DataMain.userInfo != null);
        }

        /// <summary>
        /// Counts the PNG files in the album folder. It gives 0 when the folder does not exist yet,
        /// so a single save is seen as a count of 1.
        /// </summary>
        static int AlbumCount() => Directory.Exists(MainActivity.AlbumDir) ? Directory.GetFiles(MainActivity.AlbumDir, "*.png").Length : 0;

        [Fact]
        public void AFriendCodeIsDrawnSavedAndScannedToFollow()
        {
            Do("call OriginalUtil.QRFormShow 1 1002");
            var code = (Texture2D)Player.Shell.Find("Canvas/CanvasForm/QRForm(Clone)/Card/Code").GetComponent<RawImage>().texture;
            // Reads the RawImage's pixels back through ZXing's Color32 overload, which packs them
            // as RGBA bytes before decoding.
            var read = new ZXing.BarcodeReader().Decode(code.GetPixels32(), code.width, code.height);
            // The decoded text is itself Base64; its UTF-8 content is the follow command for user
            // 1002.
            Assert.Equal("AddFollower1002", Encoding.UTF8.GetString(System.Convert.FromBase64String(read.Text)));
            Do("click SaveBtn");
            Until(() => AlbumCount() == 1);

            // A camera frame without a code: scanning goes on, nothing is sent.
            var blank = Path.Combine(Application.persistentDataPath, "blank.png");
            File.WriteAllBytes(blank, new Texture2D(1024, 1024).EncodeToPNG());
            WebCamTexture.ImageFile = blank;
            Do("call OriginalUtil.ScanPanelShow 1");
            Do("wait 0.5");
            Assert.Contains("ScanPanel", Tree("Canvas/CanvasPanel"));
            Assert.Empty(alice.Follows);

            // The printed code held up to the camera, small in a larger frame.
            var frame = new Texture2D(1024, 1024);
            // The frame starts all white so that the only dark pixels are the pasted code.
            frame.SetPixels32(Enumerable.Repeat(new Color32(255, 255, 255, 255), 1024 * 1024).ToArray());
            // Pastes a 400x400 downscale of the 1024-pixel code centred in the frame (312 + 400 +
            // 312 = 1024). Each target pixel samples source x*1024/400 in integer division: for
            // example x = 200 reads source column 512.
            for (int y = 0; y < 400; y++)
                for (int x = 0; x < 400; x++)
                    frame.SetPixel(312 + x, 312 + y, code.GetPixel(x * 1024 / 400, y * 1024 / 400));
            var shot = Path.Combine(Application.persistentDataPath, "code.png");
            File.WriteAllBytes(shot, frame.EncodeToPNG());
            WebCamTexture.ImageFile = shot;
            Until(() => alice.Follows.Contains("1002"));
            Until(() => Tree("Canvas/Hint").Contains("关注成功"));
            Until(() => !Tree("Canvas/CanvasPanel").Contains("ScanPanel"));
            // The code stayed in front of the camera while the follow was answered: it went out once.
            Do("wait 0.5");
            // The code was still in front of the camera after the follow was answered, yet only
            // one follow request went out.
            Assert.Single(server.State.RequestLog(), r => r.EndsWith("users/follow"));
        }

        [Fact]
        public void SkippingTheShareAfterABattleClosesTheCode()
        {
            Do("call QRForm.Show 4 1001 {\"rank\":12}");
            Assert.Contains("QRForm", Tree("Canvas/CanvasForm"));
            Do("click SkipShare");
            Assert.DoesNotContain("QRForm", Tree("Canvas/CanvasForm"));
        }

        [Fact]
        public void ARefusedCameraKeepsThePanelShut()
        {
            // A refused permission should give a hint and no panel.
            MainActivity.Permission = false;
            Do("call OriginalUtil.ScanPanelShow 1");
            Until(() => Tree("Canvas/Hint").Contains("请允许使用相机以扫描二维码"));
            Assert.DoesNotContain("ScanPanel", Tree("Canvas/CanvasPanel"));
        }

        [Fact]
        public void StickersAndAFrameGoIntoTheCapturedPhoto()
        {
            Do("call ARPanel.Show");
            Until(() => Tree("Canvas/CanvasPanel").Contains("ARPanel"));
            const string P = "Canvas/CanvasPanel/ARPanel(Clone)";
            // The feed keeps the camera's shape, read once frames arrive; a switch closes the camera it leaves.
            var background = Player.Shell.Find(P + "/Background");
            // The fitter takes the camera's 640x480 shape, compared to three decimals (1.333).
            Assert.Equal(640f / 480, background.GetComponent<AspectRatioFitter>().aspectRatio, 3);
            var back = (WebCamTexture)background.GetComponent<RawImage>().texture;
            Do($"click {P}/Hide/ChangeCamera");
            // Switching cameras stops the texture it leaves, and the new one on the Background is
            // playing.
            Assert.False(back.isPlaying);
            Assert.True(((WebCamTexture)background.GetComponent<RawImage>().texture).isPlaying);
            Do($"click {P}/Hide/Stickers/Item0");
            Do($"click {P}/Hide/Stickers/Item1");
            // Takes the panel's direct children named as sticker clones, in sibling order.
            var stickers = Player.Shell.Find(P).transform.Cast<Transform>().Where(t => t.name == "Sticker(Clone)").ToList();
            Assert.Equal(2, stickers.Count);
            Do($"drag {P}/Sticker(Clone)#0 100 50");
            // After the drag, the first sticker sits exactly (100, 50) from the Sticker object
            // under the panel.
            Assert.Equal(new Vector3(100, 50, 0), stickers[0].localPosition - Player.Shell.Find(P + "/Sticker", true).transform.localPosition);
            Do($"click {P}/Sticker(Clone)#0");
            Do($"click {P}/Sticker(Clone)#0/Border/Buttons/Flip");
            Assert.Equal(-1, stickers[0].Find("Border/Item").localScale.x);
            Do($"click {P}/Sticker(Clone)#1");
            Do($"click {P}/Sticker(Clone)#1/Border/Buttons/Delete");
            // Deleting the second sticker leaves one entry in stickerList.
            Assert.Single(Player.Shell.Find(P).GetComponent<ARPanel>().stickerList);
            Do($"click {P}/Hide/Frames/Frame1");
            Assert.Equal("frame_2", Player.Shell.Find(P + "/Frame").GetComponent<Image>().sprite.name);
            Do("click CaptureBtn");
            Until(() => AlbumCount() == 1);
            // After the capture the panel is still open.
            Assert.Contains("CaptureBtn", Tree(P));
        }
    }
}
