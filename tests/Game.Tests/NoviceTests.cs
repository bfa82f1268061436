/*
 * Tests the novice guide. The constructor signs in and turns novice mode on, tests jump to a step
 * with SetGuide, and they read the dialogue from the Canvas/Plot tree and the mask and arrows from
 * Canvas/Novice. ThroughTheGreeting goes from step 1, through two Next clicks, to the question of
 * whether to take the tour.
 */
using Xunit;
using static Game.Tests.TestGame;

namespace Game.Tests
{
    public class NoviceTests : WithServer
    {
        public NoviceTests()
        {
            SignIn();
            Do("call NoviceApproachManager.IsNovice true");
        }

        static string Plot => Tree("Canvas/Plot");

        void ThroughTheGreeting()
        {
            Do("call NoviceApproachManager.SetGuide 1");
            Assert.Contains("养成师，欢迎来到萌兽星球", Plot);
            Do("click Next");
            Assert.Contains("这是我们萌兽的家园", Plot);
            Do("click Next");
            Assert.Contains("需要我为您介绍萌兽世界嘛", Plot);
        }

        [Fact]
        public void AStepWaitsForItsOwnComplete()
        {
            ThroughTheGreeting();
            // Option0 accepts the tour, and five Next clicks bring the guide to step 4, which
            // waits with a horizontal arrow.
            Do("click Option0");
            for (int i = 0; i < 5; i++) Do("click Next");
            Assert.Equal("4", Player.Shell.Execute("call NoviceApproachManager.GuideIndex"));
            Assert.Contains("ArrowH", Tree("Canvas/Novice"));
            // Completing a different step id, here 9, must leave the guide at step 4, and only
            // Complete 4 moves it on to 5.
            Do("call NoviceApproachManager.Complete 9");
            Assert.Equal("4", Player.Shell.Execute("call NoviceApproachManager.GuideIndex"));
            Do("call NoviceApproachManager.Complete 4");
            Assert.Equal("5", Player.Shell.Execute("call NoviceApproachManager.GuideIndex"));
            Assert.Contains("传说“星核”中藏着", Plot);
        }

        [Fact]
        public void TheLadderStepMasksTheFightButton()
        {
            Do("call OriginalUtil.InitUserInfo");
            Until(() => DataMain.userInfo != null);
            Do("call NoviceApproachManager.SetGuide 23");
            Do("call OriginalUtil.LadderPanelShow");
            Until(() => Player.Shell.Find("FightBtn") != null);   // the ladder has answered, as a reader's pace allows
            Do("click Next");
            Do("click Next");
            // Two Next clicks lead into step 24, and the short wait lets the hole reach its place
            // before it is measured.
            Until(() => Tree("Canvas/Novice").Contains("sprite=210"));
            Do("wait 0.2");
            // Step 24's child path leads through the ladder's first site to its fight button.
            var hole = Player.Shell.Find("Canvas/Novice/Hole").transform.position;
            // The hole's world position must match the fight button's within 0.01.
            Assert.True(UnityEngine.Vector3.Distance(Player.Shell.Find("FightBtn").transform.position, hole) < 0.01f, "the hole is at " + hole);
        }

        [Fact]
        public void TheBagStepMasksTheFirstFireSlotBeforeTheItemsAnswer()
        {
            Do("call OriginalUtil.InitUserInfo");
            Do("call DataMain.InitSocket");
            Until(() => DataMain.items != null);
            Do("call PanelManager.CreatePanel MainMenu null");
            Do("call NoviceApproachManager.SetGuide 31");
            Do("wait 0.5");
            // Unthrottled frames: the form's first frames pass before items/query answers.
            Do("call Runtime.RealTimeScale 0");
            Do("call OriginalUtil.InventoryFormShow");
            Do("call Runtime.RealTimeScale 1");
            Until(() => Logged("artifact:"));
            // The first frames of the form run while the fire slot list may still be empty, and
            // they must not index into it.
            Assert.False(Logged("ArgumentOutOfRangeException"));
            var hole = Player.Shell.Find("Canvas/Novice/Hole").transform;
            var slot = Player.Shell.Find("Canvas/CanvasForm/InventoryForm(Clone)/Main/Artifacts/Layout/Fire/Content").transform.GetChild(0).position;
            // TransformPoint(15, −100, 0) minus the parent's position turns that local offset into
            // a world vector, so the hole is expected 15 right and 100 down from the first slot,
            // in the parent's units.
            var expected = slot + hole.parent.TransformPoint(15, -100, 0) - hole.parent.position;
            Assert.True(UnityEngine.Vector3.Distance(expected, hole.position) < 0.01f, "the hole is at " + hole.position + ", the slot at " + slot);
        }

        [Fact]
        public void ASecondChoiceAnswersOnlyItsOwnPrompt()
        {
            var answers = new System.Collections.Generic.List<string>();
            // The ids are counted from 1, so Option1 answers 2 and Option0 answers 1.
            PlotManager.instance.ShowChooseConversation("first?", new[] { "yes", "no" }, id => answers.Add("first " + id));
            Do("click Option1");
            PlotManager.instance.ShowChooseConversation("second?", new[] { "yes", "no" }, id => answers.Add("second " + id));
            Do("click Option0");
            // The first prompt's callback must fire only once, and the second click must reach
            // only the second prompt's callback.
            Assert.Equal(new[] { "first 2", "second 1" }, answers);
        }

        [Fact]
        public void DecliningTheTourSavesItAsFinished()
        {
            ThroughTheGreeting();
            Do("click Option1");
            Until(() => Logged("[lua] EventManager.Brocast CHECK_SIGNIN"));
            // Declining the tour saves the novice progress value 10000 on the server and turns
            // novice mode off.
            Assert.Equal(10000, alice.NoviceConf);
            Assert.Equal("False", Player.Shell.Execute("call NoviceApproachManager.IsNovice"));
            Assert.Contains("好吧，那你自己探索喔", Plot);
        }
    }
}
