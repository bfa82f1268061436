// The start: builds the Loading and Game scenes in code (Unity would load them from scene files).
using System;
using System.IO;
using System.Reflection;
using LuaFramework;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Player
{
    public static class Scenes
    {
        public static string SceneDir => Path.Combine(AppContext.BaseDirectory, "Scenes");

        /// <summary>A fresh start of the app: forgets the old scenes, builds Loading.</summary>
        public static void Start()
        {
            Runtime.Reset();
            PlayerPrefs.Reload();
            SceneManager.Register("Loading", BuildLoading);
            SceneManager.Register("Game", BuildGame);
            SceneManager.LoadNow("Loading");
        }

        static void BuildLoading()
        {
            var gm = new GameObject("GameManager");
            gm.AddComponent<ConfigMain>();
            gm.AddComponent<TranslateMain>();
            gm.AddComponent<GameManager>();

            var canvas = new GameObject("Canvas");
            canvas.AddComponent<Canvas>();
            var textGo = new GameObject("LoadingText");
            textGo.transform.SetParent(canvas.transform, false);
            var text = textGo.AddComponent<Text>();
            var loading = canvas.AddComponent<Loading>();
            SetField(loading, "m_LoadingText", text);
        }

        static void BuildGame() => Load("Game.json");

        /// <summary>Instantiates a scene layout; the children of its root become the scene's roots.</summary>
        public static void Load(string file)
        {
            var prefab = Layout.Load(Path.Combine(SceneDir, file));
            var root = UnityEngine.Object.Instantiate(prefab);
            foreach (Transform child in root.transform) child.SetParent(null, false);
            UnityEngine.Object.DestroyImmediate(root);
        }

        public static void SetField(object target, string name, object value)
        {
            for (var t = target.GetType(); t != null; t = t.BaseType)
            {
                var f = t.GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
                if (f != null) { f.SetValue(target, value); return; }
            }
            throw new MissingFieldException(target.GetType().Name, name);
        }
    }
}
