/*
 * Drives the smaller scenes through a session's text commands and checks the results on the scene
 * objects. These cover the Invaders mode, where laser cubes shoot approaching enemies and a wall
 * can drop on the player, and the level generator, whose board is solved by a breadth-first search
 * and then walked with swipes. They also cover the level enumerator, orientation and canvas fit
 * for large and small displays, the start scene animations, the level 1 hints and the wheel
 * example. MaterialFactory is checked on its own without a session; Swipes maps each board step to
 * its swipe, and Pos reads a named object's world position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Example;
using UnityEngine;
using UnityEngine.PostProcessing;
using Xunit;

public class ExtrasTests
{
    /// <summary>
    /// Each unit step on the board, as (x, z), paired with the swipe that rolls there. The
    /// generator test uses the keys to find neighbours and the values to replay a path.
    /// </summary>
    static readonly Dictionary<Vector2, string> Swipes = new Dictionary<Vector2, string>
    {
        { new Vector2(1, 0), "swipe 120 -120" }, { new Vector2(-1, 0), "swipe -120 120" },
        { new Vector2(0, 1), "swipe 120 120" }, { new Vector2(0, -1), "swipe -120 -120" },
    };

    static Vector3 Pos(string name) { return Commands.Named(name).transform.position; }

    [Fact]
    public void InvadersLaserCubesShootEnemiesAndThreeKillsUpdateTheShip()
    {
        using (Session s = new Session())
        {
            s.Run("load InvadersScene", "wait 2.2");
            // a laser cube turned half round about y shoots as one that is not
            foreach (InvadersLaserCube c in UnityEngine.Object.FindObjectsOfType<InvadersLaserCube>()) c.transform.parent.rotation = Quaternion.Euler(0, 180, 0);
            // Column of the player, which starts on x 2 and changes by one column per side swipe.
            int x = 2;
            for (int kill = 1; kill <= 3; kill++)
            {
                InvadersEnemy enemy = null;
                // Polls every 0.2 s until some column's nearest enemy is far enough (z beyond 4)
                // and still full size.
                while (enemy == null)
                {
                    s.Run("wait 0.2");
                    // the nearest enemy of each row, if it is still far enough to be shot first
                    enemy = UnityEngine.Object.FindObjectsOfType<InvadersEnemy>().Where(e => e.transform.position.z > 1)
                        .GroupBy(e => Mathf.RoundToInt(e.transform.position.x)).Select(g => g.OrderBy(e => e.transform.position.z).First())
                        .Where(e => e.transform.position.z > 4 && e.transform.localScale.x == 1).OrderBy(e => e.transform.position.z).FirstOrDefault();
                }
                float z = enemy.transform.position.z;
                int row = Mathf.RoundToInt(enemy.transform.position.x);
                // Side swipes move the player one column at a time toward the enemy's column;
                // going from x 2 to column 4 takes two "swipe 120 0".
                for (; x != row; x += Math.Sign(row - x)) s.Run(row > x ? "swipe 120 0" : "swipe -120 0", "wait 0.4");
                // The upward swipe fires. The hit enemy moves to a smaller z and shrinks below
                // half size while still active, and the activation and laser sounds are listed.
                string shown = s.Run("swipe 0 120", "wait 0.8", "screen");
                Assert.True(enemy.transform.position.z < z);
                Assert.True(enemy.gameObject.activeSelf && enemy.transform.localScale.x < 0.5f);
                Assert.Contains("CubeActivated (0.80), Laser (0.80)", shown);
                // Quaternion.Dot with the identity equals the w component, so 1 to three digits
                // means Field_<column>_1 stands unrotated after the shot, even with the laser
                // cubes turned half round.
                Assert.Equal(1f, Quaternion.Dot(Quaternion.identity, Commands.Named("Field_" + row + "_1").transform.rotation), 3);
                s.Run("wait 0.5", "swipe 0 -120", "wait 0.4");
                // The counter reads "- 001 -" after the first kill and "- 002 -" after the second;
                // the third kill is checked through the ship instead.
                if (kill < 3) Assert.Contains("text KillCounter: \"- 00" + kill + " -\"", s.Run("screen"));
                Assert.False(enemy.gameObject.activeSelf);
                // Each kill leaves one enemy effect, so their count matches the kills so far.
                Assert.Equal(kill, UnityEngine.Object.FindObjectsOfType<ParticleSystem>().Count(p => p.name == "EnemyEffect(Clone)"));
            }
            // Right after the third kill the old ship part is still in place. 4.5 s later it has
            // sunk to (2, -3, -4) and the new part holds its place.
            Assert.Equal(new Vector3(2, 0, -3), Pos("ShipPartOld"));
            s.Run("wait 4.5");
            Assert.Equal(new Vector3(2, -3, -4), Pos("ShipPartOld"));
            Assert.Equal(new Vector3(2, 0, -3), Pos("ShipPartNew"));
            // 40 more kills reach stage 6, where enemies still come
            for (int kill = 0; kill < 40; kill++) s.Run("send EnemySpawner IncreaseDestroyedEnemies");
            // The text after the first "board" still contains an N.
            Assert.Contains("N", s.Run("wait 4", "screen").Split("board")[1]);
            Assert.Equal(0, Host.ExceptionCount);
        }
    }

    [Fact]
    public void InvadersWallDropsInAndKillsThePlayerStandingThere()
    {
        using (Session s = new Session())
        {
            // After the shot, the wall for column 2 waits far above (y over 100) with the player
            // still on the board. 2.5 s later it has landed on (2, 1, 1) and the player is gone,
            // and 2 s after that Level_01 loads.
            s.Run("load InvadersScene", "wait 1.5", "swipe 0 120", "wait 2");
            Assert.True(Pos("LaserWall_2").y > 100);
            Assert.Contains("@", s.Run("screen"));
            string shown = s.Run("wait 2.5", "screen");
            Assert.Equal(new Vector3(2, 1, 1), Pos("LaserWall_2"));
            Assert.DoesNotContain("@", shown);
            Assert.Contains("== Level_01", s.Run("wait 2", "screen"));
        }
    }

    [Fact]
    public void LevelGeneratorBuildsABoardWhoseFinalCubeLoadsTheNextIndex()
    {
        using (Session s = new Session())
        {
            // Reseeds Random before each load so each attempt can build a different board, and
            // stops at the first seed whose board has a player.
            for (int seed = 1; GameObject.FindGameObjectWithTag("Player") == null; seed++)
            {
                UnityEngine.Random.InitState(seed);
                s.Run("load LevelGeneratorScene", "wait 0.1");
            }
            s.Run("wait 2.5");
            // The static index counts the boards built in this scene, starting at 1 for the first.
            Assert.Equal(1, LevelGeneratorControl.levelIndex);
            // Destroyed keys compare equal to null in Unity, so the filter drops them, and each
            // remaining field is keyed by its (x, z).
            Dictionary<Vector2, char> fields = Board.Letters.Where(p => p.Key != null).ToDictionary(p => new Vector2(p.Key.transform.position.x, p.Key.transform.position.z), p => p.Value);
            Vector3 at = Pos("Player");
            Vector2 start = new Vector2(at.x, at.z), goal = fields.First(p => p.Value == 'F').Key;
            Assert.Equal(1, fields.Count(p => p.Value == 'F'));
            // Breadth-first search from the player's field. from holds the field each field was
            // first reached from, and the start maps to itself only to mark it visited.
            Dictionary<Vector2, Vector2> from = new Dictionary<Vector2, Vector2> { { start, start } };
            Queue<Vector2> open = new Queue<Vector2>(new[] { start });
            while (open.Count > 0)
            {
                Vector2 p = open.Dequeue();
                foreach (Vector2 d in Swipes.Keys)
                    if (fields.ContainsKey(p + d) && !from.ContainsKey(p + d)) { from[p + d] = p; open.Enqueue(p + d); }
            }
            List<string> path = new List<string>();
            // Walks back from F through from and puts each step's swipe in front. A start at (0,
            // 0) reaching F at (1, 1) via (1, 0) gives "swipe 120 -120" then "swipe 120 120"; an F
            // the search never reached makes the lookup throw.
            for (Vector2 p = goal; p != start; p = from[p]) path.Insert(0, Swipes[p - from[p]]);
            foreach (string swipe in path) s.Run(swipe, "wait 0.6");
            // Reaching F builds the next board, so the index becomes 2.
            s.Run("wait 2.5");
            Assert.Equal(2, LevelGeneratorControl.levelIndex);
        }
    }

    [Fact]
    public void DeathZoneReloadsTheGeneratorSceneWhenABodyFallsIn()
    {
        using (Session s = new Session())
        {
            s.Run("load LevelGeneratorScene", "wait 3");
            // A crate with a box collider and a rigidbody is placed above (-2, -2) and drops into
            // the death zone.
            GameObject body = Kit.Obj("Crate", null, new Vector3(-2, 3, -2));
            Kit.Box(body);
            body.AddComponent<Rigidbody>();
            // One second in, the output has no "Test" yet, which is one part after the split. 1.5
            // s later the screen holds two "Test" lines, and the level index is still 1.
            int loads = s.Run("wait 1").Split("Test").Length;
            Assert.Equal(1, loads);
            string shown = s.Run("wait 1.5", "screen");
            Assert.Equal(3, shown.Split("Test\n").Length);
            Assert.Equal(1, LevelGeneratorControl.levelIndex);
        }
    }

    [Fact]
    public void LevelEnumeratorCountsTheValidBoardsAndBuildsOne()
    {
        using (Session s = new Session())
        {
            string shown = s.Run("load LevelEnumeratorScene", "wait 0.1", "screen");
            // The enumerator reports 1296 possible boards and 30 generated levels, and builds one
            // four-field row with S and F at its two ends in either order.
            Assert.Contains("LevelGenerator: 1296 possibilities", shown);
            Assert.Contains("LevelGenerator: 30 levels generated", shown);
            Assert.Matches("board \\(x 0..3, z 0..0\\):\n  (S..F|F..S)\n", shown);
            Assert.Equal(1f, Pos("Start(Clone)").y);                          // above the default cube
        }
    }

    [Fact]
    public void OrientationFollowsTheDeviceAndTallScreensFitTheWidth()
    {
        using (Session s = new Session())
        {
            // The finally block restores the phone display and portrait orientation, so later
            // tests start from the phone layout.
            try
            {
                // With a 2048 by 2732 display a restart starts in landscape left. The game then
                // turns with the device to landscape right and keeps that orientation when the
                // device lies face up.
                s.Run("display 2048 2732 264");
                s.Restart();
                Assert.Equal(ScreenOrientation.LandscapeLeft, Screen.orientation);
                s.Run("device LandscapeRight", "wait 0.6");
                Assert.Equal(ScreenOrientation.LandscapeRight, Screen.orientation);
                s.Run("device FaceUp", "wait 0.6");
                Assert.Equal(ScreenOrientation.LandscapeRight, Screen.orientation);
                // A 750 by 1334 display restarts in portrait with landscape autorotation off.
                s.Run("display 750 1334 326");
                s.Restart();
                Assert.Equal(ScreenOrientation.Portrait, Screen.orientation);
                Assert.False(Screen.autorotateToLandscapeLeft);

                s.Run("load InvadersScene");
                // On 750 by 1334 the Invaders camera has size 5 and the canvas matches height (1).
                // The taller 1125 by 2436 display gets size 10.5 and a canvas that matches width
                // (0).
                Assert.Equal(5f, Camera.main.orthographicSize);
                Assert.Contains("matchWidthOrHeight=1 ", s.Run("inspect InvadersCanvas"));
                s.Run("display 1125 2436 458", "load InvadersScene");
                Assert.Equal(10.5f, Camera.main.orthographicSize);
                Assert.Contains("matchWidthOrHeight=0 ", s.Run("inspect InvadersCanvas"));
            }
            finally
            {
                s.Run("device Portrait", "display 750 1334 326");
                Screen.orientation = ScreenOrientation.Portrait;
            }
        }
    }

    [Fact]
    public void StartSceneDecorationsMove()
    {
        using (Session s = new Session())
        {
            s.Run("load StartScene", "wait 0.5");
            GameObject light = Commands.Named("Directional Light");
            // Half a second after loading, the light, its intensity and the ambient colour have
            // their set values.
            Assert.Equal(new Vector3(0, 3, 0), light.transform.position);
            Assert.Equal(1.35f, light.GetComponent<Light>().intensity);
            Assert.Equal(Kit.Hex("#9A9A9AFF"), RenderSettings.ambientLight);
            float clouds = Commands.Named("Clouds").transform.eulerAngles.z, cube = Commands.Named("TitleCube").transform.eulerAngles.y;
            s.Run("send MenuStar StartFadeOut 0.5", "wait 2.6");
            // The rotation deltas assume neither angle passes 360 during the 2.6 s: about 5.2
            // degrees about z for the clouds and about 78 degrees about y for the title cube.
            Assert.InRange(Commands.Named("Clouds").transform.eulerAngles.z - clouds, 5.1f, 5.3f);
            Assert.InRange(Commands.Named("TitleCube").transform.eulerAngles.y - cube, 77f, 80f);
            // After StartFadeOut each of the three title blocks has MoveOut set and the star has
            // FadeOut, with its anchored position within x 250..300 and y 500..600.
            for (int i = 0; i < 3; i++) Assert.Contains("true=MoveOut", s.Run("inspect TitleBlock" + i));
            Assert.Contains("true=FadeOut", s.Run("inspect MenuStar"));
            Vector2 star = Commands.Named("MenuStar").GetComponent<RectTransform>().anchoredPosition;
            Assert.InRange(star.x, 250f, 300f);
            Assert.InRange(star.y, 500f, 600f);
        }
    }

    [Fact]
    public void LevelOneHintsFadeInPulseAndTheRestartButtonHintsAfterDeath()
    {
        // Level 1 puts the deadly wall E right of the start and the final cube two rows up. The
        // swipe hint is hidden at 0.7 s, fully shown at 1.9 s and hidden again by a tap.
        using (Session s = new Session("level 1 4 6 Yellow\n..F\n..#\nSE#\n"))
        {
            Assert.Contains("group SwipeHint alpha 0.00", s.Run("load 1", "wait 0.7", "screen"));
            Assert.Contains("group SwipeHint alpha 1.00", s.Run("wait 1.2", "screen"));
            Assert.Contains("group SwipeHint alpha 0.00", s.Run("tap", "wait 0.4", "screen"));
            Assert.Contains("group GoalHint alpha 0.00", s.Run("screen"));
            Assert.DoesNotContain("Tutorial", s.Run("inspect ReloadButton"));
            // Rolling into E kills the player; the goal hint is no longer at alpha 0, and the
            // reload button has its Tutorial trigger set.
            string shown = s.Run("swipe 120 -120", "wait 0.5", "screen", "inspect ReloadButton");
            Assert.DoesNotContain("@", shown);
            Assert.DoesNotContain("group GoalHint alpha 0.00", shown);
            Assert.Contains("true=Tutorial", shown);
            // After a reload and a tap, the swipe hint stays hidden through the next 2 s.
            Assert.Contains("group SwipeHint alpha 0.00", s.Run("load 1", "wait 0.2", "tap", "wait 2", "screen"));
        }
    }

    [Fact]
    public void WheelSpinsWhileUpArrowIsHeldAndWritesTheClampedMotion()
    {
        using (Session s = new Session())
        {
            // Half a second of UpArrow gives a motion amount near 0.1; two more seconds leave it
            // held at the 0.25 cap.
            s.Run("load WheelExample", "hold UpArrow 0.5");
            Renderer wheel = Commands.Named("Wheel").GetComponent<Renderer>();
            Assert.Equal(0.1f, wheel.material.GetFloat("_MotionAmount"), 2);
            s.Run("hold UpArrow 2");
            Assert.Equal(0.25f, wheel.material.GetFloat("_MotionAmount"));
        }
    }

    [Fact]
    public void MaterialFactoryCachesOneMaterialPerShaderUntilDisposed()
    {
        // Get returns one cached material per shader name and throws ArgumentException for an
        // empty name. Dispose destroys the cached materials, so the old reference compares equal
        // to null and the next Get builds a new one.
        MaterialFactory factory = new MaterialFactory();
        Material bloom = factory.Get("Hidden/Post FX/Bloom");
        Assert.Same(bloom, factory.Get("Hidden/Post FX/Bloom"));
        Assert.NotSame(bloom, factory.Get("Hidden/Post FX/Fog"));
        Assert.Throws<ArgumentException>(() => factory.Get(""));
        factory.Dispose();
        Assert.True(bloom == null);
        Assert.NotSame(bloom, factory.Get("Hidden/Post FX/Bloom"));
    }
}
