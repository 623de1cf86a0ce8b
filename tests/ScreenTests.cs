/*
 * The menu screens as a player reaches them from the main menu: level select, settings, about,
 * rate and stats, and the rules they rest on (stage star thresholds, saved toggles, the volume
 * cycle, one rate prompt per prompt point).
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ScreenTests
{
    /// <summary>
    /// Taps past the splash, presses the named main-menu button, waits two seconds for its scene
    /// and returns the screen dump.
    /// </summary>
    static string Go(Session s, string button)
    {
        return s.Run("tap", "wait 1", "click " + button, "wait 2", "screen");
    }

    /// <summary>
    /// Stores the same star count for each of levels 1 to levels.
    /// </summary>
    static void GiveStars(int levels, int stars)
    {
        for (int i = 1; i <= levels; i++) Game.Get().SetIntegerForKey(Game.STARS_FOR_LEVEL + i, stars);
    }

    /// <summary>The sounds a command played (read directly: `screen` keeps its count across a restart).</summary>
    static string Played(Session s, string command)
    {
        // Only sounds added after this count are returned, so sounds from earlier commands in the
        // session don't leak into the result.
        int from = AudioSource.played.Count;
        s.Run(command);
        return string.Join(", ", AudioSource.played.Skip(from));
    }

    /// <summary>
    /// Looks the object up through Commands.Named and returns its component of type T.
    /// </summary>
    static T Get<T>(string name) where T : Component
    {
        return Commands.Named(name).GetComponent<T>();
    }

    [Fact]
    public void LevelSelectShowsStarsLevelsAndLocksByTheStarCondition()
    {
        using (Session s = new Session())
        {
            // Six levels at three stars plus two on level 7 make 20, shown padded to three digits
            // against 240.
            GiveStars(6, 3);
            Game.Get().SetIntegerForKey(Game.STARS_FOR_LEVEL + 7, 2);

            string shown = Go(s, "LevelSelectButton");
            Assert.Contains("== LevelSelectNew", shown);
            Assert.Contains("text CollectedStars: \"020 / 240\"", shown);
            Assert.Contains("text Level07Number: \"07\"", shown);
            Assert.DoesNotContain("Lock2Text", shown);
            // Lock texts set the collected total against each lock's need. With 20 stars Level10
            // can be pressed and Level11 cannot.
            Assert.Contains("text Lock3Text: \"020 / 040\"", shown);
            Assert.Contains("text Lock8Text: \"020 / 140\"", shown);
            // Level 7 holds two stars, so its second star uses ReachedColor and its third
            // NotReachedColor.
            Assert.Equal(Get<LevelButton>("Level07").ReachedColor, Get<Image>("Level07Star2").color);
            Assert.Equal(Get<LevelButton>("Level07").NotReachedColor, Get<Image>("Level07Star3").color);
            Assert.Contains("button Level10\n", shown);
            Assert.Contains("button Level11 (cannot be pressed)", shown);
            Assert.Equal(0, Host.ExceptionCount);
        }
    }

    [Fact]
    public void ASwipeMovesOneStageWithItsColourAndOnlyUnlockedLevelsCanBePressed()
    {
        using (Session s = new Session())
        {
            // 21 stars, one more than the 20 above, leaves Level11 pressable while Level21 stays
            // locked.
            GiveStars(7, 3);
            string shown = Go(s, "LevelSelectButton");
            Assert.Contains("background #FFE8AB", shown);
            // Each leftward swipe shows the next stage with its own background colour and its
            // group at full alpha.
            shown = s.Run("swipe -300 0", "wait 1", "screen");
            Assert.Contains("background #8EB3BF", shown);
            Assert.Contains("group Stage2 alpha 1.00", shown);
            Assert.Contains("button Level11\n", shown);
            shown = s.Run("swipe -300 0", "wait 1", "screen");
            Assert.Contains("background #CCE5B4", shown);
            Assert.Contains("button Level21 (cannot be pressed)", shown);
            // Three rightward swipes from stage 3: two reach stage 1 and the third leaves it
            // there.
            shown = s.Run("swipe 300 0", "wait 1", "swipe 300 0", "wait 1", "swipe 300 0", "wait 1", "screen");
            Assert.Contains("background #FFE8AB", shown);
            Assert.Contains("group Stage1 alpha 1.00", shown);

            // a second swipe at once: the indexer still marks the stage shown
            s.Run("swipe -300 0", "swipe 300 0", "wait 1");
            // Compared to three decimal places, so the indexer has to match the holder's actual
            // offset after the two quick swipes.
            Assert.Equal(-Get<RectTransform>("StageHolder").anchoredPosition.x / 1438 * 40, Get<RectTransform>("Indexer").anchoredPosition.x, 3);
            // a press during the stage fade leaves it to end
            shown = s.Run("load LevelSelectNew", "wait 1", "swipe -300 0", "tap", "wait 1", "screen");
            // A second after the mid-fade tap, Stage1 sits at alpha 0.50 while Stage2 is at 1.00.
            Assert.Contains("group Stage1 alpha 0.50", shown);
            Assert.Contains("group Stage2 alpha 1.00", shown);
        }
    }

    [Fact]
    public void LevelButtonsAndBackButtonsLoadTheirScenes()
    {
        using (Session s = new Session())
        {
            Go(s, "LevelSelectButton");
            // Pressing a level button loads it and saves its number as LAST_PLAYED_LEVEL, which
            // BackToGameButton then loads again.
            Assert.Contains("== Level_03 (3)", s.Run("click Level03", "wait 1.2", "screen"));
            Assert.Equal(3, Game.Get().GetIntegerForKey(Game.LAST_PLAYED_LEVEL));
            s.Run("load LevelSelectNew", "wait 1");
            Assert.Contains("== Level_03 (3)", s.Run("click BackToGameButton", "wait 1.2", "screen"));
            s.Run("load LevelSelectNew", "wait 1");
            // BackToStartButton and Escape both lead back to StartScene.
            Assert.Contains("== StartScene", s.Run("click BackToStartButton", "wait 1.2", "screen"));
            s.Run("load LevelSelectNew", "wait 1");
            Assert.Contains("== StartScene", s.Run("key Escape", "wait 1.2", "screen"));
        }
    }

    [Fact]
    public void SoundAndMusicTogglesShowTheirStateAreSavedAndSilence()
    {
        using (Session s = new Session())
        {
            Go(s, "SettingsButton");
            Assert.True(Get<Image>("SoundOn").enabled);
            // Sound off swaps the SoundOn image for SoundOff, and a later button press plays no
            // "Button (" sound.
            s.Run("click SoundButton");
            Assert.False(Get<Image>("SoundOn").enabled);
            Assert.True(Get<Image>("SoundOff").enabled);
            Assert.DoesNotContain("Button (", Played(s, "click TwitterButton"));

            // MusicManager carries several AudioSources, so the menu track is picked by its clip
            // name.
            AudioSource menuMusic = Commands.Named("MusicManager").GetComponents<AudioSource>().First(a => a.clip != null && a.clip.name == "MenuMusic");
            // Music off brings the menu track to volume 0 within 2.5 seconds.
            s.Run("click MusicButton", "wait 2.5");
            Assert.True(Get<Image>("MusicOff").enabled);
            Assert.Equal(0f, menuMusic.volume);

            // After the restart both off states are read back from the save. Turning both on again
            // restores button sounds, raises the menu volume above 0.5 and saves SOUND and MUSIC
            // as true.
            s.Restart();
            s.Run("load SettingsScene", "wait 1");
            Assert.True(Get<Image>("SoundOff").enabled);
            Assert.True(Get<Image>("MusicOff").enabled);
            s.Run("click SoundButton", "click MusicButton", "wait 2.5");
            Assert.Contains("Button (", Played(s, "click TwitterButton"));
            menuMusic = Commands.Named("MusicManager").GetComponents<AudioSource>().First(a => a.clip != null && a.clip.name == "MenuMusic");
            Assert.True(menuMusic.volume > 0.5f);
            Assert.True(Game.Get().GetBoolForKey(Game.SOUND) && Game.Get().GetBoolForKey(Game.MUSIC));
        }
    }

    [Fact]
    public void TheVolumeButtonCyclesTheMasterVolumeAndSavesIt()
    {
        using (Session s = new Session())
        {
            Go(s, "SettingsButton");
            MusicManagerControl music = MusicManagerControl.Get();
            Assert.Equal(1f, music.masterVolume);
            // From 1, each press moves 100 to 175, 25, 100 and 175 percent. VOLUME_LEVEL holds the
            // percent and masterVolume the percent over 100.
            foreach (int expected in new[] { 175, 25, 100, 175 })
            {
                s.Run("click VolumeButton");
                Assert.Equal(expected / 100f, music.masterVolume, 3);
                Assert.Equal(expected, Game.Get().GetIntegerForKey(Game.VOLUME_LEVEL));
            }
            // The saved 175 is applied again on the next start.
            s.Restart();
            s.Run("wait 0.1");
            Assert.Equal(1.75f, MusicManagerControl.Get().masterVolume, 3);
        }
    }

    [Fact]
    public void ResetAsksFirstThenClearsProgressAndCloudKeys()
    {
        using (Session s = new Session())
        {
            GiveStars(10, 3);
            Game.Get().SetIntegerForKey(Game.LAST_PLAYED_LEVEL, 12);
            // Both keys are also pushed to the cloud store, so the reset can be checked against
            // cloud.txt.
            Game.Get().PushToCloud(Game.STARS_FOR_LEVEL + 1, 3);
            Game.Get().PushToCloud(Game.LAST_PLAYED_LEVEL, 12);
            string shown = Go(s, "SettingsButton");
            Assert.DoesNotContain("RESET ALL PROGRESS?", shown);
            // ResetButton only asks. ResetNoButton closes the question and leaves
            // LAST_PLAYED_LEVEL at 12.
            Assert.Contains("RESET ALL PROGRESS?", s.Run("click ResetButton", "screen"));
            Assert.DoesNotContain("RESET ALL PROGRESS?", s.Run("click ResetNoButton", "screen"));
            Assert.Equal(12, Game.Get().GetIntegerForKey(Game.LAST_PLAYED_LEVEL));

            // Confirming clears the stars and the last level, so the start scene shows LEVEL 01,
            // and drops both keys from cloud.txt.
            shown = s.Run("click ResetButton", "click ResetYesButton", "wait 2", "screen");
            Assert.Contains("text LastLevelText: \"LEVEL 01\"", shown);
            Assert.Equal(0, Game.Get().GetIntegerForKey(Game.STARS_FOR_LEVEL + 1));
            string cloud = File.ReadAllText(Path.Combine(s.SaveFolder, "cloud.txt"));
            Assert.DoesNotContain(Game.STARS_FOR_LEVEL, cloud);
            Assert.DoesNotContain(Game.LAST_PLAYED_LEVEL, cloud);

            // UnlockAllButton marks level 060 finished and sets PROGRESS_OVERALL to 60.
            s.Run("click SettingsButton", "wait 2", "click UnlockAllButton");
            Assert.True(Game.Get().GetBoolForKey(Game.LEVEL_FINISHED + "060"));
            Assert.Equal(60, Game.Get().GetIntegerForKey(Game.PROGRESS_OVERALL));
            Assert.Equal(0, Host.ExceptionCount);
        }
    }

    [Fact]
    public void SettingsLinksShareAndBackToTheStart()
    {
        using (Session s = new Session())
        {
            Go(s, "SettingsButton");
            // Store and Rate both open RATING_URL_ANDROID, hence two matches; after sharing,
            // ShareButton can no longer be pressed.
            string shown = s.Run("click TwitterButton", "click StoreButton", "click FacebookButton", "click RateButton", "click ShareButton", "wait 1", "screen");
            Assert.Contains("OpenURL: twitter:///user?screen_name=example_studio", shown);
            Assert.Contains("OpenURL: fb://profile/YOUR_PAGE_ID", shown);
            Assert.Equal(2, Regex.Matches(shown, "OpenURL: " + Regex.Escape(SettingsMenu.RATING_URL_ANDROID)).Count);
            Assert.Contains("NativeShare: share sheet with the game's link", shown);
            Assert.Contains("button ShareButton (cannot be pressed)", shown);
            // BackButton and Escape both return to StartScene.
            Assert.Contains("== StartScene", s.Run("click BackButton", "wait 2", "screen"));
            s.Run("click SettingsButton", "wait 2");
            Assert.Contains("== StartScene", s.Run("key Escape", "wait 2", "screen"));
        }
    }

    [Fact]
    public void AboutFadesAndMovesItsHolderAndATapGoesBack()
    {
        using (Session s = new Session())
        {
            // After 2.5 seconds the About fade-in is over, with the holder at full alpha and at
            // the origin.
            s.Run("tap", "wait 1", "click AboutButton", "wait 2.5");
            RectTransform holder = (RectTransform)Commands.Named("AboutHolder").transform;
            Assert.Equal(1f, holder.GetComponent<CanvasGroup>().alpha);
            Assert.Equal(Vector2.zero, holder.anchoredPosition);
            // After another 1.5 seconds the holder has moved upward.
            s.Run("wait 1.5");
            Assert.True(holder.anchoredPosition.y > 0);
            // A tap starts a fade-out, and a second later the start scene is back.
            s.Run("tap", "wait 0.5");
            Assert.True(holder.GetComponent<CanvasGroup>().alpha < 1f);
            Assert.Contains("== StartScene", s.Run("wait 1", "screen"));
        }
    }

    [Fact]
    public void TheLaserClearsTheWallTheRateCubeComesDownAndShowsTheRatePanel()
    {
        using (Session s = new Session())
        {
            // Level 2 is the level that BackButton returns to at the end.
            Game.Get().SetIntegerForKey(Game.LAST_PLAYED_LEVEL, 2);
            string shown = s.Run("load RateScene", "wait 1.5", "screen");
            Assert.Contains("@LXR", shown);
            Assert.Contains("button RateButton (cannot be pressed)", shown);
            Transform rateCube = Commands.Named("RateCube").transform;
            // The rate cube stays at y 4 while the wall stands.
            Assert.Equal(4f, rateCube.position.y);
            // The first swipe deactivates Wall, and two seconds later the cube has come down to y
            // 0.
            Assert.Contains("#@#R", s.Run("swipe 120 -120", "wait 1.2", "screen"));
            Assert.False(Commands.Named("Wall").activeSelf);
            s.Run("wait 2");
            Assert.Equal(0f, rateCube.position.y);
            // Two more swipes of the same kind take the player to the last cell, showing the rate
            // panel at full alpha; RateButton then opens the rating URL.
            shown = s.Run("swipe 120 -120", "wait 0.6", "swipe 120 -120", "wait 1", "screen");
            Assert.Contains("#L#@", shown);
            Assert.Contains("group RatePanel alpha 1.00", shown);
            Assert.Contains("OpenURL: " + SettingsMenu.RATING_URL_ANDROID, s.Run("click RateButton"));
            Assert.Contains("== Level_02 (2)", s.Run("click BackButton", "wait 2", "screen"));
        }
    }

    [Fact]
    public void TheRatePromptShowsOnceForEachPromptPoint()
    {
        using (Session s = new Session())
        {
            // The first RateScene load shows the dialog and sets ASK_FOR_RATE_FIRST, and a second
            // load shows none.
            Assert.Contains("rate dialog shown", s.Run("load RateScene", "wait 0.5"));
            Assert.DoesNotContain("rate dialog shown", s.Run("load RateScene", "wait 0.5"));
            Assert.True(Game.Get().GetBoolForKey(Game.ASK_FOR_RATE_FIRST));
            // Five AskForRate objects with times 2, 2, 3, 3 and 4 are expected to produce exactly
            // two dialogs within 0.1 seconds, with ASK_FOR_RATE_THIRD saved to cloud.txt as True.
            foreach (int time in new[] { 2, 2, 3, 3, 4 })
                new GameObject("Ask" + time).AddComponent<AskForRate>().time = time;
            Assert.Equal(2, Regex.Matches(s.Run("wait 0.1"), "rate dialog shown").Count);
            Assert.Contains(Game.ASK_FOR_RATE_THIRD + ";True", File.ReadAllText(Path.Combine(s.SaveFolder, "cloud.txt")));
        }
    }

    [Fact]
    public void TheStatsBackButtonLoadsTheStartScene()
    {
        using (Session s = new Session())
        {
            // The stats scene's BackButton loads StartScene without a wait.
            s.Run("load StatsScene", "wait 0.5");
            Assert.Contains("== StartScene", s.Run("click BackButton", "screen"));
        }
    }
}
