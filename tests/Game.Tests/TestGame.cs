using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Player;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>Starts the app in the test process on a fresh copy of the Assets folder.</summary>
    public static class TestGame
    {
        public static readonly List<string> Log = new List<string>();
        public static string LoadingText;

        static void Copy(string from, string to)
        {
            Directory.CreateDirectory(to);
            foreach (var f in Directory.GetFiles(from)) File.Copy(f, Path.Combine(to, Path.GetFileName(f)), true);
            foreach (var d in Directory.GetDirectories(from)) Copy(d, Path.Combine(to, Path.GetFileName(d)));
        }

        /// <summary>A fresh start: serverpaths.txt gets the language and the server's port.</summary>
        public static void Start(int language = 1, int port = 1)
        {
            var dir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
            Copy(Path.Combine(AppContext.BaseDirectory, "Assets"), Path.Combine(dir, "Assets"));
            var host = "http://127.0.0.1:" + port;
            File.WriteAllLines(Path.Combine(dir, "Assets/StreamingAssets/config/serverpaths.txt"),
                new[] { host + "/api/", host + "/login/", language.ToString(), host + "/pay/" });
            Environment.SetEnvironmentVariable("GAME_DATA_PATH", Path.Combine(dir, "Assets"));
            Environment.SetEnvironmentVariable("GAME_PERSISTENT_PATH", Path.Combine(dir, "persistent"));
            Runtime.RealTimeScale = 0.1f;
            Shell.SettleSeconds = 0.3f;
            Log.Clear();
            LoadingText = null;
            UnityEngine.Debug.Sink = (t, m) => { lock (Log) Log.Add(m); };
            SceneManager.sceneUnloading -= Remember;
            SceneManager.sceneUnloading += Remember;
            Scenes.Start();
            Assert.True(Runtime.RunUntil(() => SceneManager.GetActiveScene().name == "Game", 10f));
            Runtime.Run(0.3f);
        }
        static void Remember(Scene s)
        {
            if (s.name == "Loading") LoadingText = Shell.Find("Canvas/LoadingText").GetComponent<UnityEngine.UI.Text>().text;
        }

        /// <summary>Runs a player command; fails the test on an error.</summary>
        public static string Do(string command)
        {
            var output = Shell.Execute(command);
            Assert.False(output.StartsWith("error:") || output.StartsWith("unknown") || output.StartsWith("nothing took"), command + " -> " + output);
            return output;
        }

        /// <summary>A Lua function from source, run in the main Lua state.</summary>
        public static LuaInterface.LuaFunction Lua(string source) => (LuaInterface.LuaFunction)Shell.Convert(source, typeof(LuaInterface.LuaFunction));

        /// <summary>Runs frames until the condition holds (at most 10 game seconds); fails the test otherwise.</summary>
        public static void Until(Func<bool> condition) => Assert.True(Runtime.RunUntil(condition, 10f));

        public static bool Logged(string text) { lock (Log) return Log.Any(l => l.Contains(text)); }
        public static string Tree(string path) => Shell.Tree(path);
    }
}
