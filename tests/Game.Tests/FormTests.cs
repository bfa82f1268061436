/*
 * Checks two forms with a signed-in player: the charity form's count, replay button, link and
 * music, and the upgrade form's delayed OK. UpdateProgressTests checks that the loading screen
 * extracts files on a first start in language 3 and moves nothing on a restart that keeps the
 * data.
 */
using UnityEngine;
using Xunit;
using static Game.Tests.TestGame;

namespace Game.Tests
{
    public class FormTests : WithServer
    {
        [Fact]
        public void TheCharityFormShowsTheCountAndReplaysTheVideo()
        {
            SignIn();
            SoundMain.instance.IsOpenBgMusic = true;
            // Background music counts as playing when any AudioSource exists.
            static bool Music() => Object.FindObjectsOfType<AudioSource>().Length > 0;
            Do("call AnimalCharityForm.Show");
            Until(() => Tree("Canvas/CanvasForm").Contains("\"1314\""));
            Assert.DoesNotContain("Replay", Tree("Canvas/CanvasForm"));
            // Replay appears only once the video has run about ten seconds.
            Do("wait 10.2");
            Assert.Contains("Replay", Tree("Canvas/CanvasForm"));
            Do("click Replay");
            Assert.DoesNotContain("Replay", Tree("Canvas/CanvasForm"));
            Do("click OpenURL");
            Assert.EndsWith("page_id=20628", Application.OpenedURLs[Application.OpenedURLs.Count - 1]);
            Assert.False(Music());   // the video plays alone
            Do("click CloseBtn");
            Assert.DoesNotContain("AnimalCharityForm", Tree("Canvas/CanvasForm"));
            Assert.True(Music());
        }

        [Fact]
        public void UpgradeOkWaitsTwoSecondsThenRunsTheCallbackOnce()
        {
            Do("call UpgradeForm.Show 7 \"function() print('upgraded') end\"");
            Assert.Contains("\"7\"", Tree("Canvas/CanvasForm"));
            Assert.Contains("OkBtn [Image, Button] (disabled)", Tree("Canvas/CanvasForm"));
            // A click before the two seconds have passed does nothing.
            Do("click OkBtn");
            Assert.False(Logged("upgraded"));
            Do("wait 2");
            Do("click OkBtn");
            Assert.Single(Log.FindAll(l => l == "upgraded"));
            Assert.DoesNotContain("UpgradeForm", Tree("Canvas/CanvasForm"));
        }
    }

    public class UpdateProgressTests
    {
        [Fact]
        public void AFirstStartExtractsTheFilesWithProgressInTheLanguage()
        {
            Start(language: 3);
            Assert.Equal(1f, LoadingBar);
            Assert.Contains("Extracting resources (no data used)", LoadingTree);
            var count = System.Text.RegularExpressions.Regex.Match(LoadingTree, "\"(\\d+)/(\\d+)\"");
            // "done/total" with equal numbers means the extraction finished.
            Assert.Equal(count.Groups[1].Value, count.Groups[2].Value);

            Start(language: 3, keepData: true);  // already extracted: nothing moves
            Assert.Equal(0f, LoadingBar);
        }
    }
}
