/*
 * Drives the title menu. Each button handler fades out the listed objects, plays the pressed
 * button's "Clicked" animation and loads a scene after a delay. Start runs a chain: the player's
 * finish animation, then at 1.2 seconds the camera move-out, then 1.2 seconds later the last
 * played level. The other buttons hide the start button, play the camera's restart animation and
 * load their named scene asynchronously after 1.2 seconds.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class IntroAnimationControl : MonoBehaviour
{
    // animated objects
    public Animator player;
    public GameObject[] FadeOutObjects;

    // menu items
    public GameObject startButton, levelSelectButton, socialMediaButton, aboutButton;

    void Start()
    {
        // Caps rendering at 60 frames per second for the whole application.
        Application.targetFrameRate = 60;

    }

    public void FadeOut()
    {
        foreach (GameObject obj in FadeOutObjects)
        {
            obj.GetComponent<Animator>().SetBool("FadeOut", true);
        }
    }

    public void startGame()
    {
        FadeOut();
        // Turns the player's parent to 90° about Y before the finish animation plays.
        player.gameObject.transform.parent.transform.eulerAngles = new Vector3(0.0f, 90.0f, 0.0f);
        player.SetBool("Finished", true);
        startButton.GetComponent<Animator>().SetBool( "Clicked", true );
        // Invoke calls methods by their string name, so renaming StartOutro or the Load methods
        // breaks these delayed calls without a compile error.
        Invoke( "StartOutro", 1.2f );
    }

    public void loadLevelSelect()
    {
        foreach (GameObject obj in FadeOutObjects)
        {
            obj.GetComponent<Animator>().SetBool("FadeOut", true);
        }

        startButton.SetActive(false);
        levelSelectButton.GetComponent<Animator>().SetBool("Clicked", true);
        Camera.main.GetComponent<CameraControl>().StartRestartAnimation();
        Invoke("LoadLevelSelectScene", 1.2f);
    }

    public void loadSocialMedia()
    {
        foreach (GameObject obj in FadeOutObjects)
        {
            obj.GetComponent<Animator>().SetBool("FadeOut", true);
        }

        startButton.SetActive(false);
        socialMediaButton.GetComponent<Animator>().SetBool("Clicked", true);
        Camera.main.GetComponent<CameraControl>().StartRestartAnimation();
        Invoke("LoadSocialMediaScene", 1.2f);
    }


    public void loadAbout()
    {
        foreach (GameObject obj in FadeOutObjects)
        {
            obj.GetComponent<Animator>().SetBool("FadeOut", true);
        }

        startButton.SetActive(false);
        aboutButton.GetComponent<Animator>().SetBool("Clicked", true);
        Camera.main.GetComponent<CameraControl>().StartRestartAnimation();
        Invoke("LoadAboutScene", 1.2f);
    }


    // start when animation finished
    public void StartOutro()
    {
        // start cam end animation earlier to see that camera relativly to player
        Camera.main.GetComponent<CameraControl>().StartMoveOutAnimation();
        Invoke( "LoadScene", 1.2f );
    }

    public void LoadScene()
    {
        // Loads by build index, defaulting to 1 when no level was recorded; the getter also stores
        // that default.
        int lastPlayedLevel = Game.Get().GetIntegerForKey(Game.LAST_PLAYED_LEVEL, 1);
        SceneManager.LoadScene(lastPlayedLevel);
    }

    public void LoadLevelSelectScene()
    {
        SceneManager.LoadSceneAsync("LevelSelectNew");
    }

    public void LoadSocialMediaScene()
    {
        SceneManager.LoadSceneAsync("SocialMediaScene");
    }

    public void LoadAboutScene()
    {
        SceneManager.LoadSceneAsync("AboutScene");
    }
}
