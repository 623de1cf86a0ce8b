/*
 * Builds the level-select grid once at start. Each child of Holder is a stage: its CanvasGroup is
 * dimmed to half alpha and set non-interactable. Each level button under it then gets its number
 * and its saved star count. Each button's interactable flag follows whether the condition manager
 * reports that stage unlocked. Children are fetched by index, so StageCount and LevelCountPerStage
 * must not exceed the hierarchy.
 */
using UnityEngine;
using UnityEngine.UI;

public class AllLevelButtons : MonoBehaviour
{
    public Transform Holder;
    public int StageCount = 6;
    public int LevelCountPerStage = 10;

    // Use this for initialization
    void Start()
    {
        InitLevelButtons();
    }

    private void InitLevelButtons()
    {
        for(int st = 0; st < StageCount; ++st)
        {
            Transform stage = Holder.GetChild(st);
            stage.GetComponent<CanvasGroup>().alpha = 0.5f;
            stage.GetComponent<CanvasGroup>().interactable = false;

            // This stage is only unlocked if at least a certain number of stars has been gathered in another stage
            bool isUnlocked = LevelConditionManager.Get().IsStageUnlocked(st + 1);

            for (int lv = 0; lv < LevelCountPerStage; ++lv)
            {
                Transform level = stage.GetChild(lv);

                LevelButton lb = level.GetComponent<LevelButton>();
                // Numbers run from 1 across all stages. For example, stage index 1 and level index
                // 3 with 10 per stage gives 3 + 1 + 10 = 14.
                int levelIndex = lv + 1 + st * LevelCountPerStage;
                lb.SetLevelNumber(levelIndex);

                // The save key is the stars prefix followed by the level number, and a level with
                // no saved entry counts as 0 stars.
                int gatheredStars = Game.Get().GetIntegerForKey(Game.STARS_FOR_LEVEL + string.Empty + levelIndex, 0);
                lb.InitStars(gatheredStars);

                lb.blocked.enabled = false;
                lb.transform.GetComponent<Button>().interactable = isUnlocked;
            }
        }
    }
}
