/*
 * The invaders level, the two level generators, the wheel example, and the decorations added to
 * the start scene (level 0 here) and the levels. BoardLetter is the host's own part: it draws a
 * prefab copy that the scripts make on the board (enemies, generated fields).
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public class BoardLetter : MonoBehaviour
    {
        public char letter;

        void Awake()
        {
            Board.Mark(gameObject, letter);
        }
    }

    public static class Extras
    {
        /// <summary>Two rows: plain fields at z 0 (start x 2), at z 1 laser cubes in the enemy rows
        /// x -1, 1, 3, 5 and deadly walls dropping in between.</summary>
        public static void Invaders()
        {
            Board.Letters.Clear();
            Transform floor = Kit.Obj("Floor").transform;
            for (int x = -1; x <= 5; x++)
            {
                Common.Field(floor, x, 0, '#');
                if (x % 2 != 0)
                {
                    InvadersLaserCube laser = Common.Field(floor, x, 1, 'L', "Untagged").AddComponent<InvadersLaserCube>();
                    Cubes.Beam(laser.gameObject, out laser.laser, out laser.LaserImpactEmitter, out laser.LaserLightEffect, out laser.LaserOutput);
                    continue;
                }
                Common.Field(floor, x, 1, '#');
                GameObject wall = Kit.Trigger("LaserWall_" + x, floor, new Vector3(x, 1, 1));
                wall.AddComponent<Wall>();
                wall.AddComponent<WallController>().Laser = Kit.Obj("WallLaser", wall.transform).AddComponent<ParticleSystem>();
            }

            GameObject player = Common.Player(new Vector3(2, 0.9f, 0));
            player.GetComponent<TouchControl>().InvadersMode = true;
            Common.CameraRig("Blue", player).gameObject.AddComponent<IPhoneX_Hack>();
            Common.Light();

            LevelScene.Pool();

            GameObject canvas = Kit.UI("InvadersCanvas", null);
            canvas.AddComponent<Canvas>();
            canvas.AddComponent<CanvasScaler>().matchWidthOrHeight = 1f;
            canvas.AddComponent<IPhoneX_Hack>();
            LevelScene.MenuButtons(canvas.transform, false);

            EnemySpawner spawner = Kit.Obj("EnemySpawner").AddComponent<EnemySpawner>();
            spawner.KillCounter = Kit.Text("KillCounter", canvas.transform, "- 000 -");
            spawner.enemyInterval = 2f;
            spawner.enemyCountPerInterval = 1;
            spawner.maxEnemyCount = 5;
            spawner.maxEffectCount = 3;
            spawner.EnemyPrefab = Host.Prefab("Enemy");
            spawner.EnemyPrefab.transform.rotation = Quaternion.Euler(0, 180, 0);
            Kit.Box(spawner.EnemyPrefab);
            spawner.EnemyPrefab.AddComponent<MeshRenderer>();
            spawner.EnemyPrefab.AddComponent<InvadersEnemy>().speed = 1f;
            spawner.EnemyPrefab.AddComponent<BoardLetter>().letter = 'N';
            spawner.EffectPrefab = Host.Prefab("EnemyEffect");
            spawner.EffectPrefab.AddComponent<ParticleSystem>();
            Transform ship = Kit.Obj("Ship", null, new Vector3(2, 0, -3)).transform;
            spawner.oldShipParts = new[] { Kit.Obj("ShipPartOld", ship, Vector3.zero).transform };
            spawner.newShipParts = new[] { Kit.Obj("ShipPartNew", ship, new Vector3(0, -3, -1)).transform };
        }

        /// <summary>A field prefab (pivot > cube as Common.Field makes it) whose copies draw on the
        /// board; returns the cube.</summary>
        static GameObject FieldPrefab(string name, char letter, string tag)
        {
            GameObject cube = Common.Field(Host.Prefab(name).transform, 0, 0, letter, tag);
            Board.Letters.Remove(cube);
            cube.AddComponent<BoardLetter>().letter = letter;
            return cube;
        }

        /// <summary>LevelGeneratorControl builds a random board around a final cube; the player
        /// prefab is its start cube.</summary>
        public static void Generator()
        {
            Board.Letters.Clear();
            LevelGeneratorControl gen = Kit.Obj("LevelGenerator", null, Vector3.zero, "LevelGenerator").AddComponent<LevelGeneratorControl>();
            gen.defaultCube = gen.cubeGreen = gen.cubeGreen_2 = FieldPrefab("DefaultCube", '#', "RegularField").transform.root.gameObject;
            CubeDestroyerControl laser = FieldPrefab("CubeDestroyer", 'L', "Untagged").AddComponent<CubeDestroyerControl>();
            Cubes.Beam(laser.gameObject, out laser.laser, out laser.LaserImpactEmitter, out laser.LaserLightEffect, out laser.LaserOutput);
            gen.cubeDestroyer = laser.transform.root.gameObject;
            GameObject final = FieldPrefab("FinalCube", 'F', "Untagged");
            final.AddComponent<NextLevelControl>();
            // Tall enough to touch the player standing on it: the stand-in has no resting contact.
            final.GetComponent<BoxCollider>().size = new Vector3(1, 1.5f, 1);
            gen.finalCube = gen.cubeFinal = final.transform.root.gameObject;
            GameObject player = Common.Player(Vector3.zero).transform.parent.gameObject;
            player.isAsset = true;
            gen.startCube = gen.player = player;

            GameObject death = Kit.Obj("DeathZone", null, new Vector3(3.5f, -10, 2.5f));
            Kit.Box(death).size = new Vector3(40, 1, 40);
            death.AddComponent<DeathZoneControl>();
            Common.CameraRig("Green", null);
            Common.Light();
        }

        /// <summary>LevelGenerator enumerates every valid 4 x 1 board and builds one.</summary>
        public static void Enumerator()
        {
            Board.Letters.Clear();
            LevelGenerator gen = Kit.Obj("LevelGenerator").AddComponent<LevelGenerator>();
            gen.levelSize = new Vector2(4, 1);
            gen.cubeTypes = new List<CubeType> { CubeType.EMPTY, CubeType.DEFAULT, CubeType.RED, CubeType.BLUE, CubeType.START, CubeType.TARGET };
            gen.DefaultPrefab = FieldPrefab("Default", '#', "RegularField").transform.root.gameObject;
            gen.RedPrefab = FieldPrefab("Red", 'R', "Untagged").transform.root.gameObject;
            gen.BluePrefab = FieldPrefab("Blue", 'U', "Untagged").transform.root.gameObject;
            gen.TargetPrefab = FieldPrefab("Target", 'F', "Untagged").transform.root.gameObject;
            gen.StartPrefab = Host.Prefab("Start");
            Kit.Obj("StartMarker", gen.StartPrefab.transform, Vector3.zero).AddComponent<BoardLetter>().letter = 'S';
            Kit.Obj("Main Camera", null, new Vector3(-3, 10, -2), "MainCamera").AddComponent<Camera>();
        }

        /// <summary>A wheel with a rigidbody that the arrow keys spin; its renderer shows the
        /// motion amount.</summary>
        public static void Wheel()
        {
            Board.Letters.Clear();
            Kit.Obj("Main Camera", null, new Vector3(0, 1, -5), "MainCamera").AddComponent<Camera>();
            GameObject wheel = Kit.Obj("Wheel");
            wheel.AddComponent<Rigidbody>().useGravity = false;
            ExampleWheelController control = wheel.AddComponent<ExampleWheelController>();
            control.acceleration = 20f;
            control.motionVectorRenderer = wheel.AddComponent<MeshRenderer>();
            control.motionVectorRenderer.sharedMaterial = new Material(Shader.Find("MotionVectors")) { name = "WheelMaterial" };
        }

        /// <summary>Adds the decorations of a level (0: the start scene).</summary>
        public static void Decorate(int level, GameObject player)
        {
            RotateClouds clouds = Kit.Obj("Clouds", null, new Vector3(3, 8, 3)).AddComponent<RotateClouds>();
            clouds.speed = 2f;
            clouds.direction = 1;
            if (level == 0) Title();
            if (level == 1) Tutorials(player);
        }

        /// <summary>The start scene's title cube, the cubes that move out of the title and a star
        /// that glides away.</summary>
        static void Title()
        {
            GameObject title = Kit.Obj("TitleCube", null, new Vector3(3, 3, 6));
            title.AddComponent<MeshRenderer>();
            title.AddComponent<RotateControl>().speedMod = 30f;
            for (int i = 0; i < 3; i++)
            {
                GameObject cube = Kit.Obj("TitleBlock" + i, null, new Vector3(2 + i, 2, 6));
                cube.AddComponent<MeshRenderer>();
                cube.AddComponent<CubeAnimationControler>().anim = Kit.Animator(cube);
            }
            Transform canvas = Kit.UI("DecorationCanvas", null).transform;
            Image target = Kit.Image("StarTarget", canvas);
            target.rectTransform.anchoredPosition = new Vector2(300, 600);
            Image star = Kit.Image("MenuStar", canvas);
            Kit.Animator(star.gameObject);
            star.gameObject.AddComponent<StarAnimationControl>().m_targetObject = target.gameObject;
        }

        /// <summary>Level 1: the swipe hint, the goal hint that pulses once the player rolled off
        /// the start, and the restart hint when the player dies.</summary>
        static void Tutorials(GameObject player)
        {
            Transform canvas = Kit.UI("TutorialCanvas", null).transform;
            CanvasGroup swipe = Kit.Group("SwipeHint", canvas, 0f);
            Kit.Text("SwipeHintText", swipe.transform, "SWIPE TO ROLL");
            swipe.gameObject.AddComponent<Tutorial>().Holder = swipe;

            // The trigger is a camera trigger volume beside the start that hides itself when the
            // player enters it.
            Vector3 start = player.transform.position;
            GameObject next = Board.Letters.Keys.FirstOrDefault(f => Board.Letters[f] == '#' && Mathf.Abs(f.transform.position.x - start.x) + Mathf.Abs(f.transform.position.z - start.z) == 1f);
            if (next != null)
            {
                GameObject volume = Kit.Trigger("HintTrigger", null, next.transform.position + Vector3.up, 0.8f);
                CamTrigger trigger = volume.AddComponent<CamTrigger>();
                trigger.followMode = 0;
                trigger.objectsToHide = new[] { volume };
                trigger.objectsToShow = new GameObject[0];
                CanvasGroup goal = Kit.Group("GoalHint", canvas, 0f);
                Kit.Text("GoalHintText", goal.transform, "ROLL TO THE GOAL");
                Tutorial pulse = goal.gameObject.AddComponent<Tutorial>();
                pulse.Holder = goal;
                pulse.hasTrigger = true;
                pulse.trigger = volume;
            }

            player.AddComponent<TutorialRestartLevel>();
            GameObject restart = GameObject.FindGameObjectWithTag("RestartButton");
            if (restart != null && restart.GetComponent<Animator>() == null) Kit.Animator(restart);
        }
    }
}
