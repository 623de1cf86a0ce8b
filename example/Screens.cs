/*
 * The menu screens: LevelSelectNew (8 stages of 10 level buttons, locks, stage swipe, back
 * buttons), SettingsScene (toggles, volume, reset, unlock all, links, share), AboutScene (a fading
 * credits holder), RateScene (a small board: a laser removes the wall, then the rate cube comes
 * down and stepping on it shows the rate panel; the rate prompt asks once) and StatsScene.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Every method here builds one screen by creating objects through Kit and writing their public
    /// fields directly. Parts that must reach one another, such as holders, texts and buttons, are
    /// handed over as references rather than looked up later.
    /// </summary>
    public static class Screens
    {
        /// <summary>
        /// Builds the level select screen. The LevelSelectMenu, the AllLevelButtons and the
        /// LevelSelectInputController are wired to each other, and they share the stage holder, the
        /// star count text and the back buttons built below.
        /// </summary>
        public static void LevelSelect()
        {
            // Passing false means this camera gets no CameraControl, unlike the Settings, About
            // and Stats screens.
            MenuCamera(false);
            Transform canvas = Kit.UI("LevelSelectCanvas", null).transform;
            LevelSelectMenu menu = Kit.Obj("LevelSelectMenu").AddComponent<LevelSelectMenu>();
            AllLevelButtons all = Kit.Obj("AllLevelButtons").AddComponent<AllLevelButtons>();
            LevelSelectInputController input = Kit.Obj("LevelSelectInput").AddComponent<LevelSelectInputController>();
            menu.allLevelButtons = all;
            menu.inputController = input;
            // StageCount has to match the 8 stages the loop below creates. If one changes without
            // the other, the component's count and the children of the holder disagree.
            all.StageCount = 8;
            all.Holder = Kit.UI("StageHolder", canvas).transform;
            // The input controller is given the very holder object that AllLevelButtons keeps, so
            // both act on the same row of stages.
            input.AllLevelButtonsHolder = all.Holder.gameObject;
            List<LockedImage> locks = new List<LockedImage>();
            for (int st = 1; st <= 8; st++)
            {
                // Stages sit side by side, 1438 units apart on x. For example, stage 3 is placed
                // at anchoredPosition (2876, 0).
                Transform stage = Kit.Group("Stage" + st, all.Holder, 1f).transform;
                ((RectTransform)stage).anchoredPosition = new Vector2((st - 1) * 1438, 0);
                // Stage st gets levels (st - 1) * 10 + 1 through st * 10, so stage 3 holds levels
                // 21 to 30, and the 8 stages cover levels 1 to 80.
                for (int lv = 1; lv <= 10; lv++) LevelButton(stage, (st - 1) * 10 + lv);
                // Stage 1 gets no lock. lockedImages therefore has 7 entries, for stages 2 to 8,
                // and stage st sits at index st - 2.
                if (st == 1) continue;
                LockedImage locked = Kit.Image("Lock" + st, stage).gameObject.AddComponent<LockedImage>();
                locked.stage = st;
                locked.conditionText = Kit.Text("Lock" + st + "Text", locked.transform);
                locks.Add(locked);
            }
            menu.lockedImages = locks.ToArray();

            // The chained assignment gives the menu and the input controller one and the same Text
            // object.
            menu.CollectedStarsText = input.collectedStarsText = Kit.Text("CollectedStars", canvas);
            input.starImage = Kit.Image("StarImage", canvas);
            input.DarkColor = Kit.Hex("#242424FF");
            input.LightColor = Color.white;
            input.ButtonPressBlocker = Kit.Image("ButtonPressBlocker", canvas).gameObject;
            // With raycastTarget off, the blocker image does not catch presses, so the buttons
            // under it stay usable.
            input.ButtonPressBlocker.GetComponent<Image>().raycastTarget = false;
            input.indexer = Kit.Image("Indexer", canvas);
            input.indexerText = Kit.Text("IndexerText", input.indexer.transform);
            menu.ObjectsToFade = new[] { input.starImage };

            Button back = Kit.Button("BackToGameButton", canvas, menu.BackToGame);
            Kit.Image("BackToGameIcon", back.transform);
            // The back-to-game button's RectTransform is also stored as the menu's
            // LevelSelectButton.
            menu.LevelSelectButton = (RectTransform)back.transform;
            Button start = Kit.Button("BackToStartButton", canvas, menu.BackToStart);
            menu.ObjectsToMove = new[] { (RectTransform)start.transform };
        }

        /// <summary>
        /// Builds one level button: the number text, three star images, a blocked image and the two
        /// colours that LevelButton uses.
        /// </summary>
        static void LevelButton(Transform stage, int level)
        {
            // The "00" format pads to two digits, so level 7 becomes "Level07" and level 42
            // becomes "Level42". Each of the 80 names is unique.
            string name = "Level" + level.ToString("00");
            // The button is made without a handler, because the handler is StartLevel on the
            // LevelButton that only exists after the next line.
            Button b = Kit.Button(name, stage, null);
            LevelButton lb = b.gameObject.AddComponent<LevelButton>();
            b.onClick.AddListener(lb.StartLevel);
            lb.text = Kit.Text(name + "Number", b.transform);
            lb.star01 = Kit.Image(name + "Star1", b.transform);
            lb.star02 = Kit.Image(name + "Star2", b.transform);
            lb.star03 = Kit.Image(name + "Star3", b.transform);
            lb.blocked = Kit.Image(name + "Blocked", b.transform);
            lb.ReachedColor = Kit.Hex("#FFD700FF");
            // The last byte is alpha, so not-reached elements come out grey at about half opacity,
            // while reached ones are fully opaque.
            lb.NotReachedColor = Kit.Hex("#80808080");
        }

        public static void Settings()
        {
            MenuCamera(true);
            Transform canvas = Kit.UI("SettingsCanvas", null).transform;
            GameObject go = Kit.Obj("SettingsMenu");
            SettingsMenu menu = go.AddComponent<SettingsMenu>();
            // NativeShare is added to the same GameObject as SettingsMenu.
            go.AddComponent<NativeShare>();
            menu.BackButton = Kit.Button("BackButton", canvas, menu.BackToStart);
            Kit.Image("BackIcon", menu.BackButton.transform);
            menu.TitleImage = Kit.Image("SettingsTitle", canvas);

            Transform left = Kit.UI("HolderLeft", canvas).transform;
            menu.HolderLeft = (RectTransform)left;
            Toggle(left, "Sound", ToggleButton.SettingType.SOUND);
            Toggle(left, "Music", ToggleButton.SettingType.MUSIC);
            menu.VolumeButton = Kit.Button("VolumeButton", left, menu.ToggleVolume);
            Kit.Button("ResetButton", left, menu.ShowReset);
            Kit.Button("UnlockAllButton", left, menu.UnlockAll);

            Transform right = Kit.UI("HolderRight", canvas).transform;
            menu.HolderRight = (RectTransform)right;
            // The share and rate holders both sit on the right-hand holder. ShowShare and ShowRate
            // (the Twitter and store buttons below) open them, and their close buttons call
            // HideShare and HideRate.
            menu.ShareHolder = Kit.Group("ShareHolder", right, 1f);
            Kit.Button("ShareButton", menu.ShareHolder.transform, menu.Share);
            Kit.Button("ShareCloseButton", menu.ShareHolder.transform, menu.HideShare);
            menu.RateHolder = Kit.Group("RateHolder", right, 1f);
            Button rate = Kit.Button("RateButton", menu.RateHolder.transform, menu.RateOnAppStore);
            // The rate button carries two icons, apple and notApple, which SettingsMenu stores
            // side by side.
            menu.apple = Kit.Image("AppleIcon", rate.transform);
            menu.notApple = Kit.Image("StoreIcon", rate.transform);
            Kit.Button("RateCloseButton", menu.RateHolder.transform, menu.HideRate);
            Kit.Button("TwitterButton", right, menu.ShowShare);
            Kit.Button("StoreButton", right, menu.ShowRate);
            Kit.Button("FacebookButton", right, menu.ShowFacebook);

            // The reset panel is a plain UI object. Yes calls Reset and No calls HideReset; the
            // ShowReset button above opens it.
            menu.ResetPanel = Kit.UI("ResetPanel", canvas);
            Kit.Text("ResetQuestion", menu.ResetPanel.transform, "RESET ALL PROGRESS?");
            Kit.Button("ResetYesButton", menu.ResetPanel.transform, menu.Reset);
            Kit.Button("ResetNoButton", menu.ResetPanel.transform, menu.HideReset);
        }

        /// <summary>
        /// Builds one setting toggle. As with level buttons, the listener is added after the
        /// ToggleButton exists, and type selects which setting it switches.
        /// </summary>
        static void Toggle(Transform parent, string name, ToggleButton.SettingType type)
        {
            Button b = Kit.Button(name + "Button", parent, null);
            ToggleButton t = b.gameObject.AddComponent<ToggleButton>();
            b.onClick.AddListener(t.Toggle);
            t.type = type;
            t.ImageOn = Kit.Image(name + "On", b.transform);
            t.ImageOff = Kit.Image(name + "Off", b.transform);
        }

        public static void About()
        {
            MenuCamera(true);
            // The holder is made with 0f where most groups here use 1f, and AboutSceneControl
            // receives it as its Holder.
            CanvasGroup holder = Kit.Group("AboutHolder", Kit.UI("AboutCanvas", null).transform, 0f);
            Kit.Text("AboutText", holder.transform, "CREDITS");
            AboutSceneControl about = Kit.Obj("AboutSceneControl").AddComponent<AboutSceneControl>();
            about.Holder = holder;
            // The credits move toward (0, 1500) over moveDuration, which is 30 seconds.
            about._toPos = new Vector2(0, 1500);
            about.moveDuration = 30f;
        }

        /// <summary>Floor 0..3 on z 0: start, laser (L), a wall (X) over x 2, the rate cube (R) up
        /// at x 3.</summary>
        public static void Rate()
        {
            // Board.Letters is emptied first, so only the marks of this board are in it.
            Board.Letters.Clear();
            Transform board = Kit.Obj("RateBoard").transform;
            Common.Field(board, 0, 0, '#');
            // The laser field passes "Untagged" as its tag, where the other fields use
            // Common.Field's default. Cubes.Beam fills the laser, impact emitter, light and output
            // fields through out arguments.
            CubeDestroyerControl laser = Common.Field(board, 1, 0, 'L', "Untagged").AddComponent<CubeDestroyerControl>();
            Cubes.Beam(laser.gameObject, out laser.laser, out laser.LaserImpactEmitter, out laser.LaserLightEffect, out laser.LaserOutput);
            Common.Field(board, 2, 0, '#');
            // The wall stands at height 1 over the field at x 2. It is marked 'X' and is given to
            // RateManager as its only wall.
            GameObject wall = Kit.Obj("Wall", board, new Vector3(2, 1, 0));
            Kit.Box(wall);
            wall.AddComponent<MeshRenderer>();
            Board.Mark(wall, 'X');
            // The rate cube starts at height 4 over x 3, carrying its own 'R' field as a child.
            // The trigger sits one unit above the cube.
            Transform rateCube = Kit.Obj("RateCube", board, new Vector3(3, 4, 0)).transform;
            Common.Field(rateCube, 0, 0, 'R');
            GameObject trigger = Kit.Trigger("RateTrigger", rateCube, Vector3.up);
            RateManager manager = Kit.Obj("RateManager").AddComponent<RateManager>();
            manager.walls = new[] { wall };
            manager.RateCube = rateCube;

            // The player starts at height 0.9 here, while StartScene places it at the origin.
            GameObject player = Common.Player(new Vector3(0, 0.9f, 0));
            Common.CameraRig("Rate", player);
            Common.Light();
            LevelScene.Pool();

            Transform canvas = Kit.UI("RateCanvas", null).transform;
            RateMenu menu = Kit.Obj("RateMenu").AddComponent<RateMenu>();
            menu.TitleImage = Kit.Image("RateTitle", canvas);
            menu.Holder = Kit.Group("RatePanel", canvas, 0f);
            // The panel group is built with 0f but is made interactable, so RateTrigger, which
            // receives this Holder, acts on a group that already takes input.
            menu.Holder.interactable = true;
            Kit.Text("RateQuestion", menu.Holder.transform, "DO YOU LIKE THE GAME?");
            Kit.Button("RateButton", menu.Holder.transform, menu.RateOnAppStore);
            Kit.Button("BackButton", canvas, menu.BackToStart);
            trigger.AddComponent<RateTrigger>().Holder = menu.Holder;
            // AskForRate is created with time set to 1.
            Kit.Obj("AskForRate").AddComponent<AskForRate>().time = 1;
        }

        public static void Stats()
        {
            MenuCamera(true);
            Transform canvas = Kit.UI("StatsCanvas", null).transform;
            StatsManagerControl stats = Kit.Obj("StatsManager").AddComponent<StatsManagerControl>();
            // GetFields() returns every public field of StatsManagerControl, and each one gets a
            // new Text showing "-". The object name drops "ValueText" for "Value", so a field
            // LevelsValueText gives an object LevelsValue. Each public field must accept a Text,
            // or SetValue throws.
            foreach (FieldInfo f in typeof(StatsManagerControl).GetFields())
                f.SetValue(stats, Kit.Text(f.Name.Replace("ValueText", "Value"), canvas, "-"));
            Kit.Button("BackButton", canvas, stats.LoadStartScene);
        }

        /// <summary>The Main Camera of a menu screen, with CameraControl's fly-in and fade when
        /// asked.</summary>
        static void MenuCamera(bool control)
        {
            // The MainCamera tag is what Camera.main looks for, so every menu screen's camera is
            // found by it.
            GameObject cam = Kit.Obj("Main Camera", null, Vector3.zero, "MainCamera");
            cam.AddComponent<Camera>();
            if (control) cam.AddComponent<CameraControl>();
        }
    }
}
