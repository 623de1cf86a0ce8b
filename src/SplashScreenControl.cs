/*
 * Waits on the splash screen until the first click or tap. It then fades a CanvasGroup to full
 * over 0.5 s and loads the start scene asynchronously. Start caps the frame rate at 60 and sets
 * the camera's origin colour.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SplashScreenControl : MonoBehaviour
{
  public GameObject[] FadeOutObjects;
  public CanvasGroup cg;

  /// <summary>
  /// Set on the first press so later presses cannot start a second transition.
  /// </summary>
  private bool gameStarted;

  void Start()
  {
    Application.targetFrameRate = 60;
    ColorUtility.TryParseHtmlString("#EEEEEEFF", out CameraControl.colorOrigin);
  }

  void FadeOut()
  {
    foreach (GameObject g in FadeOutObjects)
    {
      g.GetComponent<Animator>().SetBool("FadeOut", true);
    }
  }

  void LoadStartScene()
  {
    SceneManager.LoadSceneAsync("StartScene");
  }

  void Update()
  {
    if (Input.GetMouseButtonDown(0) && !gameStarted)
    {
      gameStarted = true;
      StartCoroutine(Transition(cg, 0f, 1f, 0.5f));
      GetComponent<Animator>().enabled = false;
    }
  }

  private IEnumerator Transition(CanvasGroup cg, float fromAlpha, float toAlpha, float duration)
  {
    for (float t = 0.0f; t < 1.0f; t += Time.deltaTime / duration)
    {
      cg.alpha = Mathf.Lerp(fromAlpha, toAlpha, t);
      yield return null;
    }
    cg.alpha = toAlpha;
    LoadStartScene();
  }
}
