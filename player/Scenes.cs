// The start: builds the Loading and Game scenes in code (Unity would load them from scene files).
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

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

        static void BuildLoading() => Load("Loading.json");

        static void BuildGame() => Load("Game.json");

        /// <summary>Instantiates a scene layout; the children of its root become the scene's roots.</summary>
        public static void Load(string file)
        {
            var prefab = Layout.Load(Path.Combine(SceneDir, file));
            var root = UnityEngine.Object.Instantiate(prefab);
            foreach (Transform child in root.transform) child.SetParent(null, false);
            UnityEngine.Object.DestroyImmediate(root);
        }
    }
}
