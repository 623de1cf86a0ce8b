/*
 * Shows the about screen. Start fades a canvas group in, slides it to _toPos after a two-second
 * delay and starts the menu music. The first mouse release fades the group out and, one second
 * later, starts an asynchronous load of StartScene; backActive makes this happen only once.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class AboutSceneControl : MonoBehaviour
{
    public CanvasGroup Holder;
    public Vector2 _toPos;

    public float moveDuration;
    /// <summary>
    /// Blocks a second click from starting another fade and another scene load.
    /// </summary>
    bool backActive = false;

    private void Start()
    {
        StartCoroutine(AnimateFadeCG(Holder, 0f, 1f, 1f, 0f));

        Vector2 origPos = Holder.GetComponent<RectTransform>().anchoredPosition;
        StartCoroutine(AnimateMove(Holder.GetComponent<RectTransform>(), origPos, _toPos, moveDuration, 2f));
        MusicManagerControl.Get().PlayMenu();
    }

    private void Update()
    {
        if (Input.GetMouseButtonUp(0) && !backActive)
        {
            backActive = true;
            BackToStartScene();
        }
    }

    void BackToStartScene()
    {
        StartCoroutine(AnimateFadeCG(Holder, 1f, 0f, 1f, 0f));
        // The one-second delay matches the one-second fade, so the load starts once the group is
        // fully transparent.
        Invoke("LoadStartScene", 1f);
    }

    void LoadStartScene()
    {
        SceneManager.LoadSceneAsync("StartScene");
    }

    /// <summary>
    /// Waits delay seconds, then advances t by Time.deltaTime/duration each frame and finally snaps
    /// to toPos, because t normally overshoots 1 before the loop exits.
    /// </summary>
    IEnumerator AnimateMove(RectTransform rect, Vector2 fromPos, Vector2 toPos, float duration, float delay)
    {
        yield return new WaitForSeconds(delay);
        float t = 0f;
        float easeT;
        while (t < 1f)
        {
            easeT = t * t * (3f - 2f * t);
            easeT = t;
            rect.anchoredPosition = Vector2.Lerp(fromPos, toPos, easeT);
            yield return null;
            t += Time.deltaTime / duration;
        }

        rect.anchoredPosition = toPos;
    }

    /// <summary>
    /// Fades along a smoothstep curve, e.g. t 0.25 gives 0.15625 and t 0.5 gives 0.5, then sets
    /// toAlpha exactly once t reaches 1.
    /// </summary>
    private IEnumerator AnimateFadeCG(CanvasGroup cg, float fromAlpha, float toAlpha, float duration, float delay)
    {
        float t = 0f;
        float easeT;
        while (t < 1f)
        {
            easeT = t * t * (3f - 2f * t);
            cg.alpha = Mathf.Lerp(fromAlpha, toAlpha, easeT);
            yield return null;
            t += Time.deltaTime / duration;
        }

        cg.alpha = toAlpha;
    }
}
