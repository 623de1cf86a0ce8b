/*
 * Restarts the current level. levelRestart flies the main camera out through CameraControl,
 * animates the reload button, and 0.75 s later reloads the active scene by build index.
 * menuEnabled lets a restart start only once per scene load, because the reload creates a fresh
 * instance.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class BeeLevelMenu : MonoBehaviour
{
    /// <summary>
    /// Assigned in Start, so it is null until this object's first frame.
    /// </summary>
    public static BeeLevelMenu instance;

    public Button ReloadBtn;

    bool menuEnabled = true;

    void Start ()
    {
        instance = this;
    }

    public void levelRestart()
    {
        if (!menuEnabled)
            return;
        // Cleared before anything else so repeated taps during the animation do nothing.
        menuEnabled = false;
        // Needs a main camera that carries CameraControl.
        Camera.main.gameObject.GetComponent<CameraControl>().StartRestartAnimation();

        StartCoroutine(AnimateReload(ReloadBtn.GetComponent<RectTransform>(), 1.4f, 180, 0.6f));
        // 0.75 s is later than the end of the 0.6 s button animation started above.
        Invoke("LoadLastLevelAgain", 0.75f);
    }
    public void LoadLastLevelAgain()
    {
        int lastIndex = SceneManager.GetActiveScene().buildIndex;
        SceneManager.LoadSceneAsync(lastIndex);
    }

    /// <summary>
    /// Runs three equal phases of duration/3 each (0.2 s for 0.6): grow sizeDelta by scale, rotate
    /// z by rotation degrees, then shrink back. Each phase follows smoothstep and snaps to its end
    /// value, e.g. a 100x100 button grows to 140x140, turns 180 degrees and returns to 100x100.
    /// </summary>
    IEnumerator AnimateReload(RectTransform rect, float scale, int rotation, float duration)
    {
        Vector3 fromAngle = rect.eulerAngles;
        Vector3 toAngle = fromAngle + new Vector3(0, 0, rotation);
        Vector2 fromScale = rect.sizeDelta;
        Vector2 toScale = fromScale * scale;

        float durationStep = duration / 3;

        float t = 0f;
        float easeT;
        while (t < 1f)
        {
            easeT = t * t * (3f - 2f * t);
            rect.sizeDelta = Vector2.Lerp(fromScale, toScale, easeT);
            yield return null;
            t += Time.deltaTime / durationStep;
        }
        rect.sizeDelta = toScale;

        // t is reset for each phase because every loop runs from 0 to 1.
        t = 0f;
        while (t < 1f)
        {
            easeT = t * t * (3f - 2f * t);
            rect.eulerAngles = Vector3.Lerp(fromAngle, toAngle, easeT);
            yield return null;
            t += Time.deltaTime / durationStep;
        }
        rect.eulerAngles = toAngle;

        t = 0f;
        while (t < 1f)
        {
            easeT = t * t * (3f - 2f * t);
            rect.sizeDelta = Vector2.Lerp(toScale, fromScale, easeT);
            yield return null;
            t += Time.deltaTime / durationStep;
        }
        rect.sizeDelta = fromScale;
    }

    IEnumerator LoadLevelDelayed(int LevelNumber, string LevelName, float delay)
    {
        yield return new WaitForSeconds(delay);
        // Load by name if passed, else by index
        if (LevelNumber < 0)
            SceneManager.LoadScene(LevelName);
        else
            SceneManager.LoadScene(LevelNumber);
    }
}
