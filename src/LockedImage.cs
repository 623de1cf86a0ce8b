/*
 * Shows a stage's required-star text, or hides itself once LevelConditionManager reports the stage
 * unlocked; the text pads both counts to three digits.
 */
using UnityEngine;
using UnityEngine.UI;

public class LockedImage : MonoBehaviour {

    public int stage;

    public Text conditionText;

    public void UpdateCollectedStars(int stars)
    {
        if (LevelConditionManager.Get().IsStageUnlocked(stage))
        {
            gameObject.SetActive(false);
        }
        else
        {
            int condition = LevelConditionManager.Get().GetConditionForStage(stage);

            conditionText.text = stars.ToString("000") + " / " + condition.ToString("000");
        }  
    }
}
