/*
 * Shows the current step count against the star thresholds of the level. It shows only in default
 * mode, and only once the level has already been finished before. Start reads the thresholds from
 * the object tagged StarCondition and decides visibility. Movement code calls UpdateText through
 * the static instance, and the displayed stars update 0.3 seconds later. HideStars hides
 * everything after a delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

[RequireComponent(typeof(Text))]
public class StepCounter : MonoBehaviour {

	/// <summary>
	/// Set in Start, so it is null until the first StepCounter has started; callers check for null.
	/// </summary>
	public static StepCounter instance;

    public Image Star1;
    public Image Star2;
    public Image Star3;
    public Color LightColor;

    private int maxStepsFor3Stars;
    private int maxStepsFor2Stars;
    private Text text;
    private GameObject starConditionManager;
    private bool levelFinished;
    private int currentSteps;

    // Use this for initialization
    void Start () {

        instance = this;
            
        starConditionManager = GameObject.FindGameObjectWithTag("StarCondition");
        maxStepsFor3Stars = starConditionManager.GetComponent<StarConditionControl>().getStar3();
        maxStepsFor2Stars = starConditionManager.GetComponent<StarConditionControl>().getStar2();
        text = GetComponent<Text>();

        // The key ends with the build index padded to three digits, for example index 7 gives
        // "007". Levels never finished default to false and keep the counter hidden.
        levelFinished = Game.Get().GetBoolForKey(Game.LEVEL_FINISHED + SceneManager.GetActiveScene().buildIndex.ToString("000"), false);
        text.text = currentSteps.ToString("00") + " / " + maxStepsFor3Stars.ToString("00");

        // Sets the stars to match the current count. Returns at once when the counter is hidden.
        UpdateText(currentSteps);

        text.enabled = levelFinished && GameModeManager.Get().CurrentMode() == GameModeManager.GameMode.DEFAULT;
        Star1.enabled = levelFinished && GameModeManager.Get().CurrentMode() == GameModeManager.GameMode.DEFAULT;
        Star2.enabled = levelFinished && GameModeManager.Get().CurrentMode() == GameModeManager.GameMode.DEFAULT;
        Star3.enabled = levelFinished && GameModeManager.Get().CurrentMode() == GameModeManager.GameMode.DEFAULT;

        // Scenes at build index 61 or higher use LightColor for the text and stars.
        if(SceneManager.GetActiveScene().buildIndex >= 61)
        {
            text.color = LightColor;
            Star1.color = LightColor;
            Star2.color = LightColor;
            Star3.color = LightColor;
        }
    }

    public void UpdateText(int steps)
    {
        // The same condition that hides the counter in Start also blocks updates, so hidden
        // counters never change.
        if (!levelFinished || GameModeManager.Get().CurrentMode() != GameModeManager.GameMode.DEFAULT)
            return;

        currentSteps = steps;
        StartCoroutine(UpdateTextAnimated(currentSteps));
        
    }

    /// <summary>
    /// The shown values come from the field currentSteps, read after the wait, so rapid calls all
    /// show the latest count. Example with thresholds 10 and 14: 8 steps shows "08 / 10", 12 shows
    /// "12 / 14", and 15 shows only "15".
    /// </summary>
    IEnumerator UpdateTextAnimated(int steps)
    {
        yield return new WaitForSeconds(0.3f);
        if (currentSteps <= maxStepsFor3Stars)
        {
            text.text = currentSteps.ToString("00") + " / " + maxStepsFor3Stars.ToString("00");
            Star1.enabled = true;
            Star2.enabled = true;
            Star3.enabled = true;
        }
        else if (currentSteps <= maxStepsFor2Stars)
        {
            text.text = currentSteps.ToString("00") + " / " + maxStepsFor2Stars.ToString("00");
            Star1.enabled = true;
            Star2.enabled = true;
            Star3.enabled = false;
        }
        else
        {
            text.text = currentSteps.ToString("00");
            Star1.enabled = false;
            Star2.enabled = true;
            Star3.enabled = false;
        }
    }

    public void HideStars(float delay)
    {
        StartCoroutine(HideStarsDelay(delay));
    }

    /// <summary>
    /// Also hides the text, which UpdateTextAnimated never re-enables, so hidden counters stay
    /// hidden.
    /// </summary>
    IEnumerator HideStarsDelay(float delay)
    {
        yield return new WaitForSeconds(delay);
        Star1.enabled = false;
        Star2.enabled = false;
        Star3.enabled = false;
        text.enabled = false;
    }
}
