/*
 * The special cubes of a level, each played through a level scene from the example's levels file
 * letters (README), and the branches where a cube lets the player walk on or fails.
 */
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

public class CubeTests
{
    /// <summary>
    /// Right rolls toward +x and Left toward -x, following the swipe mapping that the level tests
    /// check.
    /// </summary>
    const string Right = "swipe 120 -120", Left = "swipe -120 120";

    /// <summary>A session on levels 1.. with these layouts (rows split by '/'), at level 1, playable.</summary>
    static Session Play(params string[] layouts)
    {
        string text = "";
        for (int i = 0; i < layouts.Length; i++) text += "level " + (i + 1) + " 3 5 Yellow\n" + layouts[i].Replace('/', '\n') + "\n";
        Session s = new Session(text);
        s.Run("load 1", "wait 1.5");
        return s;
    }

    static GameObject Named(string name) { return Commands.Named(name); }

    [Fact]
    public void SwitcherSwapsTheFieldsBeforeAndBehindIt()
    {
        using (Session s = Play("S#WF"))
        {
            // The second right swipe lands on W at x 2. The fields at x 1 and x 3 trade places, so
            // the final cube F now lies behind the player at x 1, and 0.4 s later two switcher
            // effects are playing.
            s.Run(Right, "wait 1", Right, "wait 0.4");
            Assert.Equal(2, UnityEngine.Object.FindObjectsOfType<ParticleSystem>().Count(p => p.name == "SwitcherEffect(Clone)" && p.isPlaying));
            string shown = s.Run("wait 1", "screen");
            Assert.Contains("\n  #F@#", shown);
            Assert.Contains("Switcher (0.80)", shown);
            // Stepping back left onto x 1 does not swap again: x 3 still shows a plain field.
            Assert.Contains("  #@W#", s.Run(Left, "wait 1", "screen"));
            Assert.Equal(0, Host.ExceptionCount);
        }
    }

    [Fact]
    public void MoveCubeSlidesIntoTheGapCarryingThePlayer()
    {
        using (Session s = Play("SM.#"))
        {
            // Stepping onto M at x 1 makes it slide into the gap at x 2 carrying the player, which
            // leaves x 1 empty. Afterwards the player container has no parent again, and a further
            // step goes on to x 3.
            Assert.Contains("\n  #.@#", s.Run(Right, "wait 1", "screen"));
            Assert.Null(Named("PlayerContainer").transform.parent);
            Assert.Contains("\n  #.M@", s.Run(Right, "wait 1", "screen"));
        }
    }

    [Fact]
    public void TrampolineJumpsTwoFieldsAndAFallOffersRatingFirstThenRestarts()
    {
        using (Session s = Play("ST.T.#T.."))
        {
            // The first right swipe lands on T at x 1, which throws the player two fields to the T
            // at x 3 and on to x 5. The screen lists the TrampolinShort and CubeDeactivated
            // sounds.
            string shown = s.Run(Right, "wait 3", "screen");
            Assert.Contains("\n  #T.T.@T", shown);
            Assert.Contains("TrampolinShort (0.80), CubeDeactivated (0.80)", shown);
            // From x 5, the T at x 6 jumps two fields to the empty x 8, so the player falls. The
            // first fall opens the rating scene and clears its flag, so repeating the fall only
            // restarts Level_01 with the player back at x 0.
            Assert.Contains("== RateScene", s.Run(Right, "wait 3", "screen"));
            Assert.False(Game.Get().GetBoolForKey(Game.SHOW_RATE_SCENE, true));
            s.Run("load 1", "wait 1.5", Right, "wait 3", Right, "wait 3");
            shown = s.Run("wait 2", "screen");
            Assert.Contains("== Level_01", shown);
            Assert.Contains("\n  @T.T.#T", shown);
        }
    }

    [Fact]
    public void LaserRemovesTheFirstObstacleAheadWithTheWallEmitter()
    {
        using (Session s = Play("SL#X#"))
        {
            // Half a second after landing on L at x 1 the laser is on and X at x 3 still stands.
            // Half a second later X is gone, the wall emitter sits where it stood at (3, 1, 0),
            // the laser is off, and the next step walks on to x 2.
            s.Run(Right, "wait 0.5");
            Assert.True(Named("Laser(Clone)").activeSelf);
            Assert.Contains("\n  #@#X#", s.Run("screen"));
            Assert.Contains("\n  #@###", s.Run("wait 0.5", "screen"));
            GameObject emitter = Named("WallDestroyerEmitter(Clone)");
            Assert.True(emitter.activeSelf);
            Assert.Equal(new Vector3(3, 1, 0), emitter.transform.position);
            Assert.False(Named("Laser(Clone)").activeSelf);
            Assert.Contains("\n  #L@##", s.Run(Right, "wait 1", "screen"));
        }
    }

    [Fact]
    public void FieldDestroyerRemovesTheNextFieldWithItsMaterial()
    {
        using (Session s = Play("SD##"))
        {
            // Landing on D at x 1 clears the field at x 2. The emitter is placed there and uses
            // that field renderer's very material instance, not a copy.
            Assert.Contains("\n  #@.#", s.Run(Right, "wait 1", "screen"));
            GameObject emitter = Named("FloorDestroyerEmitter(Clone)");
            Assert.Equal(new Vector3(2, 0, 0), emitter.transform.position);
            Assert.Same(Named("Cube_2_0").GetComponent<Renderer>().material, emitter.GetComponent<ParticleSystemRenderer>().material);
        }
    }

    [Fact]
    public void BrokenCubeHidesOnEntryAndShattersWhenLeft()
    {
        using (Session s = Play("SB##"))
        {
            // On entry the cube at x 1 stops rendering but still carries the player. Leaving it
            // empties x 1 and spawns a shattered cube of four parts, each already moving, which is
            // gone 3 s later.
            s.Run(Right, "wait 1");
            Assert.False(Named("Cube_1_0").GetComponent<Renderer>().enabled);
            Assert.Contains("\n  #.@#", s.Run(Right, "wait 0.5", "screen"));
            Transform shattered = Named("ShatteredCube(Clone)").transform;
            Assert.Equal(4, shattered.childCount);
            Assert.All(shattered.Cast<Transform>(), p => Assert.NotEqual(Vector3.zero, p.GetComponent<Rigidbody>().velocity));
            s.Run("wait 3");
            Assert.Null(Named("ShatteredCube(Clone)"));
        }
    }

    [Fact]
    public void MulticubeActivatesItsTopCubeAndFlipsWhenLeft()
    {
        using (Session s = Play("SU##"))
        {
            // After the first step the field at x 2 shows as a gap. Stepping back and forward
            // again ends with the player on x 3 and U shown at x 1.
            Assert.Contains("\n  #@.#", s.Run(Right, "wait 1", "screen"));
            s.Run(Left, "wait 1", Right, "wait 2");
            Assert.Contains("\n  #U.@", s.Run("screen"));
        }
    }

    [Fact]
    public void PortalsLightNearbyAndBeamThePlayerToTheirPair()
    {
        using (Session s = Play("SO.O#", "SO.#V"))
        {
            // At load both portals of level 1 play their appear sound, the nearby light's y scale
            // is 1 and the trigger is white. Stepping onto O at x 1 leaves the player on x 4 and
            // turns the trigger grey; in level 2 the same step ends on x 3, next to V.
            string shown = s.Run("screen");
            Assert.Contains("PortalAppears (0.80), PortalAppears (0.80)", shown);
            Assert.Equal(1f, Named("Shine").transform.localScale.y);
            Assert.Equal(Color.white, Named("PortalTrigger").GetComponent<Renderer>().material.color);
            Assert.Contains("\n  #O.O@", s.Run(Right, "wait 2", "screen"));
            Assert.Equal(Color.grey, Named("PortalTrigger").GetComponent<Renderer>().material.color);
            s.Run("load 2", "wait 1.5");
            Assert.Contains("\n  #O.@V", s.Run(Right, "wait 2", "screen"));
        }
    }

    [Fact]
    public void KeyShowsAndOpensItsGateAndGateTriggersOpenTheFarSide()
    {
        using (Session s = Play("SK#G#", "..G.G/S#QG#"))
        {
            // Taking the key at x 1 leaves the camera rig near x 0.
            s.Run(Right, "wait 2");
            Assert.Equal(0f, Named("CameraRig").transform.position.x, 1);
            // The next right swipe still leaves the player on x 1, while the gate at x 3 already
            // shows as a field. A further swipe moves on to x 2 and shows K behind.
            string shown = s.Run("wait 1", Right, "wait 1", "screen");
            Assert.Contains("\n  #@###", shown);
            Assert.Contains("\n  #K@##", s.Run("wait 1", Right, "wait 1", "screen"));
            // In level 2 one step to x 1 turns the S row's gate at x 3 and the top row's far gate
            // at x 4 into fields, while the top row's gate at x 2 stays.
            s.Run("load 2", "wait 1.5", Right, "wait 2");
            Assert.Contains("..G.#\n  #@Q##", s.Run("screen"));
        }
    }

    [Fact]
    public void ShareCubeShowsThePanelThatSharesOrHides()
    {
        using (Session s = Play("SH#"))
        {
            // Landing on H shows the share panel and stores the secret flag. The share button
            // opens the native share sheet and the panel has faded 1.5 s later; stepping off and
            // back shows it again, and the hide button fades it within 0.5 s.
            Assert.Contains("group SharePanel alpha 1.00", s.Run(Right, "wait 1", "screen"));
            Assert.True(Game.Get().GetBoolForKey(Game.SECRET_SHARE_FOUND, false));
            Assert.Contains("NativeShare: share sheet with", s.Run("click ShareButton"));
            Assert.Contains("group SharePanel alpha 0.00", s.Run("wait 1.5", "screen"));
            s.Run(Left, "wait 1", Right, "wait 1");
            Assert.Contains("group SharePanel alpha 0.00", s.Run("click HideShareButton", "wait 0.5", "screen"));
        }
    }

    [Fact]
    public void InvisibleCubeShowsOnWarpIn()
    {
        using (Session s = Play("S#Z#"))
        {
            // The invisible cube at x 2 starts with its renderer off, and the WarpIn message alone
            // turns it on.
            Renderer r = Named("InvisibleCube_2_0").GetComponent<Renderer>();
            Assert.False(r.enabled);
            s.Run("send InvisibleCube_2_0 WarpIn");
            Assert.True(r.enabled);
        }
    }

    [Fact]
    public void CubesLetThePlayerWalkOnOrFallWhereNothingIsToDo()
    {
        // switcher with one and with no neighbour, laser with nothing ahead, move cube with ground ahead, portal exit with no ground
        using (Session s = Play("SW.", "..#/SBW", "SL#", "SM#", "SO.O"))
        {
            // Level 1: the switcher at x 1 has only the start behind it and a gap ahead, and these
            // trade places. The board now spans x 1..2 with the player on x 1 and the start's
            // field at x 2, which one more step reaches.
            Assert.Contains("board (x 1..2, z 0..0):\n  @#", s.Run(Right, "wait 1", "screen"));
            Assert.Contains("\n  W@", s.Run(Right, "wait 1", "screen"));
            s.Run("load 2", "wait 1.5", Right, "wait 1");
            // Level 2: leaving the broken cube opens a gap at x 1, so the switcher at x 2 has no
            // field on either side, plays no sound, and the player can still go forward to the top
            // row.
            string shown = s.Run(Right, "wait 1", "screen");
            Assert.Contains("\n  ..#\n  #.@", shown);
            Assert.DoesNotContain("Switcher", shown);
            Assert.Contains("\n  ..@\n  #.W", s.Run("swipe 120 120", "wait 1", "screen"));
            s.Run("load 3", "wait 1.5");
            // Level 3: with nothing ahead the laser does nothing, and the player walks on to x 2.
            Assert.Contains("\n  #L@", s.Run(Right, "wait 1", Right, "wait 1", "screen"));
            s.Run("load 4", "wait 1.5");
            // Level 4: with ground at x 2 the move cube stays put and plays no MoveH sound, and
            // the player walks on.
            shown = s.Run(Right, "wait 1", Right, "wait 1", "screen");
            Assert.Contains("\n  #M@", shown);
            Assert.DoesNotContain("MoveH", shown);
            s.Run("load 5", "wait 1.5", Right, "wait 1");
            // Level 5: the exit portal at x 3 has no field beyond it, so the player is put at x 4
            // over nothing, falls, and is back at the start 3 s later.
            Assert.Equal(4f, Named("PlayerContainer").transform.position.x);
            Assert.Contains("\n  @O.O", s.Run("wait 3", "screen"));
        }
    }
}
