/*
 * Shows a hardcore stage's record: the best and current run counts, three stars earned from the
 * best run, and an animated progress ring. UpdateWithStage reads the stage's stored results from
 * PermaDeathManager and its limits from PermadeathData, then starts AnimateProgress.
 * AnimateProgress fills the ring while scaling its parent from 0.8 to 1. When the ring ends full,
 * it plays a finishing effect and a star sound.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class HardcoreUI : MonoBehaviour
{
  public Text BestRunText;
  public Text CurrentRunText;

  public Text fromToText;
  public Text stageText;

  public Image star1;
  public Image star2;
  public Image star3;
  public Image progressRing;

  public GameObject FinishedStageEffect;

  void Start()
  {
    // The canvas starts hidden until other code enables it.
    GetComponent<Canvas>().enabled = false;
  }

  public void UpdateWithStage(int stage)
  {
    int bestRun = PermaDeathManager.Get().GetBestRun(stage);
    BestRunText.text = "" + bestRun.ToString("00");
    int currentRun = PermaDeathManager.Get().GetProgressFor(stage);
    CurrentRunText.text = "" + currentRun;
    int lastResult = PermaDeathManager.Get().GetLastResultFor(stage);

    // All three stars are dimmed to 20% alpha using star1's colour, and starColor is then made
    // opaque again to mark the earned ones.
    Color starColor = star1.color;
    starColor.a = 0.2f;
    star1.color = starColor;
    star2.color = starColor;
    star3.color = starColor;
    starColor.a = 1f;

    string from = PermadeathData.IndexRangeFor(stage, PermadeathData.FROM).ToString("00");
    string to = PermadeathData.IndexRangeFor(stage, PermadeathData.TO).ToString("00");
    int amount = PermadeathData.LevelCountFor(stage);
    string stageMax = amount.ToString("00");
    // Condition index 1 sets the threshold for star1 and index 3 the threshold for star3. Each
    // star lights on its own when bestRun reaches its threshold.
    int star3Constraint = PermadeathData.ConditionFor(stage, 1);
    int star2Constraint = PermadeathData.ConditionFor(stage, 2);
    int star1Constraint = PermadeathData.ConditionFor(stage, 3);
    fromToText.text = "STAGE ";
    stageText.text = "" + stage;
    // With best run 7 and 12 levels, the text reads "07/12".
    BestRunText.text = BestRunText.text + "/" + stageMax;

    if (bestRun >= star3Constraint)
    {
      star1.color = starColor;
    }
    if (bestRun >= star2Constraint)
    {
      star2.color = starColor;
    }
    if (bestRun >= star1Constraint)
    {
      star3.color = starColor;
    }

    float runTime = 0;

    // A finished try (current run 0 with a last result) drains the ring from that result to zero
    // after 0.5 s, then clears the result so this shows only once. An active run fills the ring
    // from zero to the current fraction. Otherwise the ring stays empty. The duration scales with
    // the fraction: last result 6 of 12 drains over 2 × 0.5 = 1 s.
    if (currentRun == 0 && lastResult > 0)
    {
      runTime = (float)lastResult / (float)amount;
      StartCoroutine(AnimateProgress((float)lastResult / (float)amount, 0f, 2f * runTime, 0.5f));
      PermaDeathManager.Get().ResetLastTryFor(stage);
    }
    else if (currentRun > 0)
    {
      runTime = (float)currentRun / (float)amount;
      StartCoroutine(AnimateProgress(0f, (float)currentRun / (float)amount, 1f * runTime, 0f));
    }
    else
    {
      StartCoroutine(AnimateProgress(0, 0, 0.5f, 0f));
    }

    fromToText.GetComponent<Animator>().SetTrigger("Blink");
  }

  private IEnumerator AnimateProgress(float fromVal, float toVal, float duration, float delay)
  {
    RectTransform progressParent = progressRing.rectTransform.parent.GetComponent<RectTransform>();

    Vector3 fromScale = Vector3.one * 0.8f;
    Vector3 toScale = Vector3.one;

    progressRing.fillAmount = fromVal;
    progressParent.localScale = fromScale;

    yield return new WaitForSeconds(delay);

    // t advances by frame time divided by duration, so the loop lasts about duration seconds. The
    // assignments after the loop snap to the exact end values, because t rarely lands on 1.
    for (float t = 0.0f; t < 1.0f; t += Time.deltaTime / duration)
    {
      progressRing.fillAmount = Mathf.Lerp(fromVal, toVal, t);
      progressParent.localScale = Vector3.Lerp(fromScale, toScale, t);
      yield return null;
    }
    progressRing.fillAmount = toVal;
    progressParent.localScale = toScale;

    // Only a completely filled ring, meaning a current run equal to the level count, triggers
    // this. Toggling the effect off and then on restarts it if it was already active.
    if (toVal == 1)
    {
      FinishedStageEffect.SetActive(false);
      FinishedStageEffect.SetActive(true);
      MusicManagerControl.Get().PlayStar(1);
    }
  }
}
