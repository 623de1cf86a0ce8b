using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Assertions;

public class MenuControl : MonoBehaviour
{
    public static MenuControl instance;

    public Vector2 startPos;
    public Vector2 endPos;

    // Buttons, Texts and Container of the UI
    public GameObject[] fadeOutObjects;
    public GameObject levelSelectIngame;
    public Button ReloadBtn;
    public Button PlayBtn;
    public Button BackBtn;
    public Button FailBtn;
    public Button LevelReloadFinishedUI;
    public Button LevelSelectFinishedUI;
    public Text LevelNumberLabel;
    public Text LevelNumberLabelHardcore;
	public GameObject StepCounter;
    public GameObject canvasGroup;
    public RectTransform FinishedUI;
    private int selectedLevel = 0;
    private bool hardcoreStageFinished;

    // Feedback-Texts for the Level Finish UI
    public string[] jubelTexte;

    // Should the Button be inactive?
    private bool menuEnabled = true;

    // Own AudioSource for having a separate volume for the FloorDestruction
    private AudioSource audioSource;

    // Use this for initialization
    void Start()
    {
        // Create a single AudioSource for this game object
        // This way, the feedback volume control will be granular
        audioSource = gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
        audioSource.loop = false;
        audioSource.playOnAwake = false;
        audioSource.Stop();

        instance = this;

        // Hide Back to start Button on DEFAULT based on GameMode
        switch (GameModeManager.Get().CurrentMode())
        {
            case GameModeManager.GameMode.DEFAULT:
            {
                BackBtn.gameObject.SetActive(false);
                FailBtn.gameObject.SetActive(false);
                LevelNumberLabelHardcore.gameObject.SetActive(false);
                break;
            }
            case GameModeManager.GameMode.PERMADEATH:
                {
                    ReloadBtn.gameObject.SetActive(false);
                    levelSelectIngame.SetActive(false);
                    LevelSelectFinishedUI.interactable = false;
                    LevelReloadFinishedUI.interactable = false;
                    BackBtn.gameObject.SetActive(true);
                    FailBtn.gameObject.SetActive(false);
                    LevelNumberLabelHardcore.gameObject.SetActive(true);
                    LevelNumberLabelHardcore.text = "LEVEL " + PermaDeathManager.Get().GetNextLevel().ToString("00");

                    break;
                }
        }
    }

    // Show the FailBackToStart button again after movement is done
    public void MoveDone()
    {
        BackBtn.gameObject.SetActive(false);
        FailBtn.gameObject.SetActive(true);
    }

    public void levelRestart()
    {
        // Wait for input before processing this request
        if (!menuEnabled)
        {
            // do nothing
            return;
        }
        menuEnabled = false;

        MusicManagerControl.Get().PlayButton();

        // Move the camera out of bounds 
        Camera.main.gameObject.GetComponent<CameraControl>().StartRestartAnimation();

        // Animate the button scaling and rotation
        StartCoroutine(AnimateReload(ReloadBtn.GetComponent<RectTransform>(), 1.4f, 180, 0.6f));

        // Reload the last level after some delay
        Invoke("LoadLastLevelAgain", 0.75f);
    }

    public void ShowLevelSelect()
    {
        // Wait for input before processing this request
        if (!menuEnabled)
        {
            // do nothing
            return;
        }
        menuEnabled = false;

        MusicManagerControl.Get().PlayButton();

        ReloadBtn.GetComponent<Image>().enabled = false;
        LevelNumberLabel.enabled = false;
        StepCounter.SetActive(false);

        // Animate the button scaling and movement
        StartCoroutine(AnimateLevelSelect(levelSelectIngame.GetComponent<RectTransform>(), 0.5f));

        // Move the camera out of bounds 
        Camera.main.gameObject.GetComponent<CameraControl>().StartRestartAnimation();

        // Load the level select after some delay
        Invoke("LoadLevelSelectScene", 0.75f);

        // Restart or Resume music of the mainMenu
        MusicManagerControl.Get().PlayMenu();
    }

	public void LoadLastLevelAgain()
	{
        selectedLevel = Game.Get().GetIntegerForKey(Game.LAST_PLAYED_LEVEL, 1);
		SceneManager.LoadSceneAsync(selectedLevel);
	}

    public void LoadRatingScene()
    {
        SceneManager.LoadSceneAsync("RateScene");
    }

    public void LoadLevelSelectScene()
    {
        SceneManager.LoadSceneAsync("LevelSelectNew");
    }

	// This is called from the FinishedUI
	public void LoadNextLevel()
	{
        MusicManagerControl.Get().PlayButton();
        MusicManagerControl.Get().PlayIngameAtmo();

        // Animate the reload icon before actually loading the level
        StartCoroutine(AnimateReload(FinishedUI.GetChild(2).GetComponent<RectTransform>(), 0.6f, 0, 0.3f));

        switch (GameModeManager.Get().CurrentMode())
        {
            case GameModeManager.GameMode.DEFAULT:
            {
                int nextLevel = Game.Get().GetIntegerForKey(Game.LAST_PLAYED_LEVEL, 1) + 1;

                // Show the Winning-Screen if the last level was played successfully (== congrats player)
                if (nextLevel == 81)
                {
                    StartCoroutine(LoadLevelDelayed(-1, "AboutScene", 1.5f));
                    StartCoroutine(AnimateShowLevelFinishedUI(FinishedUI, 1, 0, 0.25f, 0.0f));
                }
                else
                {
                    StartCoroutine(LoadLevelDelayed(nextLevel, "", 1.5f));
                    StartCoroutine(AnimateShowLevelFinishedUI(FinishedUI, 1, 0, 0.25f, 0.0f));
                }

                MoveCamOutAfterFinish();

                break;
            }
            case GameModeManager.GameMode.PERMADEATH:
                {
                    int nextLevel = PermaDeathManager.Get().GetNextLevel();
                    hardcoreStageFinished = PermaDeathManager.Get().IsStageFinished();

                    if (hardcoreStageFinished)
                    {
                        BackToStart();
                    }
                    else
                    {
                        StartCoroutine(LoadLevelDelayed(nextLevel, "", 1.5f));
                        StartCoroutine(AnimateShowLevelFinishedUI(FinishedUI, 1, 0, 0.25f, 0.0f));
                        MoveCamOutAfterFinish();
                    }
                    break;
                }
        }
    }

    public void LoadNextLevelDirect()
    {
        switch (GameModeManager.Get().CurrentMode())
        {
            case GameModeManager.GameMode.DEFAULT:
                {
                    break;
                }
            case GameModeManager.GameMode.PERMADEATH:
                {
                    int nextLevel = PermaDeathManager.Get().GetNextLevel();
                    hardcoreStageFinished = PermaDeathManager.Get().IsStageFinished();

                    if (hardcoreStageFinished)
                    {
                        BackToStart();
                    }
                    else
                    {
                        StartCoroutine(LoadLevelDelayed(nextLevel, "", 1.15f));
                        MoveCamOutAfterFinish();
                    }
                    break;
                }
        }
    }

    private void MoveCamOutAfterFinish()
    {
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        player.transform.parent.rotation = Quaternion.AngleAxis(90, Vector3.up);
        player.GetComponent<Animator>().SetBool("Outro", true);

        Camera.main.GetComponent<CameraControl>().FadeBack();
    }

	// This is called from the FinishedUI
	public void ReloadLevelAfterFinished()
	{
		MusicManagerControl.Get().PlayButton();
		int levelToLoad = Game.Get().GetIntegerForKey(Game.LAST_PLAYED_LEVEL, 1);
		StartCoroutine(LoadLevelDelayed(levelToLoad, "", 1.1f));
        StartCoroutine(AnimateShowLevelFinishedUI(FinishedUI, 1, 0, 0.25f, 0.0f));

		// Animate the reload icon before actually loading the level
		StartCoroutine(AnimateReload(FinishedUI.GetChild(5).GetComponent<RectTransform>(), 0.6f, 180, 0.6f));

		// Move the camera out of bounds 
		Camera.main.GetComponent<CameraControl>().StartRestartAnimation();
	}

	// This is called from the FinishedUI
	public void LevelSelectAfterFinished()
	{
		// Restart or Resume music of the mainMenu
		MusicManagerControl.Get().PlayMenu();
		MusicManagerControl.Get().PlayButton();

		StartCoroutine(LoadLevelDelayed(-1, "LevelSelectNew", 1.1f));
        StartCoroutine(AnimateShowLevelFinishedUI(FinishedUI, 1, 0, 0.25f, 0.0f));

		// Animate the reload icon before actually loading the level
		StartCoroutine(AnimateReload(FinishedUI.GetChild(1).GetComponent<RectTransform>(), 0.6f, 180, 0.6f));

		// Move the camera out of bounds 
		Camera.main.GetComponent<CameraControl>().StartRestartAnimation();
	}

    public void ShowLevelFinishedUI(int starsThisTry)
    {
        // Reduce in-Game effects
        MusicManagerControl.Get().ReduceIngameAtmo();

        // Deactivate all Buttons to prevent trouble with spamming them
        levelSelectIngame.GetComponent<Button>().interactable = false;
        ReloadBtn.GetComponent<Button>().interactable = false;

        // Instantly hide the stars
        StepCounter.GetComponent<StepCounter>().HideStars(0f);

        // Load Level-Number from the scene
        int LevelIndex = SceneManager.GetActiveScene().buildIndex;

        
        // Fade in
        int numStars = starsThisTry;

        // Set stars' alpha to zero
        Color startColor = FinishedUI.GetChild(4).GetChild(0).GetComponent<Image>().color;
        startColor.a = 0;
        FinishedUI.GetChild(4).GetChild(0).GetComponent<Image>().color = startColor;
        FinishedUI.GetChild(4).GetChild(1).GetComponent<Image>().color = startColor;
        FinishedUI.GetChild(4).GetChild(2).GetComponent<Image>().color = startColor;

        // Define star colors
        Color startCol = startColor;

        Color endCol = startColor;
        endCol.a = 1;

        // Move the stars a bit outwards when they are shown ("scaling outwards")
        Vector2 startScale = FinishedUI.GetChild(4).GetChild(0).GetComponent<RectTransform>().localScale * 1.3f;
        Vector2 endScale = startScale * 10;

        // Fade in all available stars
        for (int i = 0; i < numStars; i++)
        {
            StartCoroutine(AnimateFadeAndScale(FinishedUI.GetChild(4).GetChild(i).GetComponent<Image>(), startCol, endCol, endScale, startScale, 0.5f, (i * 0.5f) + 0.8f));

            // Play the corresponding Sound of every Star with a little delay
            StartCoroutine(PlaySoundDelayed(i, (i * 0.5f) + 0.8f));
        }

        FinishedUI.GetChild(4).GetChild(3).GetComponent<Text>().text = ("-  " + LevelIndex + "  -");

        // Animated Text-Field for steps
        StartCoroutine(AnimateSteps(FinishedUI.GetChild(4).GetChild(7).GetComponent<Text>(), 0, GameObject.FindGameObjectWithTag("Player").GetComponent<TouchControl>().getMovesDone(), 1, 0.8f));

        // Choose a random phrase to celebrate successfully finishing a level
        string myJubelText = jubelTexte[Random.Range(0, jubelTexte.Length)];
        FinishedUI.GetChild(5).GetComponent<Text>().text = ("* " + myJubelText + " *");

        // Animate in the FinishedUI
		StartCoroutine(AnimateShowLevelFinishedUI(FinishedUI, 0, 1, 0.25f, 0.0f));
    }

    // Overloaded version of ShowLevelFinishedUI() - there is a level following
    public void ShowLevelFinishedUI(bool canContinue, int starsThisTry)
    {
        if (!canContinue)
        {
            PlayBtn.interactable = false;
        }
        else
        {
            PlayBtn.interactable = true;
        }

        if (GameModeManager.Get().CurrentMode() == GameModeManager.GameMode.PERMADEATH)
        {
            FailBtn.gameObject.SetActive(false);
            hardcoreStageFinished = PermaDeathManager.Get().IsStageFinished();

            if (hardcoreStageFinished)
            {
                BackBtn.gameObject.SetActive(false);
                PermaDeathManager.Get().ResetCurrentStage();
            }
            else
            {
                BackBtn.gameObject.SetActive(true);
            }
        }

        ShowLevelFinishedUI(starsThisTry);
    }

    public void BackToStart()
    {
        MusicManagerControl.Get().PlayButton();

        // Depending wether or not the Finsihed UI is visible, there are different animations to do
        if (FinishedUI.GetComponent<CanvasGroup>().alpha != 0)
        {
            StartCoroutine(LoadLevelDelayed(-1, "StartScene", 1.1f));
            StartCoroutine(AnimateShowLevelFinishedUI(FinishedUI, 1, 0, 0.25f, 0.0f));
            StartCoroutine(AnimateReload(FinishedUI.GetChild(5).GetComponent<RectTransform>(), 0.6f, 180, 0.6f));

            // Move the camera out of bounds 
            Camera.main.GetComponent<CameraControl>().StartRestartAnimation();
        }
        else
        {
            // Move the camera out of bounds 
            Camera.main.gameObject.GetComponent<CameraControl>().StartRestartAnimation();

            // Animate the button scaling and rotation
            StartCoroutine(AnimateReload(ReloadBtn.GetComponent<RectTransform>(), 1.4f, 180, 0.6f));

            StartCoroutine(LoadLevelDelayed(-1, "StartScene", 1.1f));
        }

    }


    public void FailedBackToStart()
    {
        PermaDeathManager.Get().ResetCurrentStage();

        StartCoroutine(FailedSequence());
    }

    private IEnumerator FailedSequence()
    {
        //Destroy the player
        GameObject player = GameObject.FindGameObjectWithTag("Player");

        if (player != null)
        {
            player.GetComponent<Animator>().SetBool("Finished", true);

            yield return new WaitForSeconds(0.583f);

            var emit = ObjectPool.SharedInstance.GetPooledObject("PlayerDieEmitter");
            if (emit != null)
            {
                emit.transform.position = player.transform.position;
                emit.SetActive(true);

                ParticleSystem p = emit.GetComponentInChildren<ParticleSystem>();
                p.Play();

                MusicManagerControl.Get().PlayFloorDestroyer();
            }

            Destroy(player);
        }

        yield return new WaitForSeconds(1.5f);


        //go back on your way
        Camera.main.gameObject.GetComponent<CameraControl>().StartRestartAnimation();

        // Animate the button scaling and rotation
        StartCoroutine(AnimateReload(ReloadBtn.GetComponent<RectTransform>(), 1.4f, 180, 0.6f));

        StartCoroutine(LoadLevelDelayed(-1, "StartScene", 1.1f));
    }

    private IEnumerator PlaySoundDelayed(int i, float delay)
    {
        yield return new WaitForSeconds(delay);

        MusicManagerControl.Get().PlayStar(i);
    }

    // Set the number of steps-text
    private IEnumerator AnimateSteps(Text text, int fromSteps, int toSteps, float duration, float delay)
    {
        string minStars = GameObject.FindGameObjectWithTag("StarCondition").GetComponent<StarConditionControl>().getStar3().ToString("00");
        text.text = "00" + " : " + minStars;

        // wait delay
        yield return new WaitForSeconds(delay);

        // Do the actual animation
        for (float t = 0.0f; t < 1.0f; t += Time.deltaTime / duration)
        {
            int steps = (int)Mathf.Lerp(fromSteps, toSteps, t);
            text.text = steps.ToString("00") + " : " + minStars;
            yield return null;
        }

        // set end value
        text.text = toSteps.ToString("00") + " : " + minStars;
    }

    public void PerformeUndo()
    {
        UndoManager.Get().PerformUndo();
    }

    // Animate star appearance with alpha and scale
    private IEnumerator AnimateFadeAndScale(Image image, Color fromColor, Color toColor, Vector2 fromScale, Vector2 toScale, float duration, float delay)
    {
        yield return new WaitForSeconds(delay);

        // Speeds up in the middle
        RectTransform rt = image.GetComponent<RectTransform>();
        for (float t = 0.0f; t < 1.0f; t += Time.deltaTime / duration)
        {
            float easeT = t * t * (3.0f - 2.0f * t);

            image.color = Color.Lerp(fromColor, toColor, easeT);
            rt.localScale = Vector2.Lerp(fromScale, toScale, easeT);
            yield return null;
        }

        rt.localScale = toScale;
        image.color = toColor;
    }

    private IEnumerator AnimateShowLevelFinishedUI(RectTransform rect, float fromAlpha, float toAlpha, float duration, float delay)
    {
        yield return new WaitForSeconds(delay);

        // Speeds up in the middle
        CanvasGroup cg = rect.GetComponent<CanvasGroup>();
        for (float t = 0.0f; t < 1.0f; t += Time.deltaTime / duration)
        {
            float easeT = t * t * (3.0f - 2.0f * t);

            cg.alpha = Mathf.Lerp(fromAlpha, toAlpha, easeT);
            yield return null;
        }

		cg.alpha = toAlpha;
        cg.interactable = true;
        cg.blocksRaycasts = true;
    }

    private IEnumerator AnimateLevelSelect(RectTransform rect, float duration)
    {
        Vector2 fromPos = rect.anchoredPosition;
        Vector2 toPos = new Vector2(0, rect.anchoredPosition.y);

        Vector2 fromScale = rect.sizeDelta;
        Vector2 toScale = new Vector2(130, 130);

        // Speeds up in the middle
        for (float t = 0.0f; t < 1.0f; t += Time.deltaTime / duration)
        {
            float easeT = t * t * (3.0f - 2.0f * t);

            rect.sizeDelta = Vector2.Lerp(fromScale, toScale, easeT);
            rect.anchoredPosition = Vector2.Lerp(fromPos, toPos, easeT);
            yield return null;
        }

        rect.anchoredPosition = toPos;
    }

    private IEnumerator AnimateReload(RectTransform rect, float scale, int rotation, float duration)
    {
        Vector3 fromAngle = rect.eulerAngles;
        Vector3 toAngle = fromAngle + new Vector3(0, 0, rotation);

        Vector2 fromScale = rect.sizeDelta;
        Vector2 toScale = fromScale * scale;

        // Speeds up in the middle
        float durationStep = duration / 3.0f;

        for (float t = 0.0f; t < 1.0f; t += Time.deltaTime / durationStep)
        {
            float easeT = t * t * (3.0f - 2.0f * t);

            rect.sizeDelta = Vector2.Lerp(fromScale, toScale, easeT);
            yield return null;
        }

        rect.sizeDelta = toScale;

        for (float t = 0.0f; t < 1.0f; t += Time.deltaTime / durationStep)
        {
            float easeT = t * t * (3.0f - 2.0f * t);

            rect.eulerAngles = Vector3.Lerp(fromAngle, toAngle, easeT);
            yield return null;
        }

        rect.eulerAngles = toAngle;

        for (float t = 0.0f; t < 1.0f; t += Time.deltaTime / durationStep)
        {
            float easeT = t * t * (3.0f - 2.0f * t);

            rect.sizeDelta = Vector2.Lerp(toScale, fromScale, easeT);
            yield return null;
        }

        rect.sizeDelta = fromScale;
    }

    private IEnumerator LoadLevelDelayed(int LevelNumber, string LevelName, float delay)
    {
        yield return new WaitForSeconds(delay);

        if (LevelNumber < 0)
        {
            // Load the level into the Game
            SceneManager.LoadScene(LevelName);
        }
        else
        {
            // Load the level into the Game
            SceneManager.LoadScene(LevelNumber);
        }
    }

    public void Capture()
    {
        //Change Resolution here
        ScreenCapture.CaptureScreenshot(Application.dataPath + "/capture.png", 2);
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && GameModeManager.Get().CurrentMode() == GameModeManager.GameMode.DEFAULT)
        {
            ShowLevelSelect();
        }
    }
}
