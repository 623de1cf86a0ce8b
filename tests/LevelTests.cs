/*
 * Plays small levels from a levels text and checks the rules seen in play. Swipes map to the four
 * board directions, a roll is refused where there is no field or there is an obstacle, and a
 * deadly wall kills the player and restarts the level. The final cube awards stars by step count,
 * keeping the best and writing it to the cloud file, and the finished panel and in-level menu lead
 * to the next level, a reload, level select and screenshots. Stages unlock by total stars;
 * PlayerAt reads the player container's position and Stars a level's stored star count.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class LevelTests
{
    // z 2: obstacle above a field; z 1: start, field, final cube; z 0: a deadly wall below the middle.
    const string Levels = "level 1 2 4 Yellow\n.X.\nS#F\n.E.\n";

    static Vector3 PlayerAt()
    {
        return GameObject.FindGameObjectWithTag("PlayerContainer").transform.position;
    }

    /// <summary>
    /// Stars are stored under STARS_FOR_LEVEL + level; the cloud file carries level 1's value as
    /// st_fo_le1.
    /// </summary>
    static int Stars(int level) { return Game.Get().GetIntegerForKey(Game.STARS_FOR_LEVEL + level); }

    [Fact]
    public void RollingCountsStepsWhileObstaclesAndEdgesHoldThePlayerAndAWallRestarts()
    {
        using (Session s = new Session(Levels))
        {
            string shown = s.Run("load 1", "wait 1.5", "screen");
            // Loading level 1 shows its number, records it as last played, and puts the player on
            // the start at (0, 0.9, 1), 0.9 above the fields.
            Assert.Contains("text LevelText: \"-  1  -\"", shown);
            Assert.Equal(1, Game.Get().GetIntegerForKey(Game.LAST_PLAYED_LEVEL));
            Assert.Equal(new Vector3(0, 0.9f, 1), PlayerAt());

            s.Run("swipe 120 120", "wait 0.5");                     // nothing at (0,2): refused
            Assert.Equal(new Vector3(0, 0.9f, 1), PlayerAt());
            s.Run("swipe 120 -120", "wait 0.5");                    // rolls to (1,1)
            Assert.Equal(new Vector3(1, 0.9f, 1), PlayerAt());
            s.Run("swipe 120 120", "wait 0.5");                     // the obstacle: a bump
            Assert.Equal(new Vector3(1, 0.9f, 1), PlayerAt());

            s.Run("swipe -120 -120", "wait 0.5");                   // into the deadly wall
            // The wall removes the Player object at once, and 2.5 s later the level has restarted
            // at the start.
            Assert.Null(GameObject.FindGameObjectWithTag("Player"));
            s.Run("wait 2.5");
            Assert.Equal(new Vector3(0, 0.9f, 1), PlayerAt());
            Assert.Equal(0, Host.ExceptionCount);
        }
    }

    [Fact]
    public void SwipesMapToTheFourBoardDirections()
    {
        // S sits in the middle of a five-wide board. The six swipes go forward, back, right and
        // left, then a flat swipe right and a flat swipe down that both move right, so the player
        // ends on x 4, still on the board.
        using (Session s = new Session("level 1 9 9 Yellow\n#####\n##S##\n#####\n"))
        {
            s.Run("load 1", "wait 1.5");
            string[] swipes = { "swipe 120 120", "swipe -120 -120", "swipe 120 -120", "swipe -120 120", "swipe 150 0", "swipe 0 -150" };
            Vector3[] moves = { Vector3.forward, Vector3.back, Vector3.right, Vector3.left, Vector3.right, Vector3.right };
            for (int i = 0; i < swipes.Length; i++)
            {
                Vector3 before = PlayerAt();
                s.Run(swipes[i], "wait 0.5");
                Assert.Equal(before + moves[i], PlayerAt());
            }
        }
    }

    [Fact]
    public void TheFinalCubeGivesStarsByStepsKeepsTheBestAndOffersNextReloadAndLevelSelect()
    {
        using (Session s = new Session(Levels))
        {
            // Two rolls right reach F, the fewest possible. This shows as "02 : 02" with three
            // stars, which are also written to the cloud file as st_fo_le1;3.
            string shown = s.Run("load 1", "wait 1.5", "swipe 120 -120", "wait 0.5", "swipe 120 -120", "wait 4", "screen");
            Assert.Contains("group FinishedUI alpha 1.00", shown);
            Assert.Contains("text FinishedSteps: \"02 : 02\"", shown);
            Assert.Equal(3, Stars(1));
            Assert.Contains("st_fo_le1;3", File.ReadAllText(Path.Combine(s.SaveFolder, "cloud.txt")));

            // four steps: two stars, kept only over a lower count
            shown = s.Run("click ReloadFinished", "wait 3", "screen");
            Assert.Contains("text StepCounter: \"00 / 02\"", shown);          // shown once the level was finished
            Assert.Contains("== Level_01 (1) background #FFE8AB", shown);      // the camera faded to the stage colour
            // Right, left, right, right: four steps, two more than needed.
            s.Run("swipe 120 -120", "wait 0.5", "swipe -120 120", "wait 0.5", "swipe 120 -120", "wait 0.5", "swipe 120 -120", "wait 4");
            Assert.Contains("text FinishedSteps: \"04 : 02\"", s.Run("wait 1", "screen"));
            // Four steps are worth fewer stars, but the stored 3 is kept.
            Assert.Equal(3, Stars(1));
            // With the stored value lowered to 1, the same four-step finish stores 2 stars.
            Game.Get().SetIntegerForKey(Game.STARS_FOR_LEVEL + 1, 1);
            s.Run("click ReloadFinished", "wait 3", "swipe 120 -120", "wait 0.5", "swipe -120 120", "wait 0.5", "swipe 120 -120", "wait 0.5", "swipe 120 -120", "wait 5");
            Assert.Equal(2, Stars(1));

            // Next goes to level 2, and after finishing it the level select button opens
            // LevelSelectNew.
            Assert.Contains("== Level_02 (2)", s.Run("click NextButton", "wait 3", "screen"));
            s.Run("swipe 120 -120", "wait 0.5", "swipe 120 -120", "wait 5");
            Assert.Contains("== LevelSelectNew", s.Run("click LevelSelectFinished", "wait 2", "screen"));
            // Finishing level 80 and pressing Next leads to AboutScene instead of another level.
            Assert.Contains("== AboutScene", s.Run("load 80", "wait 1.5", "swipe 120 -120", "wait 0.5", "swipe 120 -120", "wait 5", "click NextButton", "wait 3", "screen"));
        }
    }

    [Fact]
    public void TheInLevelMenuRestartsGoesToLevelSelectAndTakesScreenshots()
    {
        using (Session s = new Session(Levels))
        {
            // After one roll, the reload button puts the player back on the start.
            s.Run("load 1", "wait 1.5", "swipe 120 -120", "wait 0.5", "click ReloadButton", "wait 2");
            Assert.Equal(new Vector3(0, 0.9f, 1), PlayerAt());
            // The screenshot writes screenshot_level.png into the save folder, and the capture
            // writes capture.png under Application.dataPath.
            s.Run("click ScreenshotButton", "click CaptureButton", "wait 1");
            Assert.True(File.Exists(Path.Combine(s.SaveFolder, "screenshot_level.png")));
            Assert.True(File.Exists(Path.Combine(Application.dataPath, "capture.png")));
            Assert.Contains("== LevelSelectNew", s.Run("click LevelSelectButton", "wait 2", "screen"));
            // Escape inside a level also goes to level select.
            Assert.Contains("== LevelSelectNew", s.Run("load 1", "wait 1.5", "key Escape", "wait 2", "screen"));
        }
    }

    [Fact]
    public void StagesUnlockByCollectedStars()
    {
        using (Session s = new Session(Levels))
        {
            LevelConditionManager conditions = LevelConditionManager.Get();
            // Levels 1 to 10 form stage 1, level 11 starts stage 2, and level 80 is in stage 8.
            Assert.Equal(new[] { 1, 1, 2, 8 }, new[] { conditions.GetStageForLevel(1), conditions.GetStageForLevel(10), conditions.GetStageForLevel(11), conditions.GetStageForLevel(80) });
            // Six levels with 3 stars plus level 7 with 1 make 19 stars: stage 2 stays locked, and
            // level 11 cannot be continued while level 10 can.
            for (int level = 1; level <= 6; level++) Game.Get().SetIntegerForKey(Game.STARS_FOR_LEVEL + level, 3);
            Game.Get().SetIntegerForKey(Game.STARS_FOR_LEVEL + 7, 1);
            Assert.False(conditions.IsStageUnlocked(2));
            Assert.False(conditions.CanContinue(11));
            Assert.True(conditions.CanContinue(10));
            // Two stars on level 7 make 20, which unlocks stage 2 and lets level 20 be continued.
            Game.Get().SetIntegerForKey(Game.STARS_FOR_LEVEL + 7, 2);
            Assert.True(conditions.IsStageUnlocked(2));
            Assert.True(conditions.CanContinue(20));
        }
    }
}
