/*
 * Reveals a share panel when the secret cube is activated. It plays sounds, turns on the emitter,
 * fades the panel in, and records the find both locally and in the cloud. StartShare and HideShare
 * fade the panel out and stop it from catching taps.
 */
using System.Collections;
using UnityEngine;

public class ShareCubeControl : MonoBehaviour {

  public GameObject emitter;
  public CanvasGroup Holder;

  void Start() {
    emitter.SetActive(false);
  }

  public void activate() {
    MusicManagerControl.Get().PlayCubeActivated();
    MusicManagerControl.Get().PlayFinal();
    emitter.SetActive(true);
    Holder.blocksRaycasts = true;
    StartCoroutine(AnimateFade(0f, 1f, 0.5f, 0f));
    Game.Get().SetBoolForKey(Game.SECRET_SHARE_FOUND, true);
    Game.Get().PushToCloud(Game.SECRET_SHARE_FOUND, true);
  }

  public void StartShare() {
    MusicManagerControl.Get().PlayButton();
    gameObject.GetComponent<NativeShare>().ShareScreenshotWithText("#qbthegame I found the secret share button");
    // Unlike HideShare, this fade begins after a 1 s delay and leaves the emitter on.
    StartCoroutine(AnimateFade(1f, 0f, 0.25f, 1f));
    Holder.blocksRaycasts = false;
  }

  public void HideShare() {
    MusicManagerControl.Get().PlayButton();
    emitter.SetActive(false);
    StartCoroutine(AnimateFade(1f, 0f, 0.25f, 0f));
    Holder.blocksRaycasts = false;
  }

  private IEnumerator AnimateFade(float fromAlpha, float toAlpha, float duration, float delay)
  {
    yield return new WaitForSeconds(delay);

    for (float t = 0.0f; t < 1.0f; t += Time.deltaTime / duration)
    {
      float easeT = t * t * (3.0f - 2.0f * t);
      Holder.alpha = Mathf.Lerp(fromAlpha, toAlpha, easeT);
      yield return null;
    }
    Holder.alpha = toAlpha;
  }
}
