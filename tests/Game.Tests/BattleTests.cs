/*
 * Drives the game through player commands against a test server. Each test signs in, loads user
 * data and the socket, opens a ready form for one site, then checks the icons its slots and rows
 * show and what the Fight or reward button sends. Icons reads the sprite name of every Image named
 * Icon under a path, so each asserted string lists the items in the order they appear on screen.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Game.Tests.TestGame;

namespace Game.Tests
{
    public class BattleTests : WithServer
    {
        const string Site = "{\"id\":\"s4403-3\",\"name\":\"site3\"}";
        const string Form = "Canvas/CanvasForm/StarLocationReadyForm(Clone)";

        public BattleTests()
        {
            SignIn();
            Do("call OriginalUtil.InitUserInfo");
            Do("call DataMain.InitSocket");
            // Each test starts only once both items and userInfo are filled, so the forms below
            // have an inventory to show.
            Until(() => DataMain.items != null && DataMain.userInfo != null);
        }

        void ShowAndQuickFill()
        {
            Do("call StarLocationReadyForm.Show " + Site);
            // The slots are made when the inventory answers; quick fill needs it.
            Until(() => Tree(Form).Contains("Slot(Clone)"));
            Do("wait 0.5");
            Do("click QuickBtn");
        }

        /// <summary>
        /// A child Image with no sprite adds an empty entry between commas, so a missing icon still
        /// changes the string an assertion compares.
        /// </summary>
        static string Icons(string path) => string.Join(",", Player.Shell.Find(path).GetComponentsInChildren<UnityEngine.UI.Image>().Where(i => i.name == "Icon").Select(i => i.sprite?.name));

        [Fact]
        public void TheRewardRowTakesTheBestArtifactOfEachSchool()
        {
            Do("call StarLocReadyForm.Show " + Site);
            Until(() => Tree("Canvas/CanvasForm").Contains("Slot(Clone)"));
            // School 1 has two artifacts: the better one (10002) is taken; schools 4 and 5 have none.
            Assert.Equal("item_10002,item_10003,item_10005", Icons("Canvas/CanvasForm/StarLocReadyForm(Clone)/Window/Body/Rewards"));
            Do("click RewardBtn");
            Assert.True(Logged("[lua] EventManager.Brocast STARLOC_JOIN s4403-3 1001-2,1001-3,1001-4,"));
        }

        [Fact]
        public void QuickFillsTheSlotsAndFightSendsThem()
        {
            ShowAndQuickFill();
            Assert.Equal("item_10002,item_10003,item_10005,item_10101,item_10102", Icons(Form + "/Slots"));

            // Taking one back returns it to its school's list, and a drag puts it in again.
            Do($"click {Form}/Slots/Slot0/SlotP(Clone)");
            Assert.DoesNotContain("SlotP", Tree(Form + "/Slots/Slot0"));
            Assert.Contains("item_10002", Icons(Form + "/Elements/Gold"));
            // The drop target is Slot0/0; after the drag, the five icons match the first quick
            // fill again.
            Do($"drag {Form}/Elements/Gold/Content/Slot(Clone)#0 -150 0 {Form}/Slots/Slot0/0");
            Assert.Equal("item_10002,item_10003,item_10005,item_10101,item_10102", Icons(Form + "/Slots"));

            Do("click FightBtn");
            Until(() => server.Joins.Count == 1);
            Assert.Equal(new[] { "1001-2", "1001-3", "1001-4", "1001-5", "1001-6" }, server.Joins[0].items);
            // Once the five items are sent, the inventory holds only 1001-1, the one item that was
            // not chosen.
            Until(() => DataMain.items.Count == 1);
            Assert.Equal("1001-1", DataMain.items[0].id);
        }

        [Fact]
        public void QuickFillTakesWhatTheSlotsShow()
        {
            // Only gold artifacts, and a third treasure.
            alice.Items.RemoveAll(i => (int)i["conf"] == 10003 || (int)i["conf"] == 10005);
            // The copy keeps every other key of the last item, so the new treasure differs only in
            // id and conf.
            alice.Items.Add(new System.Collections.Generic.Dictionary<string, object>(alice.Items.Last()) { ["id"] = "1001-7", ["conf"] = 10103 });
            ShowAndQuickFill();
            Assert.Equal("item_10002,item_10001,item_10101,item_10102", Icons(Form + "/Slots"));

            // The second treasure taken back by hand goes behind the third; a quick fill takes the scroll's order.
            Do($"click {Form}/Slots/Slot4/SlotP(Clone)");
            Do("click QuickBtn");
            Assert.EndsWith("item_10103,item_10102", Icons(Form + "/Slots"));
            Do("click FightBtn");
            Until(() => server.Joins.Count == 1);
            // The sent items are sorted first, so this checks only which items went, not their
            // order.
            Assert.Equal(new[] { "1001-1", "1001-2", "1001-6", "1001-7" }, server.Joins[0].items.OrderBy(i => i));
        }
    }
}
