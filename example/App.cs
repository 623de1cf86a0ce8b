/*
 * The host's build list: scene 0 "lib", the levels 1-80 from the levels file, then the menu
 * scenes. Boot registers them and loads scene 0, as the player does at launch.
 */
using System;
using System.IO;
using UnityEngine;

namespace Example
{
    public static class App
    {
        public const float Frame = 1f / 60f;

        public static Levels Levels { get; private set; }

        public static void Boot(string levelsFile)
        {
            Host.Reset();
            Levels = Levels.Load(levelsFile ?? Path.Combine(AppContext.BaseDirectory, "levels.txt"));
            Host.AddScene("lib", BootScene.Build);
            for (int i = 1; i <= 80; i++)
            {
                int level = i;
                Host.AddScene("Level_" + level.ToString("00"), () => LevelScene.Build(level));
            }
            Host.AddScene("StartScene", StartScene.Build);
            UnityEngine.SceneManagement.SceneManager.LoadScene(0);
            Host.Step(Frame);
        }
    }
}
