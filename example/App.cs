/*
 * The host's build list: scene 0 "lib", the levels 1-80 from the levels file, then StartScene (81),
 * LevelSelectNew, SettingsScene, AboutScene, RateScene, Level_Bee_01_f (86), InvadersScene,
 * LevelGeneratorScene, LevelEnumeratorScene, StatsScene and WheelExample (91). Boot registers them
 * and loads scene 0, as the player does at launch.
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
            Host.AddScene("LevelSelectNew", Screens.LevelSelect);
            Host.AddScene("SettingsScene", Screens.Settings);
            Host.AddScene("AboutScene", Screens.About);
            Host.AddScene("RateScene", Screens.Rate);
            Host.AddScene("Level_Bee_01_f", BeeScene.Build);
            Host.AddScene("InvadersScene", Extras.Invaders);
            Host.AddScene("LevelGeneratorScene", Extras.Generator);
            Host.AddScene("LevelEnumeratorScene", Extras.Enumerator);
            Host.AddScene("StatsScene", Screens.Stats);
            Host.AddScene("WheelExample", Extras.Wheel);
            UnityEngine.SceneManagement.SceneManager.LoadScene(0);
            Host.Step(Frame);
        }
    }
}
