using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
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
        public static string LoadingText, LoadingTree;
        public static float LoadingBar;

        static void Copy(string from, string to)
        {
            Directory.CreateDirectory(to);
            foreach (var f in Directory.GetFiles(from)) File.Copy(f, Path.Combine(to, Path.GetFileName(f)), true);
            foreach (var d in Directory.GetDirectories(from)) Copy(d, Path.Combine(to, Path.GetFileName(d)));
        }

        /// <summary>A fresh start: serverpaths.txt gets the language and the server's port.</summary>
        static string dir;
        public static void Start(int language = 1, int port = 1, bool keepData = false)
        {
            if (!keepData || dir == null) dir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
            Copy(Path.Combine(AppContext.BaseDirectory, "Assets"), Path.Combine(dir, "Assets"));
            var host = "http://127.0.0.1:" + port;
            File.WriteAllLines(Path.Combine(dir, "Assets/StreamingAssets/config/serverpaths.txt"),
                new[] { host + "/api/", host + "/login/", language.ToString(), host + "/pay/", host + "/tiles" });
            Environment.SetEnvironmentVariable("GAME_DATA_PATH", Path.Combine(dir, "Assets"));
            Environment.SetEnvironmentVariable("GAME_PERSISTENT_PATH", Path.Combine(dir, "persistent"));
            Runtime.RealTimeScale = 0.1f;
            Input.GpsFix = null;
            Input.location.Stop();
            Shell.SettleSeconds = 0.3f;
            lock (Log) Log.Clear();
            LoadingText = null;
            UnityEngine.Debug.Sink = (t, m) => { lock (Log) Log.Add(m); };
            SceneManager.sceneUnloading -= Remember;
            SceneManager.sceneUnloading += Remember;
            Runtime.Reset();
            ResetStatics();
            Scenes.Start();
            Until(() => SceneManager.GetActiveScene().name == "Game");
            Runtime.Run(0.3f);
        }
        static Dictionary<FieldInfo, object> initial;

        /// <summary>The game's static state as a new process has it: each static field gets its
        /// first value again (a collection a new empty one; an object that is not a collection,
        /// such as a random generator, is kept).</summary>
        static void ResetStatics()
        {
            var fields = typeof(UIMain).Assembly.GetTypes()
                .Where(t => !t.IsGenericTypeDefinition && !t.IsNestedPrivate && t.Namespace != "Im" && t.Namespace != "Config")
                .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                .Where(f => !f.IsInitOnly && !f.IsLiteral).ToArray();
            if (initial == null)
            {
                initial = fields.ToDictionary(f => f, f => f.GetValue(null));
                return;
            }
            foreach (var f in fields)
            {
                var first = initial[f];
                if (first is Array arr) f.SetValue(null, arr.Clone());
                else if (first is System.Collections.ICollection) f.SetValue(null, Activator.CreateInstance(first.GetType()));
                else if (first == null || first.GetType().IsValueType || first is string) f.SetValue(null, first);
            }
        }
        static void Remember(Scene s)
        {
            if (s.name != "Loading") return;
            LoadingText = Shell.Find("Canvas/LoadingText").GetComponent<UnityEngine.UI.Text>().text;
            LoadingBar = Shell.Find("Canvas/UpdateProgress/Bar").GetComponent<UnityEngine.UI.Image>().fillAmount;
            LoadingTree = Shell.Tree("Canvas/UpdateProgress");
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

        /// <summary>Runs frames until the condition holds (at most 15 real seconds); fails the test otherwise.</summary>
        public static void Until(Func<bool> condition)
        {
            var clock = System.Diagnostics.Stopwatch.StartNew();
            while (!condition())
            {
                Assert.True(clock.Elapsed.TotalSeconds < 15, "timed out; last log:\n" + string.Join("\n", Log.TakeLast(20)));
                Runtime.Run(Runtime.FrameTime);
            }
        }

        public static bool Logged(string text) { lock (Log) return Log.Any(l => l.Contains(text)); }
        public static string Tree(string path) => Shell.Tree(path);
    }
}
