/*
 * Starts the app without a server in language 3, then checks the loading text caught as the
 * Loading scene unloads, the Game scene's canvases and a Lua command.
 */
using Xunit;
using static Game.Tests.TestGame;

namespace Game.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartShowsTheLoadingTextInTheLanguageOfServerPathsThenTheGameScene()
        {
            Start(language: 3);
            Assert.Equal("Checking for updates...", LoadingText);
            Assert.True(Logged("[lua] Game.OnStart"));
            Assert.Contains("CanvasPanel", Tree(""));
            Assert.Contains("CanvasForm", Tree(""));
            Do("lua print(1+1)");
            Assert.True(Logged("2"));
        }
    }
}
