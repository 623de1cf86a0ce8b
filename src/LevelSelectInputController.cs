/*
 * Drives the paged level-select screen: a horizontal strip of stage pages is slid into place at
 * start, dragged with the pointer, and snapped to the next or previous page on release. Start
 * reads the last played level to choose the first page, then IntroAnimation raises the strip and
 * enables dragging after 0.5 s. Update routes press, hold and release to OnDragStart, OnDrag and
 * OnDragEnded. These share the drag origin, a stage-change flag and stageNumber, the zero-based
 * page index. On each page change the page alphas, a stage indicator, the camera background and
 * the star label colors are animated to match.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class LevelSelectInputController : MonoBehaviour
{
    static LevelSelectInputController instance;

    public GameObject AllLevelButtonsHolder;

    /// <summary>
    /// Its Image raycastTarget is turned on during a drag and off after a tap or when a move
    /// animation finishes.
    /// </summary>
    public GameObject ButtonPressBlocker;

    public Image indexer;

    public Text indexerText;

    public Text collectedStarsText;

    public Image starImage;

    public Color DarkColor;

    public Color LightColor;

    private int lastPlayedLevel;

    private Vector2 mouseStart;

    private Vector2 swipeStartPos;

    /// <summary>
    /// Set in Start from the screen width.
    /// </summary>
    private float SWIPE_TRESHHOLD;

    private float followSwipeSpeed = 1f;

    private bool dragEnabled;

    private bool dragStartInitialized;

    private bool stageChangeDetected;

    private float swipeAnimationDuration = 0.3f;
    private float indexerAnimationDuration = 0.2f;

    private RectTransform HolderTransform;

    private Vector2 indexerStartPos;

    /// <summary>
    /// The running strip snap, kept so that a new press can stop it.
    /// </summary>
    private Coroutine holderMove;

    private int stageNumber;

    public static LevelSelectInputController Get()
    {
        return instance;
    }

    void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start()
    {
        // One eightieth of the screen width: 13.5 pixels on a 1080-wide screen.
        SWIPE_TRESHHOLD = Screen.width / 80f;

        HolderTransform = AllLevelButtonsHolder.GetComponent<RectTransform>();

        lastPlayedLevel = Game.Get().GetIntegerForKey(Game.LAST_PLAYED_LEVEL, 1);

        stageNumber = 0;

        int r = 1;
        // Counts how many times r reaches 11, 21, 31 and so on, giving stageNumber =
        // (lastPlayedLevel − 1) / 10: level 10 gives 0, level 11 gives 1, level 25 gives 2.
        while (r < lastPlayedLevel)
        {
            r++;

            if (r % 10 == 1)
            {
                stageNumber++;
            }
        }

        Vector2 pos = HolderTransform.anchoredPosition;

        // Each page sits 1438 units left of the previous one, and the indicator moves 40 units per
        // stage; OnDragEnded uses the same steps.
        pos.x = pos.x - stageNumber * 1438;

        HolderTransform.anchoredPosition = pos;

        Vector2 v = indexer.rectTransform.anchoredPosition;
        // Remembered as the stage-0 indicator position so later indicator targets can be computed
        // from it.
        indexerStartPos = v;

        v.x = v.x + stageNumber * 40;

        indexer.rectTransform.anchoredPosition = v;

        IntroAnimation();

        Camera.main.backgroundColor = GetColorForStage(stageNumber + 1);

        // Only the current page is made fully opaque and interactable here.
        HolderTransform.GetChild(stageNumber).GetComponent<CanvasGroup>().alpha = 1f;
        HolderTransform.GetChild(stageNumber).GetComponent<CanvasGroup>().interactable = true;


        // Stages 7 and 8, counted from one, use LightColor for the star count and icon;
        // UpdateBackgroundColor repeats this rule.
        if (stageNumber + 1 == 7 || stageNumber + 1 == 8)
        {
            collectedStarsText.color = LightColor;
            starImage.color = LightColor;
        }
        else
        {
            collectedStarsText.color = DarkColor;
            starImage.color = DarkColor;
        }

    }

    private void IntroAnimation()
    {
        // The strip is moved 2000 units down and then eased back up to its real position.
        Vector2 fromPosHolder = HolderTransform.anchoredPosition - new Vector2(0, 2000);
        Vector2 toPosHolder = HolderTransform.anchoredPosition;
        HolderTransform.anchoredPosition = fromPosHolder;

        StartCoroutine(AnimateMove(HolderTransform, fromPosHolder, toPosHolder, 0.5f, EaseMode.EASE_OUT, 0));

        // Invoked by name, so the string must match the method; the delay equals the 0.5 s intro,
        // so dragging waits for it.
        Invoke("EnableDrag", 0.5f);
    }

    void EnableDrag()
    {
        dragEnabled = true;
    }

    void Update()
    {
        if (!dragEnabled)
        {
            return;
        }
        
        if (Input.GetMouseButtonDown(0))
        {
            // Stopping a running snap makes the new drag start from wherever the strip currently
            // is.
            if (holderMove != null)
                StopCoroutine(holderMove);

            OnDragStart();
        }

        if (Input.GetMouseButton(0))
        {
            OnDrag();
        }

        if (Input.GetMouseButtonUp(0))
        {
            OnDragEnded();
        }
    }

    void OnDragStart()
    {
        mouseStart = Input.mousePosition;
        swipeStartPos = HolderTransform.anchoredPosition;
        dragStartInitialized = true;
    }

    void OnDrag()
    {
        // Covers a press that began before dragging was enabled, when OnDragStart never ran.
        if (!dragStartInitialized)
        {
            mouseStart = Input.mousePosition;
            swipeStartPos = HolderTransform.anchoredPosition;
            dragStartInitialized = true;
        }

        var deltaTouch = (Input.mousePosition.x - mouseStart.x);

        // A movement within the threshold counts as a tap: the strip does not move and the release
        // leaves the stage unchanged.
        if (Mathf.Abs(deltaTouch) > SWIPE_TRESHHOLD)
        {
            ButtonPressBlocker.GetComponent<Image>().raycastTarget = true;

            // The strip follows the pointer one to one horizontally.
            HolderTransform.anchoredPosition = swipeStartPos + new Vector2(deltaTouch * followSwipeSpeed, 0);

            stageChangeDetected = true;
        }
    }

    void OnDragEnded()
    {
        if (!dragStartInitialized)
        {
            return;
        }

        var fromPos = HolderTransform.anchoredPosition;

        Vector2 i = indexer.GetComponent<RectTransform>().anchoredPosition;

        // Snap target of the current page, used unchanged if the drag ended outside the allowed
        // range.
        Vector2 toPos = new Vector2(stageNumber * -1438, HolderTransform.anchoredPosition.y) ;

        Vector2 v = indexerStartPos + new Vector2(stageNumber * 40, 0);

        // A tap lowers the blocker and skips the snap entirely.
        if (!stageChangeDetected)
        {
            ButtonPressBlocker.GetComponent<Image>().raycastTarget = false;

            return;
        }

        // -10066 is 7 × 1438, the position of page index 7, so dragging right from page 0 or left
        // beyond page 7 snaps back to the current page instead of changing stage.
        if (fromPos.x < 0 && fromPos.x > -10066)
        {
            // Any drag past the threshold changes page, whatever its length. If the strip is left
            // of the current snap point it advances: at stage 2 the target is −2876, and a release
            // at −2976 moves to stage 3 at −4314.
            if (toPos.x > fromPos.x)
            {
                toPos = toPos + new Vector2(-1438, 0);
                v = v + new Vector2(40,0);

                // The leaving page fades to half alpha and becomes non-interactable before
                // stageNumber changes; then the new page fades up and becomes interactable.
                StartCoroutine(AnimateStage(HolderTransform.GetChild(stageNumber).GetComponent<CanvasGroup>(), 1f, 0.5f, swipeAnimationDuration, false));

                stageNumber++;

                StartCoroutine(AnimateStage(HolderTransform.GetChild(stageNumber).GetComponent<CanvasGroup>(), 0.5f, 1f, swipeAnimationDuration, true));
            }
            else
            {
                toPos = toPos + new Vector2(1438, 0);
                v = v - new Vector2(40, 0);

                StartCoroutine(AnimateStage(HolderTransform.GetChild(stageNumber).GetComponent<CanvasGroup>(), 1f, 0.5f, swipeAnimationDuration, false));

                stageNumber--;

                StartCoroutine(AnimateStage(HolderTransform.GetChild(stageNumber).GetComponent<CanvasGroup>(), 0.5f, 1f, swipeAnimationDuration, true));
            }
        }

        MusicManagerControl.Get().PlayWooshMenu();
     
        // Stored so that the next press can stop it.
        holderMove = StartCoroutine(AnimateMove(HolderTransform, fromPos, toPos, swipeAnimationDuration, EaseMode.EASE_OUT, 0));
        StartCoroutine(AnimateMove(indexer.GetComponent<RectTransform>(), i, v, indexerAnimationDuration, EaseMode.EASE_OUT, 0));

        // The background color lookup takes the one-based stage.
        UpdateBackgroundColor(stageNumber + 1);

        stageChangeDetected = false;
        dragStartInitialized = false;
    }

    private enum EaseMode
    {
        EASE_IN, EASE_OUT
    }

    private IEnumerator AnimateMove(RectTransform rectTrans, Vector2 fromPos, Vector2 toPos, float duration, EaseMode mode, float delay)
    {
        yield return new WaitForSeconds(delay);

        switch (mode)
        {
            case EaseMode.EASE_IN:
                {
                    // Quadratic easing
                    for (float t = 0; t < 1f; t += Time.deltaTime / duration)
                    {
                        // Quadratic ease-in starts slowly, while EASE_OUT below uses a sine that
                        // starts fast and slows down.
                        float easeT = t * t;

                        rectTrans.anchoredPosition = Vector2.Lerp(fromPos, toPos, easeT);

                        yield return null;
                    }
                }
                break;
            case EaseMode.EASE_OUT:
                {
                    // Sinus easing
                    for (float t = 0; t < 1f; t += Time.deltaTime / duration)
                    {
                        float easeT = Mathf.Sin(t * Mathf.PI * 0.5f);

                        rectTrans.anchoredPosition = Vector2.Lerp(fromPos, toPos, easeT);

                        yield return null;
                    }
                }
                break;
            default:
                {
                    // Sinus easing
                    for (float t = 0; t < 1f; t += Time.deltaTime / duration)
                    {
                        float easeT = Mathf.Sin(t * Mathf.PI * 0.5f);

                        rectTrans.anchoredPosition = Vector2.Lerp(fromPos, toPos, easeT);

                        yield return null;
                    }
                }
                break;
        }

        // The loop exits before t reaches 1, so the exact target is set; the button blocker is
        // lowered only once a move finishes.
        rectTrans.anchoredPosition = toPos;

        ButtonPressBlocker.GetComponent<Image>().raycastTarget = false;
    }

    IEnumerator AnimateStage(CanvasGroup cg, float fromAlpha, float toAlpha, float duration, bool interactable)
    {
        // Interactability switches at once while the alpha fades linearly.
        cg.interactable = interactable;

        for (float t = 0f; t < 1f; t += Time.deltaTime / duration)
        {
            cg.alpha = Mathf.Lerp(fromAlpha, toAlpha, t);
            yield return null;
        }

        cg.alpha = toAlpha;
    }


    IEnumerator AnimateBackground(Camera cam, Color fromColor, Color toColor, float duration)
    {
        // Sinus easing
        for (float t = 0; t < 1f; t += Time.deltaTime / duration)
        {
            float easeT = Mathf.Sin(t * Mathf.PI * 0.5f);

            cam.backgroundColor = Color.Lerp(fromColor, toColor, easeT);

            yield return null;
        }

        cam.backgroundColor = toColor;
    }

    private void UpdateBackgroundColor(int stage)
    {
        Color toColor = GetColorForStage(stage);
        Color fromColor = Camera.main.backgroundColor;

        StartCoroutine(AnimateBackground(Camera.main, fromColor, toColor, 0.5f));

        // Same stage 7 and 8 rule as in Start.
        if (stage == 7 || stage == 8)
        {
            collectedStarsText.color = LightColor;
            starImage.color = LightColor;
        }
        else
        {
            collectedStarsText.color = DarkColor;
            starImage.color = DarkColor;
        }
    }

    Color GetColorForStage(int stage)
    {
        Color color = Utility.GetColorForStage(stage);

        return color;
    }

    public void MoveOutAll(float delay)
    {
        // Here toPosHolder is the start and fromPosHolder the end, so the strip moves 2000 units
        // down with an ease-in after delay seconds, reversing the intro.
        Vector2 fromPosHolder = HolderTransform.anchoredPosition - new Vector2(0, 2000);
        Vector2 toPosHolder = HolderTransform.anchoredPosition;

        StartCoroutine(AnimateMove(HolderTransform, toPosHolder, fromPosHolder, 0.5f, EaseMode.EASE_IN, delay));
    }

}
