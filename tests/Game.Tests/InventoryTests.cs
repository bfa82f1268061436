/*
 * Drives the inventory form for alice against the server. The constructor signs in, loads items
 * and user info, opens the form and waits for "6/30" in the bag space. Layout and Icons locate a
 * school's slots and the sprite names shown in them, and Do("drag …") lifts an item when moved
 * sideways. The tests cover listing and tooltips, fusion and its star cost, lifting and dropping,
 * discarding and enlarging the bag, and flagging new items. Each test reads the server's copy of
 * alice (Items, Coins, RequestLog) to confirm the change reached it.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Game.Tests.TestGame;

namespace Game.Tests
{
    public class InventoryTests : WithServer
    {
        const string Form = "Canvas/CanvasForm/InventoryForm(Clone)";
        static string Layout(string school) => $"{Form}/Main/Artifacts/Layout/{school}/Content";
        /// <summary>
        /// Returns the sprite names of the Icon images that have a sprite, in hierarchy order.
        /// Empty slots are left out.
        /// </summary>
        static string[] Icons(string path) => Player.Shell.Find(path).GetComponentsInChildren<UnityEngine.UI.Image>().Where(i => i.name == "Icon" && i.sprite != null).Select(i => i.sprite.name).ToArray();

        public InventoryTests()
        {
            SignIn();
            Do("call OriginalUtil.InitUserInfo");
            Do("call DataMain.InitSocket");
            Until(() => DataMain.items != null && DataMain.userInfo != null);
            Do("call OriginalUtil.InventoryFormShow");
            Until(() => Tree(Form + "/Main/BagSpace").Contains("6/30"));
        }

        [Fact]
        public void ItemsAreListedBySchoolWithTheirTooltip()
        {
            Assert.Equal(new[] { "item_10002", "item_10001" }, Icons(Layout("Gold")));
            Assert.Equal(new[] { "item_10003" }, Icons(Layout("Wood")));
            Assert.Empty(Icons(Layout("Fire")));
            // Fire has no items but still shows its 6 slots.
            Assert.Equal(6, Player.Shell.Find(Layout("Fire")).transform.childCount);
            Do("click TreasureTab");
            Assert.Equal(new[] { "item_10101", "item_10102" }, Icons(Form + "/Main/Treasure/Scroll/Content"));
            // Two treasures are shown in 30 slots.
            Assert.Equal(30, Player.Shell.Find(Form + "/Main/Treasure/Scroll/Content").transform.childCount);
            Do("click ArtifactTab");
            Do($"click {Layout("Wood")}/Slot(Clone)#0");
            var tip = Tree(Form + "/Tooltip");
            Assert.Contains("Name [Text] \"木法器1\"", tip);
            Assert.Contains("Rarity [Text] \"精良\"", tip);
            Assert.Contains("Grade [Text] \"1级\"", tip);
        }

        [Fact]
        public void AFusionReplacesBothItemsAndSpendsStars()
        {
            // Too few stars: the merge is not sent.
            DataMain.userInfo.coins.First(c => c[0] == 3)[1] = 5;
            // A sideways drag of -150 lifts the water artifact and drops it on the first wood
            // slot, which opens the fusion dialog.
            Do($"drag {Layout("Water")}/Slot(Clone)#0 -150 0 {Layout("Wood")}/Slot(Clone)#0");
            Do("click FuseBtn");
            Assert.Contains("星魂不足", Tree("Canvas/Hint"));
            Do($"click {Form}/Fusion/Dialog/CloseBtn");
            DataMain.userInfo.coins.First(c => c[0] == 3)[1] = 50;

            // Water supports Wood: the water artifact goes onto the wood one.
            Do($"drag {Layout("Water")}/Slot(Clone)#0 -150 0 {Layout("Wood")}/Slot(Clone)#0");
            Assert.Contains("BeforeHype [Text] \"40\"", Tree(Form + "/Fusion"));
            Assert.Contains("AfterHype [Text] \"50\"", Tree(Form + "/Fusion"));
            Do("click FuseBtn");
            Until(() => Tree("Canvas/Hint").Contains("合成成功"));
            Until(() => Tree(Layout("Wood")).Contains("\"+1\""));
            Assert.Empty(Icons(Layout("Water")));
            Assert.Equal(40, alice.Coins.First(c => c[0] == 3)[1]);
            // The server logs one merge request, so the attempt with too few stars never went out.
            Assert.Single(server.State.RequestLog(), r => r == "POST api/items/merge");
        }

        [Fact]
        public void OnlyALiftedItemIsDroppedOnWhatIsUnderIt()
        {
            // Dragged up and down, the list scrolls: nothing is discarded.
            Do($"drag {Layout("Water")}/Slot(Clone)#0 0 -150 {Form}/Main/Recycle");
            // A vertical drag scrolls the list, so the discard dialog stays inactive.
            Assert.False(Player.Shell.Find(Form + "/Main/Discard", true).activeSelf);
            // Lifted onto an empty slot: the drag ends.
            Do($"drag {Layout("Water")}/Slot(Clone)#0 -150 0 {Layout("Fire")}/Slot(Clone)#0");
            Assert.False(InventoryForm.instance.isdrag);

            // While lifted, the water artifacts flash and the other schools darken; let go over
            // nothing, the item is whole again.
            var slot = Player.Shell.Find($"{Layout("Water")}/Slot(Clone)#0");
            // Sends the drag events by hand so the state can be checked while the item is still
            // lifted.
            var e = new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current) { pointerEnter = slot, position = new Vector2(500, 500) };
            UnityEngine.EventSystems.ExecuteEvents.Execute(slot, e, UnityEngine.EventSystems.ExecuteEvents.beginDragHandler);
            e.position -= new Vector2(150, 0);
            UnityEngine.EventSystems.ExecuteEvents.Execute(slot, e, UnityEngine.EventSystems.ExecuteEvents.dragHandler);
            Assert.Contains("Flash [Image]", Tree(Layout("Water")));
            Assert.Contains("Dark [Image]", Tree(Layout("Wood")));
            Assert.DoesNotContain("Flash [Image]", Tree(Layout("Wood")));
            // With pointerEnter set to null, the drag ends over nothing.
            e.pointerEnter = null;
            UnityEngine.EventSystems.ExecuteEvents.Execute(slot, e, UnityEngine.EventSystems.ExecuteEvents.endDragHandler);
            Assert.False(InventoryForm.instance.isdrag);
            // The icon's alpha is back to 1, so the item shows whole again.
            Assert.Equal(1f, slot.GetComponent<ItemSlot>().itemIcon.color.a);
        }

        [Fact]
        public void ADiscardRemovesTheItemAndTheBagGrows()
        {
            Do($"drag {Layout("Gold")}/Slot(Clone)#1 -150 0 {Form}/Main/Recycle");
            Do($"click {Form}/Main/Discard/ConfirmBtn");
            Until(() => Tree("Canvas/Hint").Contains("丢弃成功"));
            Until(() => Icons(Layout("Gold")).Length == 1);
            // The server now holds 5 items, one fewer than the 6 in "6/30".
            Assert.Equal(5, alice.Items.Count);

            Do("click BagSpaceBtn");
            Assert.Contains("Cost [Text] \"20\"", Tree(Form + "/Main/BagSpaceDialog"));
            Do($"click {Form}/Main/BagSpaceDialog/ConfirmBtn");
            // Buying bag space for a cost of 20 raises the capacity from 30 to 40.
            Until(() => Tree(Form + "/Main/BagSpace").Contains("5/40"));
            Assert.Equal(30, alice.Coins.First(c => c[0] == 3)[1]);
        }

        [Fact]
        public void AnItemArrivingAfterTheFirstListIsFlaggedNew()
        {
            // Copies the first item's fields and changes its id, conf and school. The test then
            // looks for it under Earth.
            var item = new Dictionary<string, object>(alice.Items[0]) { ["id"] = "1001-9", ["conf"] = 10009, ["school"] = 5 };
            alice.Items.Add(item);
            Do("call DataMain.RefreshItems");
            Until(() => DataMain.newItems.Count == 1);
            Assert.Equal("1001-9", DataMain.newItems[0].id);
            Until(() => Tree(Layout("Earth")).Contains("NewDot"));
            Do($"click {Layout("Earth")}/Slot(Clone)#0");
            // Clicking the new item's slot clears the new list.
            Assert.Empty(DataMain.newItems);
        }
    }
}
