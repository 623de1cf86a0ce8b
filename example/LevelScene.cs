/*
 * A level scene (build index 1-80) from its layout in the levels file: the fields in
 * LevelContainer, the start point, the player, camera rig and light, the star condition, step
 * counter, level text, in-game GUI, object pool and the in-level menu with its finished panel.
 * Letters: . nothing, # plain field, S start, F final cube, X obstacle, E deadly wall; the other
 * letters are built by Cubes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Builds a level scene from its layout in the levels file. Build walks the chosen level's rows
    /// and hands each letter to AddField, which puts the fields under LevelContainer. Cubes.Finish
    /// then gets the LevelContext with the container and the portal and gate lists. After that
    /// UndoParts adds the undo components, and the start point, player, camera rig, star condition,
    /// undo manager, pool, in-game menu and decorations follow. Board.Letters is the shared state:
    /// Build clears it, the field builders and Board.Mark fill it, and UndoParts reads it. The
    /// invaders level also uses Pool and MenuButtons.
    /// </summary>
    public class LevelContext
    {
        public Level Level;
        public Transform Container;
        public readonly List<GameObject> Portals = new List<GameObject>();
        public readonly List<GameObject> Gates = new List<GameObject>();
    }

    public static class LevelScene
    {
        public static void Build(int number)
        {
            // Board.Letters is static. Without this clear, marks from an earlier scene would get
            // undo components in UndoParts and could be picked as the hint field in
            // Extras.Tutorials.
            Board.Letters.Clear();
            // Levels.For falls back to the file's first layout when this build index has none of
            // its own.
            LevelContext ctx = new LevelContext { Level = App.Levels.For(number) };
            GameObject container = Kit.Obj("LevelContainer");
            container.AddComponent<HardcoreLevelMod>();
            ctx.Container = container.transform;
            Vector3 start = Vector3.zero;
            List<string> rows = ctx.Level.Rows;
            for (int row = 0; row < rows.Count; row++)
                for (int x = 0; x < rows[row].Length; x++)
                {
                    // Rows are listed top to bottom, so the first row gets the highest z. With 3
                    // rows, row 0 becomes z 2 and row 2 becomes z 0.
                    int z = rows.Count - 1 - row;
                    char c = rows[row][x];
                    // If a layout has several S letters, the last one read wins. If it has none,
                    // the start point sits above the origin.
                    if (c == 'S') start = new Vector3(x, 0, z);
                    AddField(ctx, c, x, z);
                }
            // This runs once every cell is built, so Cubes can link pieces across the whole board.
            Cubes.Finish(ctx);
            // This reads Board.Letters, so it needs every field, including those from
            // Cubes.Finish, to be marked already.
            UndoParts(ctx.Container);

            GameObject startPoint = Kit.Obj("StartPoint", container.transform, start + Vector3.up);
            startPoint.AddComponent<MeshRenderer>();
            startPoint.AddComponent<StartPointControl>();

            GameObject player = Common.Player(Vector3.zero);
            // The object CameraRig returns has a parent that holds QBSmoothFollow. That follow
            // script is the rig handed to every Gate02Control in the container.
            QBSmoothFollow rig = Common.CameraRig(ctx.Level.Colour, player).transform.parent.GetComponent<QBSmoothFollow>();
            foreach (Gate02Control key in container.GetComponentsInChildren<Gate02Control>()) key.cam = rig;
            Common.Light();

            StarConditionControl stars = Kit.Obj("StarCondition", null, Vector3.zero, "StarCondition").AddComponent<StarConditionControl>();
            stars.star3 = ctx.Level.Star3;
            stars.star2 = ctx.Level.Star2;
            Kit.Obj("UndoManager").AddComponent<UndoManager>();
            Pool();
            Menu(player);
            Extras.Decorate(number, player);
        }

        /// <summary>What undo puts back: move cubes, broken cubes and the fields next to a
        /// switcher.</summary>
        static void UndoParts(Transform container)
        {
            foreach (KeyValuePair<GameObject, char> p in Board.Letters)
            {
                // Each marked object is the cube under its pivot, as Common.Field makes it, so the
                // undo components go on the pivot.
                Transform pivot = p.Key.transform.parent;
                if (p.Value == 'M') pivot.gameObject.AddComponent<DefaultUndo>();
                else if (p.Value == 'B') pivot.gameObject.AddComponent<BrokenCubeUndo>();
                else if (p.Value == 'W')
                    foreach (Transform other in container)
                        if (Vector3.Distance(other.position, pivot.position) == 1f && other.GetComponent<DefaultUndo>() == null)
                            other.gameObject.AddComponent<DefaultUndo>();
            }
        }

        static void AddField(LevelContext ctx, char c, int x, int z)
        {
            switch (c)
            {
                case '.': return;
                case '#':
                case 'S':
                    // The start cell is built as a plain field. The start point object above it is
                    // made later, in Build.
                    Common.Field(ctx.Container, x, z, c == 'S' ? '#' : c);
                    return;
                case 'F':
                    Common.Field(ctx.Container, x, z, 'F', "Untagged").AddComponent<FinalCubeControl>();
                    return;
                case 'X':
                    // An X cell gets a plain field with a solid box above it at height 1.
                    Common.Field(ctx.Container, x, z, '#');
                    GameObject obstacle = Kit.Obj("Obstacle_" + x + "_" + z, ctx.Container, new Vector3(x, 1, z));
                    Kit.Box(obstacle);
                    obstacle.AddComponent<MeshRenderer>();
                    Board.Mark(obstacle, 'X');
                    return;
                case 'E':
                    // An E cell is like X, but its box is a trigger with Wall on it, and it is
                    // marked E.
                    Common.Field(ctx.Container, x, z, '#');
                    GameObject wall = Kit.Obj("DeadlyWall_" + x + "_" + z, ctx.Container, new Vector3(x, 1, z));
                    Kit.Box(wall, true);
                    wall.AddComponent<Wall>();
                    Board.Mark(wall, 'E');
                    return;
                default:
                    // Cubes.Build is tried first, then BeeScene.BuildLetter. A warning is logged
                    // and the cell stays empty only when both return false.
                    if (!Cubes.Build(ctx, c, x, z) && !BeeScene.BuildLetter(ctx, c, x, z)) Debug.LogWarning("levels file: unknown letter " + c);
                    return;
            }
        }

        /// <summary>The ObjectPool with the player-die, wall- and floor-destroyer emitters.</summary>
        public static void Pool()
        {
            ObjectPool pool = Kit.Obj("ObjectPool").AddComponent<ObjectPool>();
            pool.itemsToPool = new List<ObjectPoolItem>();
            foreach (string tag in new[] { "PlayerDieEmitter", "WallDestroyerEmitter", "FloorDestroyerEmitter" })
            {
                GameObject prefab = Host.Prefab(tag);
                prefab.tag = tag;
                prefab.AddComponent<ParticleSystem>();
                prefab.AddComponent<ParticleSystemRenderer>();
                // Each emitter prefab is tagged with its own name, and three copies of each are
                // listed.
                pool.itemsToPool.Add(new ObjectPoolItem { amountToPool = 3, objectToPool = prefab });
            }
        }

        /// <summary>The MenuControl with the buttons and labels that it and Wall use (the undo
        /// button in levels).</summary>
        public static MenuControl MenuButtons(Transform canvas, bool undo)
        {
            MenuControl menu = Kit.Obj("MenuControl").AddComponent<MenuControl>();
            menu.ReloadBtn = Kit.Button("ReloadButton", canvas, menu.levelRestart);
            // Extras.Tutorials finds this button by the RestartButton tag and gives it an
            // Animator.
            menu.ReloadBtn.tag = "RestartButton";
            menu.levelSelectIngame = Kit.Button("LevelSelectButton", canvas, menu.ShowLevelSelect).gameObject;
            // Only level scenes pass true here; the invaders level builds its menu without an undo
            // button.
            if (undo) Kit.Button("UndoButton", canvas, menu.PerformeUndo);
            menu.BackBtn = Kit.Button("BackButton", canvas, menu.BackToStart);
            menu.FailBtn = Kit.Button("FailButton", canvas, menu.FailedBackToStart);
            menu.LevelNumberLabel = Kit.Text("LevelText", canvas);
            menu.LevelNumberLabelHardcore = Kit.Text("HardcoreLevelText", canvas);
            // StepCounter starts as a bare UI object. Menu adds its Text and StepCounter
            // components afterwards.
            menu.StepCounter = Kit.UI("StepCounter", canvas);
            return menu;
        }

        static void Menu(GameObject player)
        {
            GameObject canvas = Kit.UI("IngameCanvas", null);
            Kit.Animator(canvas);
            GameObject gui = Kit.Obj("IngameGUI", null, Vector3.zero, "IngameGUI");
            IntroAnimationControl intro = gui.AddComponent<IntroAnimationControl>();
            intro.player = player.GetComponent<Animator>();
            intro.FadeOutObjects = new[] { canvas };

            MenuControl menu = MenuButtons(canvas.transform, true);
            // The start, level select, social media and about buttons of IntroAnimationControl all
            // point at the one in-game canvas.
            intro.startButton = intro.levelSelectButton = intro.socialMediaButton = intro.aboutButton = canvas;
            menu.canvasGroup = canvas;
            menu.jubelTexte = new[] { "GREAT", "WELL DONE", "AWESOME", "PERFECT" };
            menu.LevelNumberLabel.gameObject.AddComponent<InitLevelTextControl>();

            GameObject counter = menu.StepCounter;
            counter.AddComponent<Text>();
            StepCounter steps = counter.AddComponent<StepCounter>();
            steps.Star1 = Kit.Image("StepStar1", counter.transform);
            steps.Star2 = Kit.Image("StepStar2", counter.transform);
            steps.Star3 = Kit.Image("StepStar3", counter.transform);
            steps.LightColor = Color.white;

            // The button is made with no handler because the click has to call the Screenshot
            // component, which is added on the next line.
            Button shot = Kit.Button("ScreenshotButton", canvas.transform, null);
            Screenshot screenshot = shot.gameObject.AddComponent<Screenshot>();
            screenshot.ScreenshotBtn = shot.GetComponent<Image>();
            screenshot.scale = 1;
            shot.onClick.AddListener(() => screenshot.TakeScreenshot("level"));
            Kit.Button("CaptureButton", canvas.transform, menu.Capture);

            // With alpha 0, Kit.Group also makes the finished panel non-interactable and stops it
            // blocking raycasts until something raises its alpha.
            CanvasGroup finished = Kit.Group("FinishedUI", canvas.transform, 0f);
            menu.FinishedUI = (RectTransform)finished.transform;
            Transform f = finished.transform;
            Kit.Image("FinishedBackground", f);
            menu.LevelSelectFinishedUI = Kit.Button("LevelSelectFinished", f, menu.LevelSelectAfterFinished);
            menu.PlayBtn = Kit.Button("NextButton", f, menu.LoadNextLevel);
            menu.LevelReloadFinishedUI = Kit.Button("ReloadFinished", f, menu.ReloadLevelAfterFinished);
            Transform panel = Kit.UI("StarsPanel", f).transform;
            // The three finished stars are tinted gold, in opaque RGBA hex.
            for (int i = 1; i <= 3; i++) Kit.Image("FinishedStar" + i, panel).color = Kit.Hex("#FFD700FF");
            Kit.Text("FinishedLevelText", panel);
            for (int i = 1; i <= 3; i++) Kit.Image("StarSlot" + i, panel);
            Kit.Text("FinishedSteps", panel);
            Kit.Text("CheerText", f);
        }
    }
}
