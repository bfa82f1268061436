/*
 * Checks the ladder panel against the test server by driving the game with shell commands and
 * reading the text dump of the Canvas/CanvasPanel tree. The constructor signs in and loads user
 * info before every test. Each test then opens the panel and checks one thing: the listed players
 * and sites and the watch request, moving to another region through the drop-down, empty lists and
 * a site without a holder, or closing back to the main menu. The assertions match literal
 * fragments of the dump, such as name, component type and quoted text, so renaming a UI object or
 * changing its text breaks them.
 */
using System.Linq;
using Xunit;
using static Game.Tests.TestGame;

namespace Game.Tests
{
    public class LadderTests : WithServer
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test starts signed in with
        /// DataMain.userInfo already set.
        /// </summary>
        public LadderTests()
        {
            SignIn();
            Do("call OriginalUtil.InitUserInfo");
            Until(() => DataMain.userInfo != null);
        }

        [Fact]
        public void TheLadderListsThePlayersAndSitesAroundThePlayer()
        {
            Do("call OriginalUtil.LadderPanelShow");
            // The rows fill in only after the ranking request answers, so the tree is read once
            // the player name alice appears in it.
            Until(() => Tree("Canvas/CanvasPanel").Contains("\"alice\""));
            var tree = Tree("Canvas/CanvasPanel");
            Assert.Contains("City [Text] \"深圳\"", tree);
            Assert.Contains("Rank [Text] \"25\"", tree);
            Assert.Contains("SiteName [Text] \"星址3\"", tree);
            // The request log holds entries of the form "METHOD path", so this confirms the region
            // ranking was actually requested.
            Assert.Contains("GET api/ranks/region", server.State.RequestLog());

            // The second site is being fought over: watching it asks for its holder.
            Until(() => Tree("Canvas/CanvasPanel").Contains("WatchBtn"));
            Do("click WatchBtn");
            // server.Watches records each watch request: exactly one is expected, naming the
            // holder of the contested site and the signed-in player, uid 1001, as watcher.
            Until(() => server.Watches.Count == 1);
            Assert.Equal("r4403-10", server.Watches[0].holder);
            Assert.Equal("1001", server.Watches[0].watcher);
        }

        [Fact]
        public void TheRegionDropDownLeadsToAnEmptyRegion()
        {
            Do("call OriginalUtil.LadderPanelShow");
            Do("click DropDown");
            Until(() => Tree("Canvas/CanvasPanel").Contains("\"广东\""));
            // Clicking the first region entry, after the province name shows, replaces the list
            // with that province's cities.
            Do("click Canvas/CanvasPanel/LadderPanel(Clone)/DropDownList/Region(Clone)");
            Until(() => Tree("Canvas/CanvasPanel").Contains("\"广州\""));
            // The city's position among the same-named Region(Clone) siblings is found from its
            // Text, so the #n suffix on the next path picks it without a hard-coded index.
            var regions = Player.Shell.Find("Canvas/CanvasPanel/LadderPanel(Clone)/DropDownList").transform.Cast<UnityEngine.Transform>().Where(r => r.name == "Region(Clone)").ToList();
            int guangzhou = regions.FindIndex(r => r.GetComponentInChildren<UnityEngine.UI.Text>().text == "广州");
            Do($"click Canvas/CanvasPanel/LadderPanel(Clone)/DropDownList/Region(Clone)#{guangzhou}");
            Until(() => Tree("Canvas/CanvasPanel").Contains("City [Text] \"广州\""));
            // A region with no ranked sites shows the NoStarLocation hint and no LadderPanelItem
            // rows.
            Until(() => Tree("Canvas/CanvasPanel").Contains("NoStarLocation"));
            Assert.DoesNotContain("LadderPanelItem", Tree("Canvas/CanvasPanel"));
        }

        [Fact]
        public void AnEmptyNoviceLadderAndASiteWithNoHolderStillShow()
        {
            // A novice in a region where nobody is ranked: no error, the hint shows.
            NoviceApproachManager.IsNovice = true;
            // The region code 4401 and a city name are passed straight to LadderPanel.Show,
            // skipping the drop-down.
            Do("call LadderPanel.Show 4401 广州");
            Until(() => Tree("Canvas/CanvasPanel").Contains("NoStarLocation"));
            Do("wait 0.5");
            // After half a second, any logged text containing "Exception" fails the test, so the
            // empty novice ladder must not throw.
            Assert.False(Logged("Exception"));
            // IsNovice is a static flag and would carry over into the later part of this test, so
            // it is reset here.
            NoviceApproachManager.IsNovice = false;

            // A site with no holder: its row shows the site and hides the holder's card.
            Do("call OriginalUtil.LadderPanelShow");
            Until(() => Tree("Canvas/CanvasPanel").Contains("SiteName [Text] \"星址3\""));
            // Only rows whose starGo is active show a site, so the first of those is taken to test
            // SetStar.
            var row = Player.Shell.Find("Canvas/CanvasPanel").GetComponentsInChildren<LadderPanelItem>().First(r => r.starGo.activeSelf);
            // Passing null for both holder arguments is the case under test: the site name must
            // still show and the holder card must stay hidden.
            row.SetStar(new StarLocationInfo { name = "空星址", status = 1 }, null, null);
            Do("wait 0.1");
            Assert.Equal("空星址", row.starNameTxt.text);
            Assert.False(row.winnerGo.activeSelf);
        }

        [Fact]
        public void ClosingTheLastPanelGoesBackToTheMainMenu()
        {
            Do("call OriginalUtil.LadderPanelShow");
            Do("click CloseBtn");
            // Closing the only open panel broadcasts UI_ACTIVE mainMenu through the Lua event
            // manager, which the log shows with the [lua] prefix.
            Assert.True(Logged("[lua] EventManager.Brocast UI_ACTIVE mainMenu"));
            Assert.DoesNotContain("LadderPanel", Tree("Canvas/CanvasPanel"));
        }
    }
}
