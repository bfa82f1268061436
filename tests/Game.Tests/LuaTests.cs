/*
 * Checks the bridge between C# and Lua, with no test server. The constructor starts a fresh game,
 * and each test runs Lua through the shell's "lua" command and C# members through "call", then
 * looks for the printed output in the log. The tests cover wrapped members of bound classes,
 * argument type errors, C# calls reaching Lua event functions, drag and pointer handlers written
 * in Lua, and the FileUtils file helpers.
 */
using System.IO;
using UnityEngine;
using Xunit;
using static Game.Tests.TestGame;

namespace Game.Tests
{
    public class LuaTests
    {
        public LuaTests() { Start(); }

        [Fact]
        public void WrapsReachTheBoundClasses()
        {
            var fx = Player.Shell.Find("MapMain/Room/camera", true).GetComponent<CameraChanageEffect>();
            // Puts the component into the Lua state as the global fx, so the Lua chunk below can
            // read and set it.
            LuaClient.GetMainState()["fx"] = fx;
            Do("lua print('blur', fx.BlurAmount); fx.BlurAmount = 0.25; print(tostring(fx) == tostring(fx), fx == fx)");
            Assert.Equal(0.25f, fx.BlurAmount);
            // Lua's print separates its arguments with tabs. The first read shows the starting
            // BlurAmount of 0.5, before the chunk sets it to 0.25.
            Assert.True(Logged("blur\t0.5"));
            Assert.True(Logged("true\ttrue"));
            // No StarCoreGamePanel has been created, so its static instance reaches Lua as nil.
            Do("lua print(StarCoreGamePanel.instance == nil)");
            Assert.True(Logged("true"));

            // A wrong argument type is a Lua error, caught by the caller.
            Do("lua local ok, err = pcall(StarCoreGamePanel.SubShow, 'x', 1, 2, true, 0, 0); print('caught', ok, err)");
            // pcall keeps the error inside Lua; its message names the argument index and the
            // expected Transform type.
            Assert.True(Logged("bad argument #1 (UnityEngine.Transform expected, got string)"));
            // Outside pcall, assigning a string to the float member makes Execute return the error
            // text, starting with "error: LuaException".
            Assert.StartsWith("error: LuaException", Player.Shell.Execute("lua fx.BlurAmount = 'much'"));
        }

        [Fact]
        public void CallMethodReachesLuaOrLogsTheMiss()
        {
            // The first call reaches the game's own EventManager, whose Brocast shows up in the
            // log with the [lua] prefix.
            Do("call QuestMain.Do Merge 1");
            Assert.True(Logged("[lua] EventManager.Brocast DO_TASK_BY_TARGET"));
            // Replacing the global EventManager with a printing table exposes the exact arguments:
            // Merge maps to target 1016, and CostGold to 1003 with its extra arguments 30 and 2
            // passed through.
            Do("lua EventManager = {Brocast = function(...) print('heard', ...) end}");
            Do("call QuestMain.Do Merge 1");
            Assert.True(Logged("heard\tDO_TASK_BY_TARGET\t1016"));
            Do("call QuestMain.Do CostGold 30 2");
            Assert.True(Logged("heard\tDO_TASK_BY_TARGET\t1003\t30\t2"));
        }

        [Fact]
        public void LuaHandlersGetPointerAndDragEvents()
        {
            Do("call PanelManager.CreatePanel MainMenu null");
            Do("lua MainMenuPanel = {OnDrag = function(e) print('module drag') end}");
            Do("call LuaDragHandler.SetLuaScript \"function(e) print('drag fn') end\" \"function(e) print('begin fn') end\" \"function(e) print('end fn') end\"");
            // The name Taps is given before the Lua table exists, so the click still printing
            // "tapped" shows that the name is looked up when the event arrives.
            Do("call LuaPointerHandler.SetLuaName Taps");
            Do("lua Taps = {OnPointerClick = function(e) print('tapped') end}");
            Do("drag MainMenuPanel 30 0");
            // One drag must reach both the module table's OnDrag and the three functions passed as
            // source strings.
            Assert.True(Logged("module drag") && Logged("drag fn") && Logged("begin fn") && Logged("end fn"));
            Do("click MainMenuPanel");
            Assert.True(Logged("tapped"));
        }

        [Fact]
        public void FileUtilsWriteReadAndSearch()
        {
            var dir = Path.Combine(Application.persistentDataPath, "lua-files");
            Do($"call FileUtils.writeAllText {dir}/a/one.txt hello");
            Do($"call FileUtils.writeAllText {dir}/a/two.txt world");
            Assert.Equal("hello", Player.Shell.Execute($"call FileUtils.readAllText {dir}/a/one.txt"));
            // searchFiles returns the matching paths joined by commas, so the two .txt files give
            // two parts.
            Assert.Equal("2", Player.Shell.Execute($"call FileUtils.searchFiles {dir}/a *.txt").Split(',').Length.ToString());
            Do($"call FileUtils.deleteFile {dir}/a/one.txt");
            // The C# bool comes back through the shell as "False".
            Assert.Equal("False", Player.Shell.Execute($"call FileUtils.exists {dir}/a/one.txt"));
        }
    }
}
