/*
 * Runs a small rating menu. On start the title image fades in, a button opens the Android store
 * rating page, and going back fades the title and the holder group out, plays the camera exit
 * animation and loads the last played level. The coroutines run side by side, so both fades finish
 * well before the scene loads.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class RateMenu : MonoBehaviour
{
  public Image TitleImage;
  public CanvasGroup Holder;

  private void Start()
  {
    Color c = TitleImage.color;
    c.a = 0;
    TitleImage.color = c;
    StartCoroutine(AnimateFade(TitleImage, 1f, 0.5f, 0f));
  }

  public void BackToStart()
  {
    MusicManagerControl.Get().PlayButton();
    // Falls back to build index 1 when no level has been stored.
    int level = Game.Get().GetIntegerForKey(Game.LAST_PLAYED_LEVEL, 1);
    StartCoroutine(LoadLevelDelayed(level, string.Empty, 0.5f));
    StartCoroutine(AnimateFade(TitleImage, 0f, 0.5f, 0f));
    StartCoroutine(AnimateFadeHolder(1f, 0f, 0.25f, 0f));
  }

  private IEnumerator AnimateFade(Image image, float alpha, float duration, float delay)
  {
    yield return new WaitForSeconds(delay);

    Color fromColor = image.color;
    Color toColor = fromColor;
    toColor.a = alpha;

    // Uses a sine ease-out, easeT = sin(t·π/2), so at t = 0.5 the colour is already about 71% of
    // the way to the target.
    for (float t = 0.0f; t < 1.0f; t += Time.deltaTime / duration)
    {
      float easeT = Mathf.Sin(t * Mathf.PI * 0.5f);
      image.color = Color.Lerp(fromColor, toColor, easeT);
      yield return null;
    }
    image.color = toColor;
  }

  /// <summary>
  /// A negative level plays the restart animation and loads the scene by name. Any other level
  /// plays the move-out animation and loads that build index. The load happens delay + 1.1 s after
  /// the call, which is 1.6 s from BackToStart.
  /// </summary>
  private IEnumerator LoadLevelDelayed(int level, string name, float delay)
  {
    yield return new WaitForSeconds(delay);
    if (level < 0)
    {
      Camera.main.gameObject.GetComponent<CameraControl>().StartRestartAnimation();
    }
    else
    {
      Camera.main.gameObject.GetComponent<CameraControl>().StartMoveOutAnimation();
    }
    yield return new WaitForSeconds(1.1f);
    if (level < 0)
    {
      UnityEngine.SceneManagement.SceneManager.LoadScene(name);
    }
    else
    {
      UnityEngine.SceneManagement.SceneManager.LoadScene(level);
    }
  }

  /// <summary>
  /// Moves a RectTransform's anchored position with the same sine ease-out as AnimateFade.
  /// </summary>
  private IEnumerator AnimateMove(RectTransform rt, Vector2 fromPos, Vector2 toPos, float duration, float delay)
  {
    yield return new WaitForSeconds(delay);

    for (float t = 0.0f; t < 1.0f; t += Time.deltaTime / duration)
    {
      float easeT = Mathf.Sin(t * Mathf.PI * 0.5f);
      rt.anchoredPosition = Vector2.Lerp(fromPos, toPos, easeT);
      yield return null;
    }
    rt.anchoredPosition = toPos;
  }

  public void RateOnAppStore()
  {
    MusicManagerControl.Get().PlayButton();
    Application.OpenURL(SettingsMenu.GetRatingUrlAndroid());
  }

  private IEnumerator AnimateFadeHolder(float fromAlpha, float toAlpha, float duration, float delay)
  {
    yield return new WaitForSeconds(delay);

    for (float t = 0.0f; t < 1.0f; t += Time.deltaTime / duration)
    {
      // Smoothstep easing, 3t² − 2t³, is slow at both ends and exactly halfway at t = 0.5.
      float easeT = t * t * (3.0f - 2.0f * t);
      Holder.alpha = Mathf.Lerp(fromAlpha, toAlpha, easeT);
      yield return null;
    }
    Holder.alpha = toAlpha;
  }
}
