/*
 * Checks what the menu and saved progress do across app restarts. Values flushed before a restart
 * come back, and the start button opens the last played level. Escape toggles the exit panel,
 * whose button asks the host to quit. Key-value pairs from the cloud file or from cloud change
 * messages merge into the local store by per-key rules; a push writes one pair, and a reset clears
 * the file.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class MenuTests
{
    [Fact]
    public void StartLoadsTheLastPlayedLevelAndProgressSurvivesARestart()
    {
        using (Session s = new Session())
        {
            Game.Get().SetIntegerForKey(Game.LAST_PLAYED_LEVEL, 2);
            Game.Get().SetIntegerForKey(Game.STARS_FOR_LEVEL + 2, 3);
            // flush writes the values to storage before Restart, so the relaunch can read them
            // back.
            Game.Get().flush();
            s.Restart();
            Assert.Equal(3, Game.Get().GetIntegerForKey(Game.STARS_FOR_LEVEL + 2));
            Assert.Contains("text LastLevelText: \"LEVEL 02\"", s.Run("tap", "wait 1", "screen"));
            Assert.Contains("== Level_02 (2)", s.Run("click StartButton", "wait 3.5", "screen"));
        }
    }

    [Fact]
    public void EscapeTogglesTheExitPanelWhoseButtonEndsTheGame()
    {
        using (Session s = new Session())
        {
            s.Run("load StartScene", "wait 1");
            // Until the panel is shown, its exit button cannot be pressed.
            Assert.Contains("button ExitButton (cannot be pressed)", s.Run("screen"));
            Assert.Contains("group ExitPanel alpha 1.00", s.Run("key Escape", "wait 0.5", "screen"));
            Assert.Contains("group ExitPanel alpha 0.00", s.Run("key Escape", "wait 0.5", "screen"));
            // A third Escape shows the panel again so the exit button can be clicked.
            s.Run("key Escape", "wait 0.5", "click ExitButton");
            Assert.True(Host.QuitRequested);
        }
    }

    [Fact]
    public void CloudPairsArePushedMergedByTheirRulesAndRemovedOnReset()
    {
        using (Session s = new Session())
        {
            string cloud = Path.Combine(s.SaveFolder, "cloud.txt");
            // Cloud pairs are "key;value" lines; these hold 2 stars for level 5 and the found
            // share secret.
            File.WriteAllLines(cloud, new[] { "st_fo_le5;2", "se_sh_fo;True" });
            s.Restart();                                            // the sync at launch merges them
            Assert.Equal(2, Game.Get().GetIntegerForKey(Game.STARS_FOR_LEVEL + 5));
            Assert.True(Game.Get().GetBoolForKey(Game.SECRET_SHARE_FOUND));

            s.Run("send NativeCallsDelegate KeyValueChangeFromICloud st_fo_le5;1",
                  "send NativeCallsDelegate KeyValueChangeFromICloud se_sh_fo;False",
                  "send NativeCallsDelegate KeyValueChangeFromICloud pe_de_ga_le_1;",
                  "send NativeCallsDelegate KeyValueChangeFromICloud pe_de_ga_le_2;3,4",
                  "send NativeCallsDelegate KeyValueChangeFromICloud pe_de_ga_pr_2;5",
                  "send NativeCallsDelegate KeyValueChangeFromICloud pe_de_ga_pr_2;0");   // a new game elsewhere
            // After the merge, the lower star count (1 against 2) is ignored and the share flag
            // takes False. The level strings are taken as sent, even when empty, and pe_de_ga_pr_2
            // takes 0 after 5.
            Assert.Equal(2, Game.Get().GetIntegerForKey(Game.STARS_FOR_LEVEL + 5));
            Assert.False(Game.Get().GetBoolForKey(Game.SECRET_SHARE_FOUND));
            Assert.Equal("", Game.Get().GetStringForKey("pe_de_ga_le_1"));
            Assert.Equal("3,4", Game.Get().GetStringForKey("pe_de_ga_le_2"));
            Assert.Equal(0, Game.Get().GetIntegerForKey("pe_de_ga_pr_2", 9));

            Game.Get().PushToCloud(Game.LAST_PLAYED_LEVEL, 7);
            // The push writes the pair as "las_pla_lev;7", and resetValues leaves the file empty.
            Assert.Contains("las_pla_lev;7", File.ReadAllText(cloud));
            Game.Get().resetValues();
            Assert.Equal("", File.ReadAllText(cloud).Trim());
        }
    }
}
