/*
 * Flies the camera in from an offscreen point at scene start and out again on request, while
 * fading the background to a stage colour. Start picks the colour code, using PermaDeath outside
 * StartScene in that mode. It starts from the colour held in the static colorOrigin, then runs the
 * fly-in and a 2.3 s fade. Each fade stores its target in colorOrigin, so the next scene's camera
 * begins from the colour this one faded to.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class CameraControl : MonoBehaviour
{
    public float animationTime = 1f;
    public bool animateHorizontal = true;

    /// <summary>
    /// Resting local position; the fly-out moves relative to it.
    /// </summary>
    public Vector3 centeredPos;
    public Vector3 startOffscreenPos;
    public Vector3 endOffscreenPos;
    public string ColorCode = "Blank";

    Color color;

    public static Color colorOrigin;

    Coroutine colorFadeCR;

    void Start()
    {
        if (GameModeManager.Get().CurrentMode() == GameModeManager.GameMode.PERMADEATH)
        {
            if (!SceneManager.GetActiveScene().name.Equals("StartScene"))
                ColorCode = "PermaDeath";
        }
        color = Utility.GetColorForStage(ColorCode);

        if (animateHorizontal)
        {
            // With animateHorizontal, the inspector values are replaced by these fixed points,
            // which differ only in z.
            startOffscreenPos = new Vector3(103f, 123f, -122f);
            endOffscreenPos = new Vector3(103f, 123f, -74f);
        }

        // Starts from the last faded colour, so a scene change does not jump to a different
        // background.
        gameObject.GetComponent<Camera>().backgroundColor = colorOrigin;

        StartMoveInAnimation();
        FadeColor(color, 2.3f);
    }

    public void FadeColor(Color toColor, float duration)
    {
        // Recorded at once rather than when the fade ends, so an interrupted fade still passes its
        // target to the next scene.
        colorOrigin = toColor;
        // Stops the running fade first so two coroutines do not both write the background; the new
        // fade starts from whatever colour is showing.
        if (colorFadeCR != null)
            StopCoroutine(colorFadeCR);

        colorFadeCR = StartCoroutine(AnimateFadeColor(gameObject.GetComponent<Camera>().backgroundColor, toColor, duration));
    }

    /// <summary>
    /// Linear colour lerp; t climbs by Time.deltaTime/duration per frame, and the exact target is
    /// set after the loop.
    /// </summary>
    IEnumerator AnimateFadeColor(Color fromColor, Color toColor, float duration)
    {
        float t = 0f;
        while (t < 1f)
        {
            gameObject.GetComponent<Camera>().backgroundColor = Color.Lerp(fromColor, toColor, t);
            yield return null;
            t += Time.deltaTime / duration;
        }

        gameObject.GetComponent<Camera>().backgroundColor = toColor;
    }

    public void FadeBack()
    {
        StartMoveOutAnimation();
    }

    public void StartMoveInAnimation()
    {
        MusicManagerControl.Get().PlayWoosh();
        StartCoroutine(MoveAnimation(transform, startOffscreenPos, centeredPos, animationTime, true, false));
    }

    public void StartMoveOutAnimation()
    {
        MusicManagerControl.Get().PlayWooshOut();
        // Moves by the offset endOffscreenPos - centeredPos from the current position and takes
        // 10% longer than the fly-in.
        StartCoroutine(MoveAnimation(transform, transform.localPosition, transform.localPosition + endOffscreenPos - centeredPos, animationTime * 1.1f, false, true));
    }

    public void StartRestartAnimation()
    {
        MusicManagerControl.Get().PlayWooshOut();
        // Goes back to startOffscreenPos in 80% of animationTime, reversing the fly-in.
        StartCoroutine(MoveAnimation(transform, transform.localPosition, startOffscreenPos, animationTime * 0.8f, false, true));
    }

    IEnumerator MoveAnimation(Transform tran, Vector3 _fromPos, Vector3 _toPos, float inTime, bool easeIn, bool easeOut)
    {
        Vector3 fromPos = _fromPos;
        Vector3 toPos = _toPos;

        // Snaps to fromPos first; when both points are equal, nothing else happens.
        tran.localPosition = fromPos;

        if (fromPos != toPos)
        {
            float t = 0f;
            while (t < 1f)
            {
                float easeT = 0f;
                // easeIn wins when both flags are set; sin(t·π/2) starts fast and slows into the
                // end, e.g. t 0.5 gives 0.707.
                if (easeIn)
                {
                    easeT = Mathf.Sin(t * Mathf.PI * 0.5f);
                }
                else if (easeOut)
                {
                    // Applies 1 - cos(x·π/2) twice, so the motion starts very slowly and speeds
                    // up, e.g. t 0.5 gives 0.293 and then about 0.104.
                    easeT = 1 - Mathf.Cos(t * Mathf.PI * 0.5f);
                    easeT = 1 - Mathf.Cos(easeT * Mathf.PI * 0.5f);
                }
                else
                {
                    easeT = t;
                }

                tran.localPosition = Vector3.Lerp(fromPos, toPos, easeT);
                yield return null;
                t += Time.deltaTime / inTime;
            }

            tran.localPosition = toPos;
        }
    }

    /// <summary>
    /// Sets the stage colour instantly, with no fade and without touching colorOrigin.
    /// </summary>
    public void SetBackgroundColor()
    {
        gameObject.GetComponent<Camera>().backgroundColor = Utility.GetColorForStage(ColorCode);
    }
}
