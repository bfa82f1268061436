// The start: a console program that does Unity's part. It builds the Loading scene, runs frames
// until the Game scene is up, then takes commands from standard input.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Player
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            SceneManager.sceneUnloading += s => Console.WriteLine("> scene " + s.name + "\n" + Shell.Tree(""));
            Scenes.Start();
            Runtime.RunUntil(() => SceneManager.GetActiveScene().name == "Game", 10f);
            Runtime.Run(0.5f);
            Console.WriteLine("> scene " + SceneManager.GetActiveScene().name + " (type help for the commands)");
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (line.Trim() == "quit") break;
                if (line.Trim() != "") Console.WriteLine("> " + line.Trim());
                var output = Shell.Execute(line);
                if (output != "") Console.WriteLine(output);
                if (Application.QuitRequested) break;
            }
            return 0;
        }
    }
}
