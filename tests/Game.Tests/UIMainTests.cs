/*
 * Checks UIMain's message-box queue, the form stack and translated messages and fly texts. Each
 * test starts a fresh app without a server and drives it with shell call and click commands.
 * Results are read back through Tree on the Hint and CanvasForm canvases.
 */
using Xunit;
using static Game.Tests.TestGame;

namespace Game.Tests
{
    public class UIMainTests
    {
        const string Ok = "Canvas/Hint/MessageBox/Box/Buttons/OkBtn";

        [Fact]
        public void QueuedBoxesShowOneAfterTheOther()
        {
            Start();
            Do("call UIMain.ShowBox one");
            Do("call UIMain.ShowBox two \"function() print('ok two') end\"");
            Assert.Contains("\"one\"", Tree("Canvas/Hint"));
            // The first box, shown with no callback, has only an OK button.
            Assert.DoesNotContain("CancelBtn", Tree("Canvas/Hint"));
            Do("click " + Ok);
            Assert.Contains("\"two\"", Tree("Canvas/Hint"));
            Do("click " + Ok);
            Assert.True(Logged("ok two"));
            Assert.DoesNotContain("MessageBox", Tree("Canvas/Hint"));
        }

        [Fact]
        public void ClosingTheTopFormShowsTheOneBelow()
        {
            Start();
            Do("call UpgradeForm.Show 2 null");
            Do("call UpgradeForm.Show 3 null");
            // Only the top form is visible, and the one below it stays hidden until the top one
            // closes.
            Assert.DoesNotContain("\"2\"", Tree("Canvas/CanvasForm"));
            Assert.Contains("\"3\"", Tree("Canvas/CanvasForm"));
            Do("wait 2.1");
            Do("click Canvas/CanvasForm/UpgradeForm(Clone)/ScaleNode/OkBtn");
            Assert.Contains("\"2\"", Tree("Canvas/CanvasForm"));
        }

        [Fact]
        public void MessagesAndFlyTextsShowTranslatedText()
        {
            Start();
            Do("call UIMain.ShowMessage hi");
            Do("call UIMain.FlyStar 3");
            var hint = Tree("Canvas/Hint");
            Assert.Contains("\"hi\"", hint);
            // FlyStar 3 shows the translated star text followed by +3.
            Assert.Contains("星星 +3", hint);
            // A key missing from the table shows as itself.
            Assert.Equal("NO_SUCH_KEY", Do("call TranslateNMain.T NO_SUCH_KEY"));
            // After 2.5 s of game time, both the message and the fly text are gone.
            Do("wait 2.5");
            Assert.DoesNotContain("Message", Tree("Canvas/Hint"));
        }
    }
}
