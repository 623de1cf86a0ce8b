/*
 * Runs the settings screen. On start it fades in the back-button icon and title and slides two
 * panels in from 500 units off each side. BackToStart plays the same animations in reverse and
 * returns to the start scene. Other buttons open external pages, toggle volume, share, and reset
 * or unlock saved progress through Game, most of them playing the button sound first. Escape acts
 * as the back button.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class SettingsMenu : MonoBehaviour
{

  public static string RATING_URL_IOS = "https://itunes.apple.com/app/qb-a-cubes-tale/idYOUR_APP_ID?mt=8";
  public static string RATING_URL_AMAZON = "amzn://apps/android?asin=YOUR_ASIN";
  public static string RATING_URL_ANDROID = "http://play.google.com/store/apps/details?id=com.example.QBpaid";

  public Button BackButton;
  public Button VolumeButton;
  public Image TitleImage;
  public RectTransform HolderLeft;
  public RectTransform HolderRight;

  public CanvasGroup RateHolder;
  public CanvasGroup ShareHolder;

  public GameObject ResetPanel;

  public static string GetRatingUrlIOS()
  {
    return RATING_URL_IOS;
  }

  public static string GetRatingUrlAndroid()
  {
    return RATING_URL_ANDROID;
  }

  public Image apple;
  public Image notApple;

  private void Start()
  {

    apple.enabled = false;
    notApple.enabled = true;


    apple.enabled = false;
    notApple.enabled = true;

    ResetPanel.SetActive(false);

    // The back button's first child holds its icon. Its alpha is zeroed so the fade starts from
    // invisible.
    Color c = BackButton.transform.GetChild(0).GetComponent<Image>().color;
    c.a = 0;
    BackButton.transform.GetChild(0).GetComponent<Image>().color = c;
    TitleImage.color = new Color(TitleImage.color.r, TitleImage.color.g, TitleImage.color.b, 0);
    StartCoroutine(AnimateFade(BackButton.transform.GetChild(0).GetComponent<Image>(), 1f, 0.5f, 0f));
    StartCoroutine(AnimateFade(TitleImage, 1f, 0.5f, 0f));

    // The scene's layout positions are the targets: each panel is pushed 500 units outward, then
    // slides back over 1 s after a 0.5 s delay.
    Vector2 posLeft = HolderLeft.anchoredPosition;
    Vector2 fromPosLeft = posLeft - new Vector2(500, 0);
    HolderLeft.anchoredPosition = fromPosLeft;
    StartCoroutine(AnimateMove(HolderLeft, fromPosLeft, posLeft, 1f, 0.5f));

    Vector2 posRight = HolderRight.anchoredPosition;
    Vector2 fromPosRight = posRight + new Vector2(500, 0);
    HolderRight.anchoredPosition = fromPosRight;
    StartCoroutine(AnimateMove(HolderRight, fromPosRight, posRight, 1f, 0.5f));
  }

  public void ToggleVolume()
  {
    MusicManagerControl.Get().PlayButton();
    MusicManagerControl.Get().ToggleMasterVolumen();
  }

  /// <summary>
  /// Opens a social profile through an app URL scheme, whereas Share uses the NativeShare component
  /// on this object.
  /// </summary>
  public void ShowShare()
  {
    MusicManagerControl.Get().PlayButton();
    Application.OpenURL("twitter:///user?screen_name=example_studio");
  }

  public void Share()
  {
    MusicManagerControl.Get().PlayButton();
    GetComponent<NativeShare>().ShareLink();
    HideShare();
  }

  public void HideShare()
  {
    MusicManagerControl.Get().PlayButton();
    // Raycast blocking is turned off at once, so the panel stops catching taps while it is still
    // fading.
    ShareHolder.blocksRaycasts = false;
    StartCoroutine(AnimateFadeHolder(ShareHolder, 1f, 0f, 0.5f, 0f));
  }
  public void ShowRate()
  {
    Application.OpenURL(GetRatingUrlAndroid());
  }

  public void RateOnAppStore()
  {
    MusicManagerControl.Get().PlayButton();
    Application.OpenURL(GetRatingUrlAndroid());
    HideRate();
  }

  public void HideRate()
  {
    MusicManagerControl.Get().PlayButton();
    RateHolder.blocksRaycasts = false;
    StartCoroutine(AnimateFadeHolder(RateHolder, 1f, 0f, 0.5f, 0f));
  }

  public void ShowFacebook()
  {
    MusicManagerControl.Get().PlayButton();
    Application.OpenURL("fb://profile/YOUR_PAGE_ID");
  }

  /// <summary>
  /// Passing level -1 makes LoadLevelDelayed play the restart animation and load "StartScene" by
  /// name 1.6 s later. The slide-out starts from the panels' current positions, so a call made
  /// mid-animation moves them from wherever they are.
  /// </summary>
  public void BackToStart()
  {
    MusicManagerControl.Get().PlayButton();
    HideReset();
    StartCoroutine(LoadLevelDelayed(-1, "StartScene", 0.5f));
    StartCoroutine(AnimateFade(BackButton.transform.GetChild(0).GetComponent<Image>(), 0f, 0.5f, 0f));
    StartCoroutine(AnimateFade(TitleImage, 0f, 0.5f, 0f));

    Vector2 posLeft = HolderLeft.anchoredPosition;
    Vector2 fromPosLeft = posLeft - new Vector2(500, 0);
    StartCoroutine(AnimateMove(HolderLeft, posLeft, fromPosLeft, 1f, 0f));

    Vector2 posRight = HolderRight.anchoredPosition;
    Vector2 fromPosRight = posRight + new Vector2(500, 0);
    StartCoroutine(AnimateMove(HolderRight, posRight, fromPosRight, 1f, 0f));
  }

  private IEnumerator AnimateFade(Image image, float alpha, float duration, float delay)
  {
    yield return new WaitForSeconds(delay);

    Color fromColor = image.color;
    Color toColor = fromColor;
    toColor.a = alpha;

    for (float t = 0.0f; t < 1.0f; t += Time.deltaTime / duration)
    {
      float easeT = Mathf.Sin(t * Mathf.PI * 0.5f);
      image.color = Color.Lerp(fromColor, toColor, easeT);
      yield return null;
    }
    image.color = toColor;
  }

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

  public void ShowReset()
  {
    ResetPanel.SetActive(true);
  }

  public void HideReset()
  {
    ResetPanel.SetActive(false);
  }

  /// <summary>
  /// Clears the saved values and hardcore values, sets overall progress and last played level to 1,
  /// and flushes. It then clears the static gate flag and player position and leaves through
  /// BackToStart, which also hides the reset panel.
  /// </summary>
  public void Reset()
  {
    Game.Get().resetValues();
    Game.Get().resetHardcoreValues();
    Game.Get().SetIntegerForKey(Game.PROGRESS_OVERALL, 1);
    Game.Get().SetIntegerForKey(Game.LAST_PLAYED_LEVEL, 1);
    Game.Get().flush();

    PermaDeathManager.ShowGateInstant = false;
    HardcoreModeStartScene.ResetPlayerPos();

    BackToStart();
  }

  /// <summary>
  /// Resets first, then marks levels 1 to 60 finished under keys with three-digit suffixes (level 7
  /// becomes LEVEL_FINISHED + "007") and sets overall progress to 60. Reset has already started the
  /// return to the start scene, but these writes run in the same frame, before the 0.5 s delay
  /// ends.
  /// </summary>
  public void UnlockAll()
  {
    Reset();
    for (int i = 1; i <= 60; i++)
    {
      Game.Get().SetBoolForKey(Game.LEVEL_FINISHED + i.ToString("000"), true);
    }
    Game.Get().SetIntegerForKey(Game.PROGRESS_OVERALL, 60);
    Game.Get().SetIntegerForKey(Game.LAST_PLAYED_LEVEL, 1);
    Game.Get().flush();
  }

  /// <summary>
  /// Fades any CanvasGroup with smoothstep easing. Callers pass 1 as the start value, so the group
  /// jumps to full alpha on the first frame.
  /// </summary>
  private IEnumerator AnimateFadeHolder(CanvasGroup UIHolder, float fromAlpha, float toAlpha, float duration, float delay)
  {
    yield return new WaitForSeconds(delay);

    for (float t = 0.0f; t < 1.0f; t += Time.deltaTime / duration)
    {
      float easeT = t * t * (3.0f - 2.0f * t);
      UIHolder.alpha = Mathf.Lerp(fromAlpha, toAlpha, easeT);
      yield return null;
    }
    UIHolder.alpha = toAlpha;
  }

  /// <summary>
  /// On Android, Unity reports the back key as Escape, so it also triggers this.
  /// </summary>
  private void Update()
  {
    if (Input.GetKeyDown(KeyCode.Escape))
    {
      BackToStart();
    }
  }
}
