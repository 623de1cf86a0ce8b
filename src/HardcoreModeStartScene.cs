/*
 * Sets up the permadeath entry area from the total stars over levels 1 to 80. Below the visibility
 * threshold the whole object is hidden; at or above the enable threshold the star text is hidden,
 * the white cube is shown and the entry animation is triggered. ShowGateInstant plays the entry at
 * 20 times speed with no delay, and the player is then placed at the static PlayerPos, which
 * ResetPlayerPos returns to its default.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class HardcoreModeStartScene : MonoBehaviour
{
    public GameObject player;
    public Canvas canvas; // TextCanvas
    public Text starsLeft;
    public GameObject whiteCube;
    public GameObject gate1;
    public Animator EntryAnimator;

    private int LevelCount = 80;
    private int ConditionVal = PermadeathData.StarConditionEnable;
    private int ConditionForVisibility = PermadeathData.StarConditionVisible;

    public static Vector3 PlayerPos = new Vector3(3, 0.9f, 2);
    public static void ResetPlayerPos()
    {
        PlayerPos = new Vector3(3, 0.9f, 2);
    }

    void Start()
    {
        int starsCount = 0;
        for (int i = 1; i < LevelCount + 1; i++)
        {
            // Uses the getter with default 0, so each missing star key is stored as 0.
            int starCountForLevel = Game.Get().GetIntegerForKey(Game.STARS_FOR_LEVEL + string.Empty + i);
            starsCount += starCountForLevel;
        }
        UpdateText(starsCount);

        this.gameObject.SetActive(starsCount >= ConditionForVisibility);
        canvas.enabled = starsCount >= ConditionForVisibility;

        if (starsCount >= ConditionVal)
        {
            canvas.enabled = false;
            whiteCube.SetActive(true);

            if (!PermaDeathManager.ShowGateInstant)
                StartCoroutine(ShowEntryDelayed(1));
        }
        else
        {
            // Text visible --> above 
            UpdateText(starsCount);
            whiteCube.SetActive(false);
        }

        if (PermaDeathManager.ShowGateInstant)
        {
            EntryAnimator.speed = 20;
            StartCoroutine(ShowEntryDelayed(0));
        }

        player.transform.position = PlayerPos;
    }

    private void UpdateText(int val)
    {
        // Pads the count to three digits, e.g. 42 shows "042 / " followed by ConditionVal.
        starsLeft.text = val.ToString("000") + " / " + ConditionVal;
    }

    private IEnumerator ShowEntryDelayed(float delay)
    {
        yield return new WaitForSeconds(delay);
        EntryAnimator.SetTrigger("Show");
    }
}
