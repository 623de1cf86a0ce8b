/*
 * The secret bee level: its trigger in a level, the family sequence, the camera triggers, the
 * warp-in savepoints, a restart at the saved stage and the finish with the final sequence.
 * The bee level's path runs along x -1; stages start at z 8, 18 and 28, the finish is at z 32.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BeeTests
{
    /// <summary>
    /// Level number of the bee scene: the screen lists it after the scene name, and StartAtStage
    /// saves the savepoint under it.
    /// </summary>
    const int Bee = 86;

    /// <summary>
    /// Each step is the swipe that rolls the player one field toward +z, followed by half a second
    /// for the roll to end. A step that is blocked or ignored leaves the player in place, so steps
    /// and fields need not match.
    /// </summary>
    static void Walk(Session s, int steps)
    {
        for (int i = 0; i < steps; i++) s.Run("swipe 120 120", "wait 0.5");
    }

    /// <summary>Loads the bee level as after a restart at a passed savepoint (the session's save).</summary>
    static void StartAtStage(Session s, int stage)
    {
        // The save goes in before the load so the freshly loaded scene finds it. With stage 1 the
        // walk starts from z 8, the first stage start.
        SavegameManagerControl.save(Bee, Vector3.zero, stage);
        s.Run("load Level_Bee_01_f", "wait 1.5");
    }

    /// <summary>
    /// Inspect text of the player standing on the bee path (x -1, height 0.90) on field z; At(8)
    /// gives "position (-1.00, 0.90, 8.00)".
    /// </summary>
    static string At(int z) { return "position (-1.00, 0.90, " + z + ".00)"; }

    [Fact]
    public void EnteringTheBeeTriggerFadesTheGuiAndLoadsTheBeeLevel()
    {
        // Level 1 has the A field one row ahead of the start, so a single forward swipe rolls onto
        // the bee trigger.
        using (Session s = new Session("level 1 2 4 Blue\nA#\nS#\n"))
        {
            s.Run("load 1", "wait 1.5", "swipe 120 120", "wait 0.3");
            // 0.3 s after the step only the GUI fade has begun; the bee scene is on screen 1.2 s
            // later.
            Assert.Contains("true=FadeOut", s.Run("inspect IngameCanvas"));
            Assert.Contains("== Level_Bee_01_f (86)", s.Run("wait 1.2", "screen"));
        }
    }

    [Fact]
    public void TheFamilySequenceBlocksThePlayerThenHidesTheFamilyDropsThePathAndFreesThePlayer()
    {
        using (Session s = new Session())
        {
            s.Run("load Level_Bee_01_f", "wait 1.5");
            Walk(s, 3);
            // Three steps reach z 3. The fourth swipe is swallowed because the sequence blocks the
            // player, who stays on z 3.
            Walk(s, 1);
            Assert.Contains(At(3), s.Run("inspect PlayerContainer"));
            Assert.Contains("true=Start01", s.Run("wait 2", "inspect Wife"));
            // Waits out the rest of the sequence before checking what it leaves behind.
            s.Run("wait 27");
            Assert.Contains("Wife inactive", s.Run("inspect Wife"));
            Assert.Contains("Baby inactive", s.Run("inspect Baby"));
            Assert.Contains("true=Slow", s.Run("inspect Butterfly"));
            // The path field at z 6 now sits at y 0, dropped into place.
            Assert.Contains("position (-1.00, 0.00, 6.00)", s.Run("inspect Field_-1_6"));
            // With the player freed, the same swipe now rolls on to z 4.
            Walk(s, 1);
            Assert.Contains(At(4), s.Run("inspect PlayerContainer"));
            Assert.Equal(0, Host.ExceptionCount);
        }
    }

    [Fact]
    public void CameraTriggersRetargetTheCamera()
    {
        using (Session s = new Session())
        {
            s.Run("load Level_Bee_01_f", "wait 1.5");
            QBSmoothFollow follow = Object.FindObjectOfType<QBSmoothFollow>();
            // Before any step the camera follows the player; three steps later it has switched to
            // the family camera trigger.
            Assert.Equal("Player", follow.getTarget().name);
            Walk(s, 3);
            Assert.Equal("FamilyCamTrigger", follow.getTarget().name);
            // Five seconds later the camera rig has settled at (-4, 0, 3).
            Assert.Contains("position (-4.00, 0.00, 3.00)", s.Run("wait 5", "inspect CameraRig"));
        }
    }

    [Fact]
    public void AWarpInTriggerDropsItsStageAndSavesProgress()
    {
        using (Session s = new Session())
        {
            StartAtStage(s, 1);
            // Fields of stages not yet reached wait 10 units above the path.
            Assert.Contains("position (-1.00, 10.00, 22.00)", s.Run("inspect Field_-1_22"));
            // Ten steps from z 8 reach z 18, the stage 2 warp-in. Progress becomes 2 and the z 22
            // field falls from y 10 to 0 within 2.6 s, while the stage 3 field at z 30 still hangs
            // at y 10.
            Walk(s, 10);
            Assert.Equal(2, SavegameManagerControl.savedLevelProgress());
            Assert.Contains("position (-1.00, 0.00, 22.00)", s.Run("wait 2.6", "inspect Field_-1_22"));
            Assert.Contains("position (-1.00, 10.00, 30.00)", s.Run("inspect Field_-1_30"));
        }
    }

    [Fact]
    public void ARestartBringsThePlayerBackAtTheSavedStage()
    {
        using (Session s = new Session())
        {
            StartAtStage(s, 1);
            Walk(s, 2);
            // Two steps take the player to z 10. The reload brings it back to z 8, the saved
            // stage's start, with that stage's field at z 12 already down and the wife placed at
            // (-2, 1, 38).
            s.Run("click ReloadButton", "wait 1.5");
            Assert.Contains("== Level_Bee_01_f", s.Run("screen"));
            Assert.Contains(At(8), s.Run("inspect PlayerContainer"));
            Assert.Contains("position (-1.00, 0.00, 12.00)", s.Run("inspect Field_-1_12"));
            Assert.Contains("position (-2.00, 1.00, 38.00)", s.Run("inspect Wife"));
        }
    }

    [Fact]
    public void TheFinishSlowsThePlayerFadesOutAndLoadsLevel61()
    {
        using (Session s = new Session())
        {
            // Stage 3 starts at z 28, so four steps reach the finish at z 32.
            StartAtStage(s, 3);
            Walk(s, 4);
            // One second after the finish the player moves at quarter speed.
            Assert.Contains("speed=0.25", s.Run("wait 1", "inspect Player"));
            // Six seconds later the fade overlay is fully opaque black; two seconds after that
            // level 61 is on screen and the final-scene flag is stored.
            Assert.Contains("color=RGBA(0.000, 0.000, 0.000, 1.000)", s.Run("wait 6", "inspect Blende"));
            Assert.Contains("== Level_61 (61)", s.Run("wait 2", "screen"));
            Assert.True(Game.Get().GetBoolForKey(Game.FINAL_SCENE_REACHED, false));
        }
    }
}
