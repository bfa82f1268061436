/*
 * Exercises single Unity components outside any form. Each test builds GameObjects under the
 * Canvas with New, sets their fields directly, then advances time with Do("wait …") or Runtime.Run
 * and checks what the component did. The constructor calls Start(), and xUnit creates a new
 * instance for each test, so each test begins from a fresh game. Some tests reach private fields
 * by reflection to set a key or clear a static cache before the component runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.TestGame;

namespace Game.Tests
{
    public class ComponentTests
    {
        public ComponentTests() { Start(); }

        static GameObject New(string name)
        {
            var go = new GameObject(name);
            go.transform.SetParent(Player.Shell.Find("Canvas").transform, false);
            return go;
        }
        /// <summary>
        /// Makes n 4x4 sprites named f0 to f(n-1), so a test can tell from its name which frame is
        /// showing.
        /// </summary>
        static Sprite[] Frames(int n)
        {
            var list = new Sprite[n];
            for (int i = 0; i < n; i++) { list[i] = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), Vector2.zero); list[i].name = "f" + i; }
            return list;
        }

        [Fact]
        public void ImageFxPlaysOnceThenGoesOrLoopsFromItsLoopFrame()
        {
            // Four frames over one second give 0.25 s each. At 0.6 s the frame is index 2 (0.6 /
            // 0.25 = 2.4), hence "f2".
            var once = New("Once").AddComponent<ImageFX>();
            once.sprites = Frames(4); once.totalTime = 1; once.type = ImageFX.Type.once;
            var loop = New("Loop").AddComponent<ImageFX>();
            loop.sprites = Frames(4); loop.totalTime = 1; loop.type = ImageFX.Type.loop; loop.loopIdx = 2;
            Do("wait 0.6");
            Assert.Equal("f2", once.GetComponent<Image>().sprite.name);
            Do("wait 0.6");
            // By 1.2 s the once effect has removed its object, and Unity's bool conversion of a
            // destroyed object is false.
            Assert.False(once);
            // After the end the loop goes back to frame 2, never to 0 or 1.
            for (int i = 0; i < 10; i++)
            {
                // Steps the loop by 0.1 s ten times. With loopIdx 2 only f2 and f3 may show after
                // the first pass.
                Runtime.Run(0.1f);
                Assert.True(loop.GetComponent<Image>().sprite.name == "f2" || loop.GetComponent<Image>().sprite.name == "f3");
            }
        }

        [Fact]
        public void TextTimerCountsDownAndCallsBackOnce()
        {
            var timer = New("Timer").AddComponent<TextTimer>();
            int calls = 0;
            // The deadline is 1.5 s of wall-clock time, so after 0.1 s about 1.4 s remain and the
            // text shows 00:01.
            timer.Set(DateTime.Now.AddSeconds(1.5), () => calls++);
            Do("wait 0.1");
            Assert.Equal("00:01", timer.GetComponent<Text>().text);
            Assert.Equal(0, calls);
            // The deadline comes from DateTime.Now, so real time has to pass. Advancing game time
            // with wait alone would not reach it.
            System.Threading.Thread.Sleep(1600);
            Do("wait 0.2");
            Assert.Equal(1, calls);
        }

        [Fact]
        public void UIVertexOptimizeDropsRepeatedTriangles()
        {
            var fx = New("Mesh").AddComponent<UIVertexOptimize>();
            var vh = new VertexHelper();
            var a = new UIVertex { position = new Vector3(0, 0) };
            var b = new UIVertex { position = new Vector3(1, 0) };
            var c = new UIVertex { position = new Vector3(0, 1) };
            var d = new UIVertex { position = new Vector3(1, 1) };
            // Nine vertices make three triangles, and the first two are identical. Dropping the
            // repeat leaves two triangles, so 6 vertices.
            vh.AddUIVertexTriangleStream(new List<UIVertex> { a, b, c, a, b, c, b, d, c });
            fx.ModifyMesh(vh);
            var stream = new List<UIVertex>();
            vh.GetUIVertexStream(stream);
            Assert.Equal(6, stream.Count);
        }

        [Fact]
        public void AHorizontalScrollPoolStartsAndLocatesFromTheLeft()
        {
            var go = New("Pool");
            // The object stays inactive while its RectTransform, content, ScrollRect and pool
            // settings are put in place, and is activated only after that.
            go.SetActive(false);
            var rt = go.AddComponent<RectTransform>();
            rt.sizeDelta = new Vector2(300, 100);
            var content = New("Content").AddComponent<RectTransform>();
            content.SetParent(rt, false);
            go.AddComponent<ScrollRect>().content = content;
            var pool = go.AddComponent<ScrollPool>();
            // 100x100 cells in a 300-wide view with one column give three cells across, so cell 19
            // lies far outside the view at the start.
            pool.axis = ScrollPool.Axis.Horizontal; pool.size = new Vector2(100, 100); pool.colNum = 1;
            go.SetActive(true);
            var template = New("Cell");
            template.AddComponent<RectTransform>();
            pool.Init(20, template, (cell, i) => { });
            bool Shown(string name) => content.Cast<Transform>().Any(c => c.name == name && c.gameObject.activeSelf);
            Assert.True(Shown("0/0"));
            Assert.False(Shown("0/19"));
            pool.Locate(10);   // cell 10 at the view's left edge
            // Locating cell 10 at the left edge moves the content by 10 cells × 100 = 1000 to the
            // left.
            Assert.Equal(-1000f, content.anchoredPosition.x, 1);
            Assert.True(Shown("0/10"));
        }

        [Fact]
        public void TheWalkedDistanceIsKeptWholeAcrossStarts()
        {
            var pet = New("Pet");
            pet.AddComponent<Animator>();
            var walker = New("Walker").AddComponent<PlayerController>();
            walker.SetTarget(pet);
            Do("wait 0.1");
            walker.transform.localPosition += new Vector3(0.5f, 0, 0);
            Do("wait 0.1");
            // Moving 0.5 units counts as 50, so the counter runs at 100 per unit.
            Assert.Equal(50f, walker.walked, 1);
            var next = New("Walker2").AddComponent<PlayerController>();
            Do("wait 0.1");
            // A new controller starts at 50 rather than 0, so the total carries over from the
            // earlier instance.
            Assert.Equal(50f, next.walked, 1);
        }

        [Fact]
        public void AStarLocationPlayerRunsItsPetThroughTheFight()
        {
            var player = New("StarLocationPlayer").AddComponent<StarLocationPlayer>();
            player.frontGroup = player.gameObject.AddComponent<Canvas>();
            player.lineGroup = player.gameObject.AddComponent<CanvasGroup>();
            player.readySke = New("Ready").AddComponent<Spine.Unity.SkeletonGraphic>();
            player.fightSke = New("Fight").AddComponent<Spine.Unity.SkeletonGraphic>();
            player.slot = New("Slot");
            player.slotfx = New("Fx");
            var pet = New("Pet").AddComponent<Animator>();
            pet.transform.SetParent(player.slot.transform, false);
            // The wait lets the player's setup run before Fight starts.
            Do("wait 0.1");
            player.StartCoroutine(player.Fight(true, false));
            // After 2.7 s the pet is in its win state. About 3 s later it is back to idle, and the
            // slot has returned to its start position.
            Do("wait 2.7");
            Assert.Equal("win", pet.CurrentState);
            Do("wait 3");
            Assert.Equal("idle", pet.CurrentState);
            Assert.Equal(Vector3.zero, player.slot.transform.localPosition);
        }

        [Fact]
        public void AHoleLetsTapsThroughOpaquePixelsOnly()
        {
            var go = New("Hole");
            var image = go.AddComponent<Image>();
            var hole = go.AddComponent<Hole>();
            ((RectTransform)go.transform).sizeDelta = new Vector2(100, 100);
            go.transform.position = Vector3.zero;
            var tex = new Texture2D(4, 4);   // left half clear, right half opaque
            for (int y = 0; y < 4; y++) for (int x = 2; x < 4; x++) tex.SetPixel(x, y, Color.white);
            image.sprite = Sprite.Create(tex, new Rect(0, 0, 4, 4), Vector2.zero);
            // x = -30 lies 20% across the rect, which is column 0 of the 4-pixel sprite, on the
            // clear side. x = 30 lies 80% across, column 3, on the opaque side.
            Assert.True(hole.IsRaycastLocationValid(new Vector2(-30, 0), null));   // clear: blocks
            Assert.False(hole.IsRaycastLocationValid(new Vector2(30, 0), null));   // opaque: through
            Assert.True(hole.IsRaycastLocationValid(new Vector2(300, 0), null));   // outside
        }

        [Fact]
        public void ConvertTextShowsItsKeyWithLineBreaksAndTabs()
        {
            // A row whose text holds the escapes \n and \t, as the config tables write them.
            ConfigMain.TranslateN[9999] = new Config.TranslateN { id = 9999, key = "TEST_NT", zh_cn = "第一行\\n\\t第二行", zh_tc = "", en_us = "" };
            // Clears TranslateNMain's static dictionary so that the next lookup builds it again
            // and includes row 9999.
            typeof(TranslateNMain).GetField("m_dic", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, null);
            var go = New("Converted");
            // The key is set by reflection while the object is inactive, so it is already in place
            // when activation runs ConvertText.
            go.SetActive(false);
            go.AddComponent<Text>();
            var convert = go.AddComponent<ConvertText>();
            typeof(ConvertText).GetField("m_strTextKey", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(convert, "TEST_NT");
            go.SetActive(true);
            Do("wait 0.1");
            // The literal \n and \t in the row become a real newline and a real tab.
            Assert.Equal("第一行\n\t第二行", go.GetComponent<Text>().text);
        }
    }
}
