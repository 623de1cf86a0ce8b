/*
 * Drives the main menu. Start slides in the title, fades in the panel and pulses the start text.
 * It also moves saved progress past level 60 once that level has stars, shows the last level, and
 * resets the game mode to default. The button handlers StartGame and LoadScene stop every running
 * animation, play outro animations, and queue LoadLevelDelayed. That coroutine plays a camera
 * animation and then loads a scene by build index, or by name when the index is negative. Update
 * toggles a second panel with the Escape key.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour {

    public GameObject player;
    public UnityEngine.UI.Text StartButtonText;
    public UnityEngine.UI.Text LastLevelText;
    public UnityEngine.CanvasGroup Holder;
    public RectTransform titleTransform;
    public Button LevelSelectButton;
    public Button AboutButton;
    public Button SettingsButton;
    public CanvasGroup AndroidHolder;
    public GameObject HardcoreUI;

	// Use this for initialization
	void Start () {
        // Loops forever, so it keeps running until StopAllCoroutines in StartGame or LoadScene
        // ends it: 3 seconds growing to 1.25× and 3 seconds shrinking back.
        StartCoroutine(AnimateStartRepeat(StartButtonText, 1.25f, 6f));                

        MoveInTitle();

        FadeIn();

        //check if level 60 was finished
        int lastLevel = Game.Get().GetIntegerForKey(Game.LAST_PLAYED_LEVEL);
        // Overall progress and the star count for level 60 decide whether progress is advanced to
        // 61.
        int overallProgress = Game.Get().GetIntegerForKey(Game.PROGRESS_OVERALL);
        // The key is STARS_FOR_LEVEL with the number 60 appended as text.
        int stars = Game.Get().GetIntegerForKey(Game.STARS_FOR_LEVEL+""+60);
        if(overallProgress == 60 && stars > 0)
        {
            // Written locally, pushed to the cloud and flushed, so the advance to 61 happens only
            // once; on later starts overall progress is no longer 60.
            Game.Get().SetIntegerForKey(Game.PROGRESS_OVERALL, 61);
            Game.Get().PushToCloud(Game.PROGRESS_OVERALL, 61);
            Game.Get().flush();
            // Only the displayed number changes here; LAST_PLAYED_LEVEL itself keeps its stored
            // value. "00" formats 7 as "07" and 61 as "61".
            lastLevel = 61;
        } 

        //write lastLevel to screen
        LastLevelText.text = "LEVEL " + lastLevel.ToString("00"); 

        //set gamemode to default
        GameModeManager.Get().SetCurrentMode(GameModeManager.GameMode.DEFAULT);
    }
	
    private void MoveInTitle()
    {
        Vector2 target = titleTransform.anchoredPosition;
        // Starts 500 units below the resting position and slides up into place over 0.3 seconds.
        Vector2 from = target - new Vector2(0f, 500);

        StartCoroutine(AnimateMove(titleTransform, from, target, 0.3f));
    }

    private void FadeIn()
    {
        //fade in
        Holder.alpha = 0f;
        // Alpha is forced to 0 first, because AnimateFade starts from the group's current alpha.
        StartCoroutine(AnimateFade(Holder, 1f, 1));
    }

    /// <summary>
    /// StopAllCoroutines must run before the new coroutines start, or the fade, button animation
    /// and level load would be stopped too. In default mode the saved last level, defaulting to 1,
    /// is loaded. In permadeath mode the stage is reset if it was finished, and its next level is
    /// loaded. Either way the load comes about 2.2 seconds later: 1.1 seconds before the camera
    /// animation and 1.1 seconds after it.
    /// </summary>
    public void StartGame()
    {
        //play sound
        PlayButtonSound();                

        //stop all animations
        StopAllCoroutines();

        //get current background color to interpolate to
        CameraControl.colorOrigin = Camera.main.backgroundColor;

        //fade out panel and title
        StartCoroutine(AnimateFade(Holder, 0f, 0.3f));

        //turn around player
        player.gameObject.transform.parent.eulerAngles = new Vector3(0, 90, 0);        
        // The Animator flag plays the turn-around; the parent's yaw is set directly to 90 degrees
        // just before it.
        player.GetComponent<Animator>().SetBool("Finished", true);
         
        //animate button
        StartCoroutine(AnimateStart( StartButtonText, 8, 0.5f));

        //fade between menu music and ingame
        MusicManagerControl.Get().PlayIngameAtmo();
        // The in-game atmosphere is started before the menu music is stopped.
        MusicManagerControl.Get().StopMenu();           
            
        
        // Start always sets DEFAULT, so PERMADEATH is taken here only if something changed the
        // mode after the menu opened.
        switch (GameModeManager.Get().CurrentMode())
        {
            case GameModeManager.GameMode.DEFAULT:

                //tell player to reset pos
                HardcoreModeStartScene.ResetPlayerPos();

                //get last played level
                int levelIndex = Game.Get().GetIntegerForKey(Game.LAST_PLAYED_LEVEL, 1); //Start with 1, because level0 is lib

                //animate camera
                StartCoroutine(LoadLevelDelayed(levelIndex, "", 1.1f));
                break;

            // The player's current position is stored in HardcoreModeStartScene.PlayerPos instead
            // of being reset as in DEFAULT.
            case GameModeManager.GameMode.PERMADEATH:

                //keep player pos
                HardcoreModeStartScene.PlayerPos = player.gameObject.transform.parent.position;

                //reset all progress if new round has started (save time)                
                bool finished = PermaDeathManager.Get().IsStageFinished();
                // A finished stage is reset before GetNextLevel is asked, so the next level comes
                // from the new round.
                if (finished)
                    PermaDeathManager.Get().ResetCurrentStage();

                //load next level from permadeath
                int nextLevel = PermaDeathManager.Get().GetNextLevel();                

                //animate camera                
                StartCoroutine(LoadLevelDelayed(nextLevel, "", 1.1f));

                // Any mode not listed in the switch starts the music and animations but loads no
                // level.
                this.HardcoreUI.SetActive(false);

                break;
        }        
    }

    /// <summary>
    /// Passing -1 to LoadLevelDelayed chooses the load by name and the camera's restart animation.
    /// Any scene name is accepted; only the three names below also animate a button and reset the
    /// game mode.
    /// </summary>
    public void LoadScene(string SceneName)
    {
        //play sound
        PlayButtonSound();

        //stop all animations
        StopAllCoroutines();

        //get current background color to interpolate to
        CameraControl.colorOrigin = Camera.main.backgroundColor;

        //animate camera        
        StartCoroutine(LoadLevelDelayed(-1, SceneName,0.25f));

        //fade out panel and title        
        StartCoroutine(AnimateFade(Holder, 0f, 0.3f));

        // Unlike About and Settings, LevelSelectNew does not store the player's position.
        if (SceneName == "LevelSelectNew")
        {
            GameModeManager.Get().SetCurrentMode(GameModeManager.GameMode.DEFAULT);
            StartCoroutine(AnimateButton(LevelSelectButton, 8, 0.5f));
        }
        else if (SceneName == "AboutScene")
        {
            HardcoreModeStartScene.PlayerPos = player.gameObject.transform.parent.position;
            GameModeManager.Get().SetCurrentMode(GameModeManager.GameMode.DEFAULT);
            StartCoroutine(AnimateButton(AboutButton, 8, 0.5f));
        }
        else if (SceneName == "SettingsScene")
        {
            HardcoreModeStartScene.PlayerPos = player.gameObject.transform.parent.position;
            GameModeManager.Get().SetCurrentMode(GameModeManager.GameMode.DEFAULT);
            StartCoroutine(AnimateButton(SettingsButton, 8, 0.5f));
        }

        // The hardcore UI is hidden for every scene name, known or not.
        this.HardcoreUI.SetActive(false);
    }

    /// <summary>
    /// Each half of the pulse takes duration/2. The smoothstep value 3t²−2t³ gives 0.156 at t=0.25
    /// and 0.5 at t=0.5.
    /// </summary>
    IEnumerator AnimateStartRepeat(UnityEngine.UI.Text text, float scale, float duration)
    {
        RectTransform rt = text.GetComponent<RectTransform>();

        Vector2 fromScale = rt.localScale;
        // The pulse scales relative to the size the text has when the coroutine starts.
        Vector2 toScale = fromScale*scale;

        float smooth;
        
        //pulsating index        
        float durationStep = duration / 2;        

        while (true)
        {        
            //up
            float t = 0.0f;
            while (t < 1F)
            {
                smooth = t * t * (3.0f - 2.0f * t);
                rt.localScale = Vector2.Lerp(fromScale, toScale, smooth);
                yield return null;
                t += Time.deltaTime / durationStep;
            }

            // Each half snaps to its end value, because the last frame's t overshoots 1 and is
            // never applied.
            rt.localScale = toScale;

            //down
            t = 0.0f;
            while (t < 1F)
            {
                smooth = t * t * (3.0f - 2.0f * t);
                rt.localScale = Vector2.Lerp(toScale, fromScale, smooth);
                yield return null;
                t += Time.deltaTime / durationStep;
            }

            rt.localScale = fromScale;
        }
    }

    /// <summary>
    /// Grows the button to scale× its size while fading its Image to transparent, over duration
    /// seconds.
    /// </summary>
    IEnumerator AnimateButton(UnityEngine.UI.Button btn, float scale, float duration)
    {
        UnityEngine.UI.Image image = btn.GetComponent<UnityEngine.UI.Image>();        

        Color fromColor = image.color;
        // Only alpha changes, so the color fades out without shifting hue.
        Color toColor = fromColor; toColor.a = 0;

        

        RectTransform rt = btn.GetComponent<RectTransform>();

        Vector2 fromScale = rt.localScale;
        Vector2 toScale = fromScale * scale;        

        float smooth;

        float durationStep = duration;

        float t = 0.0f;
        while (t < 1F)
        {            
            smooth = t * t * (3.0f - 2.0f * t);

            rt.localScale = Vector2.Lerp(fromScale, toScale, smooth);

            // Color.Lerp clamps its factor, so doubling smooth makes the fade finish by
            // smooth=0.5, halfway through, while the growth runs the whole duration.
            image.color = Color.Lerp(fromColor, toColor, smooth*2);

            yield return null;
            t += Time.deltaTime / durationStep;
        }

        image.color = toColor;        

        rt.localScale = toScale;        
    }

    /// <summary>
    /// Same as AnimateButton, but it fades the Text's own color instead of an Image.
    /// </summary>
    IEnumerator AnimateStart(UnityEngine.UI.Text text, float scale, float duration)
    {        

        Color fromColor = text.color;
        Color toColor = fromColor; toColor.a = 0;


        RectTransform rt = text.GetComponent<RectTransform>();

        Vector2 fromScale = rt.localScale;
        Vector2 toScale = fromScale * scale;

        float smooth;

        float durationStep = duration;

        float t = 0.0f;
        while (t < 1F)
        {
            smooth = t * t * (3.0f - 2.0f * t);

            rt.localScale = Vector2.Lerp(fromScale, toScale, smooth);            

            // Doubling the smoothstep value finishes the fade at the halfway point while the
            // scaling continues.
            text.color = Color.Lerp(fromColor, toColor, smooth*2);

            yield return null;
            t += Time.deltaTime / durationStep;
        }
        text.color = toColor;        

        rt.localScale = toScale;        
    }
    
    /// <summary>
    /// Ease-out slide: after half the duration the element has covered about 70.7% of the distance.
    /// </summary>
    IEnumerator AnimateMove(RectTransform rt, Vector2 fromPos, Vector2 toPos, float duration)
    {
        float easeT;
        float t = 0.0f;
        while (t < 1F)
        {
            easeT = Mathf.Sin(t * Mathf.PI * 0.5f);

            rt.anchoredPosition =  Vector2.Lerp(fromPos, toPos, easeT); 
            yield return null;
            t += Time.deltaTime / duration;
        }
        rt.anchoredPosition = toPos;        
    }

    /// <summary>
    /// Fades from whatever alpha the group has when the coroutine starts, so a fade begun midway
    /// continues from there.
    /// </summary>
    IEnumerator AnimateFade(CanvasGroup cg, float alpha, float duration)
    {
        float easeT;
        float fromAlpha = cg.alpha;
        float toAlpha = alpha;

        float t = 0.0f;
        while (t < 1F)
        {
            easeT = Mathf.Sin(t * Mathf.PI * 0.5f);            

            cg.alpha = Mathf.Lerp(fromAlpha, toAlpha, easeT);
            yield return null;
            t += Time.deltaTime / duration;
        }
        cg.alpha = toAlpha;
    }

    /// <summary>
    /// The delay before the camera animation lets the fades and button animations play. A second
    /// 1.1-second wait lets the camera animation play before the scene switch.
    /// </summary>
    IEnumerator LoadLevelDelayed(int level, string name, float delay)
    {
        yield return new WaitForSeconds(delay);


        // The same negative-level check picks both the camera animation and how the scene is
        // loaded.
        if (level < 0)
            Camera.main.gameObject.GetComponent<CameraControl>().StartRestartAnimation();
        else
            Camera.main.gameObject.GetComponent<CameraControl>().StartMoveOutAnimation();

        // The wait is fixed at 1.1 seconds, whichever camera animation was started.
        yield return new WaitForSeconds(1.1f);        
       
        if (level < 0)
            SceneManager.LoadScene(name);
        else        
            SceneManager.LoadScene(level);        
    }

    private void PlayButtonSound()
    {
        MusicManagerControl.Get().PlayButton();
    }

    /// <summary>
    /// Escape is read through the standard input API; on Android it arrives from the back button.
    /// </summary>
    private void Update()
    {
        //android back button
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // The toggle is chosen by interactable rather than alpha, so pressing during a fade
            // reverses the panel at once. The reverse fade starts from the current alpha.
            if (AndroidHolder.interactable == false)
            {
                AndroidHolder.interactable = true;
                AndroidHolder.blocksRaycasts = true;
                StartCoroutine(AnimateFade(AndroidHolder, 1, 0.25f));
            }else
            {
                AndroidHolder.interactable = false;
                AndroidHolder.blocksRaycasts = false;
                StartCoroutine(AnimateFade(AndroidHolder, 0, 0.25f));
            }
        }
    }

    /// <summary>
    /// Application.Quit has no effect in the editor.
    /// </summary>
    public void ExitGame()
    {
        Application.Quit();
    }

}
