/*
 * The permadeath area of the start scene, north of the floor (HardcoreArea, HardcoreModeStartScene):
 * a bridge field at (3,5) that the entry gate (G, at y 1) blocks until the entry animator's "Show"
 * opens it, the area floor at z 6, the white cube (w) at (3,7) and four stage pads (1-4) at z 8,
 * x 0, 2, 4, 6, each reached over a connector field at z 7. Stages 2-4 hang under a
 * HardcoreStage2Condition: pad shown from one star of the stage before, connector (its gate) from
 * two. Each pad holds a HardcoreTrigger, the bridge the DefaultTrigger. The menu's "HardcoreUI"
 * object gets its Canvas and HardcoreUI; the "nnn / 190" text sits on the area's TextCanvas.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public static class Permadeath
    {
        /// <summary>Adds the permadeath area to the start scene's floor and canvas.</summary>
        public static void BuildArea(Transform floor, GameObject player, Transform canvas, MainMenu menu)
        {
            Text title = menu.titleTransform.GetComponent<Text>();
            Text subTitle = Kit.Text("SubTitle", canvas, "PUZZLE");
            HardcoreUI ui = Panel(menu.HardcoreUI);
            Color hardcore = Utility.GetColorForStage("PermaDeath");
            Color normal = Utility.GetColorForStage("Start");

            GameObject area = Kit.Obj("HardcoreArea", floor);
            HardcoreModeStartScene mode = area.AddComponent<HardcoreModeStartScene>();
            mode.player = player.transform.parent.gameObject;
            GameObject textCanvas = Kit.UI("TextCanvas", area.transform);
            mode.canvas = textCanvas.AddComponent<Canvas>();
            mode.starsLeft = Kit.Text("StarsLeftText", textCanvas.transform);
            Common.Field(area.transform, 3, 5, '#');
            for (int x = 0; x < 7; x++) Common.Field(area.transform, x, 6, '#');
            mode.whiteCube = Kit.Obj("WhiteCube", area.transform, new Vector3(3, 1, 7));
            mode.whiteCube.AddComponent<MeshRenderer>();
            Board.Mark(mode.whiteCube, 'w');
            mode.gate1 = Kit.Obj("EntryGate", area.transform, new Vector3(3, 1, 5));
            Kit.Box(mode.gate1);
            mode.gate1.AddComponent<GateFade>();
            mode.EntryAnimator = Kit.Animator(mode.gate1, "Show", 1f, "FadedOut");
            Board.Mark(mode.gate1, 'G');

            DefaultTrigger back = Kit.Obj("DefaultTrigger", area.transform, new Vector3(3, 1, 5)).AddComponent<DefaultTrigger>();
            Kit.Box(back.gameObject, true);
            back.ui = ui.GetComponent<Canvas>();
            back.defaultLevel = menu.LastLevelText;
            back.title = title;
            back.subTitle = subTitle;
            back.LevelSelect = menu.LevelSelectButton;
            back.Info = menu.AboutButton;
            back.Settings = menu.SettingsButton;
            back.defaultBackground = normal;

            for (int stage = 1; stage <= 4; stage++)
            {
                int x = 2 * (stage - 1);
                Transform parent = area.transform;
                if (stage > 1)
                {
                    HardcoreStage2Condition condition = Kit.Obj("Stage" + stage, area.transform).AddComponent<HardcoreStage2Condition>();
                    condition.checkAgainstStage = stage - 1;
                    parent = condition.transform;
                    condition.gate = Common.Field(parent, x, 7, '#').transform.parent.gameObject;
                }
                else
                    Common.Field(parent, x, 7, '#');
                Common.Field(parent, x, 8, (char)('0' + stage));

                HardcoreTrigger trigger = Kit.Obj("HardcoreTrigger" + stage, parent, new Vector3(x, 1, 8)).AddComponent<HardcoreTrigger>();
                Kit.Box(trigger.gameObject, true);
                trigger.stage = stage;
                trigger.ui = back.ui;
                trigger.hardcoreUI = ui;
                trigger.defaultLevel = menu.LastLevelText;
                trigger.title = title;
                trigger.subTitle = subTitle;
                trigger.LevelSelect = menu.LevelSelectButton;
                trigger.Info = menu.AboutButton;
                trigger.Settings = menu.SettingsButton;
                trigger.hardcoreBackground = hardcore;
                trigger.defaultBackground = normal;
            }
        }

        /// <summary>The HardcoreUI panel: stage, best and current run texts, three stars, the
        /// progress ring.</summary>
        static HardcoreUI Panel(GameObject go)
        {
            go.AddComponent<Canvas>();
            HardcoreUI ui = go.AddComponent<HardcoreUI>();
            Transform t = go.transform;
            ui.fromToText = Kit.Text("FromToText", t);
            Kit.Animator(ui.fromToText.gameObject);
            ui.stageText = Kit.Text("StageText", t);
            ui.BestRunText = Kit.Text("BestRunText", t);
            ui.CurrentRunText = Kit.Text("CurrentRunText", t);
            ui.star1 = Kit.Image("Star1", t);
            ui.star2 = Kit.Image("Star2", t);
            ui.star3 = Kit.Image("Star3", t);
            ui.progressRing = Kit.Image("ProgressRing", Kit.UI("ProgressParent", t).transform);
            ui.FinishedStageEffect = Kit.Obj("FinishedStageEffect", t);
            ui.FinishedStageEffect.SetActive(false);
            return ui;
        }
    }
}
