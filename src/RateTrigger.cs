/*
 * Invisible trigger volume that fades in a rating panel the first time the player touches it while
 * the panel is hidden. Entering also plays a sound every time. The fade uses a smoothstep curve
 * and can wait a delay first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class RateTrigger : MonoBehaviour {

    public CanvasGroup Holder;

	// Use this for initialization
	void Start () {
        gameObject.GetComponent<MeshRenderer>().enabled = false;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            //play sound
            MusicManagerControl.Get().PlayCubeActivated();

            // Only a fully hidden panel fades in, so touching it again while the panel shows or
            // fades does not restart the fade.
            if (Holder.alpha == 0)
            {
                // Raycast blocking is turned on before the fade, so the panel takes input from its
                // first frame.
                Holder.blocksRaycasts = true;
                StartCoroutine(AnimateFade(0, 1, 0.5f, 0));
            }
        }
    }

    IEnumerator AnimateFade(float fromAlpha, float toAlpha, float duration, float delay)
    {
        yield return new WaitForSeconds(delay);
        
        float smooth;        
        float t = 0.0f;
        while (t < 1F)
        {
            // Smoothstep: t=0.25 gives 0.156 and t=0.5 gives 0.5.
            smooth = (t * t * (3.0f - 2.0f * t));
            Holder.alpha = Mathf.Lerp(fromAlpha, toAlpha, smooth);
            yield return null;
            t += Time.deltaTime / duration;
        }
        Holder.alpha = toAlpha;
    }

    /// <summary>
    /// A negative level picks the restart camera animation and loading by name; otherwise it picks
    /// the move-out animation and loading by build index.
    /// </summary>
    IEnumerator LoadLevelDelayed(int level, string name, float delay)
    {
        yield return new WaitForSeconds(delay);


        if (level < 0)
            Camera.main.gameObject.GetComponent<CameraControl>().StartRestartAnimation();
        else
            Camera.main.gameObject.GetComponent<CameraControl>().StartMoveOutAnimation();

        yield return new WaitForSeconds(1.1f);

        if (level < 0)
            SceneManager.LoadScene(name);
        else
            SceneManager.LoadScene(level);
    }

}
