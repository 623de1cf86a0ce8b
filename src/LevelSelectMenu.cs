/*
 * Runs the level-select menu's entry and exit. On start it totals saved stars for the star label
 * and lock overlays, then fades in the listed images and slides the listed panels in. LoadLevel
 * plays the exit instead: the stage strip drops away, panels slide back, images fade, the
 * level-select button spins and shrinks, and after one second a scene is loaded. A leaving flag
 * makes the exit run once, so repeated button presses or Escape do not restart it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelSelectMenu : MonoBehaviour
{
    static LevelSelectMenu instance;

    public Text CollectedStarsText;

    public AllLevelButtons allLevelButtons;

    private int LevelCount;

    public RectTransform LevelSelectButton;

    public Image[] ObjectsToFade;

    public RectTransform[] ObjectsToMove;

    public LevelSelectInputController inputController;

    public LockedImage[] lockedImages;

    public Vector2 distance = new Vector2(2000f, 0f);

    private bool leaving;

    public static LevelSelectMenu Get()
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
        // Total levels across all stages; each level can earn up to three stars, hence LevelCount
        // * 3 in the label.
        LevelCount = allLevelButtons.StageCount * allLevelButtons.LevelCountPerStage;

        UpdateCollectedStars();

        foreach (var image in ObjectsToFade)
        {
            var c = image.color;
            c.a = 0f;
            
            image.color = c;
        }

        FadeIn();

        foreach (var rt in ObjectsToMove)
        {
            // Panels are pushed back by distance so that MoveIn can slide them forward into their
            // layout positions.
            rt.anchoredPosition = rt.anchoredPosition - distance;
        }

        MoveIn();
    }

    void UpdateCollectedStars()
    {
        int collectedStars = 0;

        for (int i = 1; i < LevelCount + 1; i++)
        {
            var stars = Game.Get().GetIntegerForKey(Game.STARS_FOR_LEVEL + "" + i);

            collectedStars += stars;
        }

        // Three-digit padding: 7 of 240 stars shows as "007 / 240".
        CollectedStarsText.text = collectedStars.ToString("000") + " / " + (LevelCount * 3).ToString("000");

        for (int i = 0; i < lockedImages.Length; i++)
        {
            lockedImages[i].UpdateCollectedStars(collectedStars);
        }
    }

    void FadeIn()
    {
        foreach (var image in ObjectsToFade)
        {
            // Each image waits 0.5 s, then fades in over 0.25 s.
            StartCoroutine(AnimateFade(image, 1f, 0.25f, 0.5f));
        }
    }

    void FadeOut()
    {
        foreach (var image in ObjectsToFade)
        {
            StartCoroutine(AnimateFade(image, 0f, 0.25f, 0f));
        }
    } 

    void MoveIn()
    {
        foreach (var rt in ObjectsToMove)
        {
            StartCoroutine(AnimateMove(rt, rt.anchoredPosition, rt.anchoredPosition + distance, 0.9f));
        }    
    }

    void MoveOut()
    {
        foreach (var rt in ObjectsToMove)
        {
            StartCoroutine(AnimateMove(rt, rt.anchoredPosition, rt.anchoredPosition - distance, 0.9f));
        }
    }

    public void LoadLevel(int LevelNumber, string LevelName)
    {  
        if (leaving)
            return;
        // Set before the animations start, so a second call during the exit returns at once.
        leaving = true;

        // The current background color is handed to CameraControl through a static field before
        // the scene changes.
        CameraControl.colorOrigin = Camera.main.backgroundColor;  

        inputController.MoveOutAll(0.5f);
        MoveOut();
        FadeOut();

        StartCoroutine(AnimateBackToGame(LevelSelectButton, 0.5f));
        // The scene loads one second later, after the strip's drop, which is delayed by 0.5 s, has
        // had time to play.
        StartCoroutine(LoadLevelDelayed(LevelNumber, LevelName, 1f));
    }

    public void BackToGame()
    {
        MusicManagerControl.Get().PlayButton();

        // Falls back to 1 when no level was saved; the number is then used as a scene build index.
        var lastPlayedLevel = Game.Get().GetIntegerForKey(Game.LAST_PLAYED_LEVEL, 1);

        LoadLevel(lastPlayedLevel, "");
    }

    public void BackToStart()
    {
        MusicManagerControl.Get().PlayButton();

        // -1 makes LoadLevelDelayed load by scene name.
        LoadLevel(-1, "StartScene");

        StartCoroutine(AnimateFade(LevelSelectButton.GetChild(0).GetComponent<Image>(), 0f, 0.5f, 0f));
    }

    IEnumerator AnimateFade(Image image, float alpha, float duration, float delay)
    {
        yield return new WaitForSeconds(delay);

        var fromColor = image.color;
        var toColor = fromColor;
        toColor.a = alpha;

        // Sinus easing
        for (float t = 0; t < 1f; t += Time.deltaTime / duration)
        {
            float easeT = Mathf.Sin(t * Mathf.PI * 0.5f);

            image.color = Color.Lerp(fromColor, toColor, easeT);

            yield return null;
        }

        image.color = toColor;
    }

    IEnumerator AnimateMove(RectTransform rt, Vector2 fromPos, Vector2 toPos, float duration)
    {
        // Plays once per coroutine, so there is one woosh per moved panel.
        MusicManagerControl.Get().PlayWooshMenu();

        // Sinus easing
        for (float t = 0; t < 1f; t += Time.deltaTime / duration)
        {
            float easeT = Mathf.Sin(t * Mathf.PI * 0.5f);

            rt.anchoredPosition = Vector2.Lerp(fromPos, toPos, easeT);

            yield return null;
        }

        rt.anchoredPosition = toPos;
    }

    IEnumerator AnimateBackToGame(RectTransform rect, float duration)
    {
        var fromAngle = new Vector3(0, 0, 360);
        var toAngle = new Vector3(0, 0, 0);

        var fromPos = rect.anchoredPosition;
        var toPos = new Vector2(390, rect.anchoredPosition.y);

        var fromScale = rect.GetChild(0).GetComponent<RectTransform>().sizeDelta;
        var toScale = new Vector2(80, 80);

        for (float t = 0; t < 1f; t += Time.deltaTime / duration)
        {
            // Smoothstep, t²(3 − 2t), eases both ends.
            float easeT = t * t * (3 - 2 * t);

            // The first child turns from 360 to 0 degrees on z and shrinks toward 80 by 80, while
            // the button moves to x 390.
            rect.GetChild(0).eulerAngles = Vector3.Lerp(fromAngle, toAngle, easeT);
            rect.GetChild(0).GetComponent<RectTransform>().sizeDelta = Vector2.Lerp(fromScale, toScale, easeT);
            rect.anchoredPosition = Vector2.Lerp(fromPos, toPos, easeT);

            yield return null;
        }

        rect.GetChild(0).eulerAngles = toAngle;
        rect.anchoredPosition = toPos;
    }

    IEnumerator LoadLevelDelayed(int LevelNumber, string LevelName, float delay)
    {
        yield return new WaitForSeconds(delay);

        // Negative numbers load by scene name, others as a build index, so level numbers must
        // match the build order.
        if (LevelNumber < 0)
        {
            SceneManager.LoadScene(LevelName);
        }
        else
        {
            // LoadScene with build index
            SceneManager.LoadScene(LevelNumber);
        }  
    }

    void Update()
    {
        // Escape returns to the start scene; the leaving flag keeps repeated presses from starting
        // another load.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            BackToStart();
        }
    }

}
