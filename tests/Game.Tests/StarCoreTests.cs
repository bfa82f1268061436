/*
 * Plays the StarCore board through shell commands on fixed checkpoints and checks the score, step
 * counter, lose and reward broadcasts, belts, portals and stone skins. ShowBoard opens a
 * checkpoint with a step count, waits for the CHECKER_BOARD_INITIALIZED log and lets the
 * placeholder stones go. TapClosedStone clicks the first enabled stone whose skin is not opened,
 * and Text reads a label under Top. Tests also watch StarCoreGamePanel.turns and Process. As
 * WithServer subclasses, each test gets a fresh app and server.
 */
using System.Linq;
using Spine.Unity;
using UnityEngine;
using Xunit;
using static Game.Tests.TestGame;

namespace Game.Tests
{
    public class StarCoreTests : WithServer
    {
        const string Panel = "Canvas/CanvasPanel/StarCoreGame(Clone)";

        void ShowBoard(int checkpoint, int steps = 3)
        {
            Do($"call OriginalUtil.StarCoreGameShowSub Canvas/CanvasPanel 0 {checkpoint} false {steps} 3");
            Until(() => Logged("CHECKER_BOARD_INITIALIZED"));
            Do("wait 1.5");   // the placeholder stones go after a second
        }

        /// <summary>Taps a stone that is not opened yet ("_g" skins are opened).</summary>
        void TapClosedStone()
        {
            var stones = Player.Shell.Find(Panel + "/Map").transform.Cast<Transform>().Where(t => t.name == "Stone(Clone)").ToList();
            // n is the index among the Stone(Clone) children only, which is what the #n in the
            // click path counts.
            int n = stones.FindIndex(t => !t.GetComponent<SkeletonGraphic>().Skeleton.SkinName.EndsWith("_g") && t.GetComponent<UnityEngine.UI.Button>().enabled);
            Do($"click {Panel}/Map/Stone(Clone)#{n}");
        }

        /// <summary>
        /// Reads the first Text component found under the named Top child.
        /// </summary>
        static string Text(string name) => Player.Shell.Find(Panel + "/Top/" + name).GetComponentInChildren<UnityEngine.UI.Text>().text;

        [Fact]
        public void MovesOnAKnownBoardWinTheTierTheScoreReached()
        {
            ShowBoard(3);
            // Checkpoint 3 shows score over target, starting at 0 of 2, with the 3 steps ShowBoard
            // passes by default.
            Assert.Equal("0/2", Text("Score"));
            Assert.Equal("3", Text("Step"));
            TapClosedStone();
            Until(() => Text("Score") == "1/2");
            Assert.Equal("2", Text("Step"));
            // The first step is left to finish before the second tap.
            Do("wait 2");
            TapClosedStone();
            // Two taps reach score 2 with one step left, and the reward broadcast follows.
            Until(() => Logged("[lua] EventManager.Brocast UI_ACTIVE starCoreReward 2 3 0"));
            Assert.Equal("1", Text("Step"));
        }

        [Fact]
        public void ABoardReplacedMidStepLeavesNoStepBehind()
        {
            ShowBoard(2);
            TapClosedStone();
            // A non-empty Process means the step is still running when the board is replaced.
            Until(() => StarCoreGamePanel.Process.Count > 0);
            // Clearing the log makes ShowBoard wait for the new board's init line, not the one the
            // old board already logged.
            lock (Log) Log.Clear();
            ShowBoard(3);
            // The new board counts its own turns only (they time its NPCs).
            Assert.Equal("0", Do("call StarCoreGamePanel.turns"));
            TapClosedStone();
            Until(() => Text("Score") == "1/2");
            Until(() => Do("call StarCoreGamePanel.turns") == "1");
        }

        [Fact]
        public void RunningOutOfStepsLosesAndRespawnGivesThree()
        {
            // On checkpoint 4 a single tap uses up all 3 steps.
            ShowBoard(4);
            TapClosedStone();
            Until(() => Logged("[lua] EventManager.Brocast UI_ACTIVE starCoreLose"));
            Assert.Equal("0", Text("Step"));
            Do("call OriginalUtil.StarCoreRespawn");
            // Respawn sets the counter straight back to 3, with no wait.
            Assert.Equal("3", Text("Step"));
        }

        [Fact]
        public void BeltsMoveTheirRowAndPortalsStand()
        {
            ShowBoard(2);
            Assert.Contains("Portal(Clone)", Tree(Panel + "/Map"));
            var map = Player.Shell.Find(Panel + "/Map").transform;
            // The corner stone sits at (-440, 385) and the belt should carry it 110 units right,
            // to (-330, 385).
            var corner = map.Cast<Transform>().First(t => t.name == "Stone(Clone)" && t.localPosition == new Vector3(-440, 385));
            // Clicks the first stone in the lower half of the map, where y is below 0.
            Do($"click {Panel}/Map/Stone(Clone)#{map.Cast<Transform>().Where(t => t.name == "Stone(Clone)").ToList().FindIndex(t => t.localPosition.y < 0)}");
            Until(() => corner.localPosition == new Vector3(-330, 385));
            Assert.Contains("BeltRight(Clone) [SkeletonGraphic] skin=default anim=0:run2", Tree(Panel + "/Map"));
        }

        [Fact]
        public void AnOpenedStoneTakesNoStepAfterTheBeltsMove()
        {
            ShowBoard(2);
            TapClosedStone();
            Until(() => Do("call StarCoreGamePanel.turns") == "1");
            var steps = Text("Step");
            var stones = Player.Shell.Find(Panel + "/Map").transform.Cast<Transform>().Where(t => t.name == "Stone(Clone)").ToList();
            // Clicks a stone whose skin ends in "_g", which is already opened.
            Do($"click {Panel}/Map/Stone(Clone)#{stones.FindIndex(t => t.GetComponent<SkeletonGraphic>().Skeleton.SkinName.EndsWith("_g"))}");
            Do("wait 1");
            Assert.Equal(steps, Text("Step"));
        }

        [Fact]
        public void TheStonesCountTheFragmentsAnNpcDrops()
        {
            ConfigMain.StarCoreNpc[1].placeId = 2;   // the board's NPC drops a fragment
            // 20 steps, so the board cannot run out while the NPC acts.
            ShowBoard(1, 20);
            TapClosedStone();
            Until(() => Do("call StarCoreGamePanel.turns") == "1");
            Do("wait 1.5");
            // Ordering by x, then y, makes the skin list independent of the children's order.
            string Skins() => string.Join(",", Player.Shell.Find(Panel + "/Map").transform.Cast<Transform>().Where(t => t.name == "Stone(Clone)")
                .OrderBy(t => t.localPosition.x).ThenBy(t => t.localPosition.y).Select(t => t.GetComponent<SkeletonGraphic>().Skeleton.SkinName));
            var shown = Skins();
            Do("call StarCoreGamePanel.ResetStone");   // every skin from the board as it is now
            Assert.Equal(shown, Skins());
        }

        [Fact]
        public void CoinRetriesSpendWhenEnoughAndReportWhenShort()
        {
            SignIn();
            Do("call OriginalUtil.InitUserInfo");
            Until(() => DataMain.userInfo != null);
            // 100000 is more than alice holds, and the shortage text is already there when the
            // call returns, with no wait for a reply.
            Do("call DataMain.ConsumeCoin 1 Gold 100000 \"function() print('paid') end\"");
            Assert.Contains("金币不足", Tree("Canvas/Hint"));
            // A Star shortage opens the exchange UI instead of a box.
            Do("call DataMain.ConsumeCoin 1 Star 100000 \"function() print('paid') end\"");
            Assert.True(Logged("[lua] EventManager.Brocast UI_ACTIVE exchange"));
            Do("call DataMain.ConsumeCoin 1 Star 5 \"function() print('paid') end\"");
            Until(() => Logged("paid"));
            // 45 after paying 5, so alice had 50 stars.
            Assert.Equal(45, DataMain.GetCoin(CoinType.Star));
        }
    }
}
