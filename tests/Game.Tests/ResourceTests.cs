/*
 * Tests ResMain's icons, models and downloaded images, and PanelManager's views. NewImage puts a
 * fresh Image under Canvas so that calls can find it by name. The tests check atlas sprite names,
 * loading a model and unloading its asset bundle, a shared download for images of the same
 * address, and creating and closing Lua-backed views.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.TestGame;

namespace Game.Tests
{
    public class ResourceTests : WithServer
    {
        static Image NewImage(string name)
        {
            var go = new GameObject(name);
            // false keeps the local transform values instead of the world position when the object
            // is put under Canvas.
            go.transform.SetParent(Player.Shell.Find("Canvas").transform, false);
            return go.AddComponent<Image>();
        }

        [Fact]
        public void IconsComeFromTheAtlases()
        {
            var icon = NewImage("Icon");
            Do("call ResMain.LoadItemIDIcon 10003 Icon");
            Assert.Equal("item_10003", icon.sprite.name);
            Do("call ResMain.LoadIDIcon 4 Icon");
            Assert.Equal("key", icon.sprite.name);
            Do("call ResMain.LoadItemSchoolBG 2 Icon");
            Assert.Equal("school_green", icon.sprite.name);
        }

        [Fact]
        public void AModelIsCopiedAndItsBundleUnloadedWithIt()
        {
            // The model is instantiated under the player, so Unity names it with the "(Clone)"
            // suffix.
            Do("call ResMain.Load3DAsync pet_cat MapMain/map/Player null");
            var model = Player.Shell.Find("MapMain/map/Player/pet_cat(Clone)");
            Assert.NotNull(model);
            var bundles = UnityEngine.Object.FindObjectOfType<LuaFramework.ResourceManager>();
            Assert.Contains("model/pet_cat", Bundles(bundles));
            // Destroying the copy, plus a short wait, must also remove the model's bundle from the
            // manager's table.
            UnityEngine.Object.Destroy(model);
            Do("wait 0.1");
            Assert.DoesNotContain("model/pet_cat", Bundles(bundles));
        }
        /// <summary>
        /// Reads the private m_Bundles dictionary by reflection and returns its keys, the names of
        /// the loaded bundles. If the field were renamed, GetField would return null and the call
        /// would throw.
        /// </summary>
        static string[] Bundles(LuaFramework.ResourceManager m) =>
            ((System.Collections.IDictionary)typeof(LuaFramework.ResourceManager).GetField("m_Bundles", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(m)).Keys.Cast<string>().ToArray();

        [Fact]
        public void OneDownloadServesEveryImageOfTheUrl()
        {
            var a = NewImage("A");
            var b = NewImage("B");
            var url = "http://127.0.0.1:" + server.Port + "/img/avatar_9.png";
            ResMain.DownloadImage(a, url);
            ResMain.DownloadImage(b, url);
            // Two requests for one address must share a single texture and a single GET on the
            // server.
            Until(() => a.sprite != null && b.sprite != null);
            Assert.Same(a.sprite.texture, b.sprite.texture);
            Assert.Equal(8, a.sprite.texture.width);
            Assert.Single(server.State.RequestLog(), r => r == "GET img/avatar_9.png");

            // The first request's image is gone before the download ends: the other one still shows it.
            var gone = NewImage("Gone");
            var d = NewImage("D");
            // The added "?2" makes a different address, so this pair starts a download of its own.
            ResMain.DownloadImage(gone, url + "?2");
            ResMain.DownloadImage(d, url + "?2");
            // Destroying the first image before the download ends must not stop the second from
            // getting the sprite.
            UnityEngine.Object.Destroy(gone.gameObject);
            Until(() => d.sprite != null);

            var c = NewImage("C");
            // An empty address sets the "unknown" sprite at once, without any download, so no wait
            // is needed.
            ResMain.DownloadImage(c, "");
            Assert.Equal("unknown", c.sprite.name);
        }

        [Fact]
        public void PanelManagerCreatesAndClosesViews()
        {
            // The Lua callback gets the new GameObject, and the view carries a LuaBehaviour whose
            // Awake reaches the Lua module.
            Do("call PanelManager.CreateView MainMenuPanel \"function(go) print('made ' .. tostring(go)) end\"");
            Assert.Contains("LuaBehaviour]", Tree("Canvas/CanvasPanel/MainMenuPanel"));
            Assert.True(Logged("[lua] MainMenuPanel.Awake"));
            Assert.True(Logged("made MainMenuPanel (UnityEngine.GameObject)"));
            Do("call PanelManager.CloseView MainMenuPanel");
            Assert.DoesNotContain("MainMenuPanel", Tree("Canvas/CanvasPanel"));
            // A view made under a given parent is closed under it.
            Do("call PanelManager.CreateView MainMenuPanel null Canvas/CanvasForm");
            Assert.Contains("MainMenuPanel", Tree("Canvas/CanvasForm"));
            Do("call PanelManager.CloseView MainMenuPanel Canvas/CanvasForm");
            Assert.DoesNotContain("MainMenuPanel", Tree("Canvas/CanvasForm"));
        }
    }
}
