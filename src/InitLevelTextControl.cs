/*
 * Fills this object's Text by game mode: in default mode with the scene's build index, e.g. "-  5
 * -"; in permadeath with the 1-based position in the current run over the stage's level count,
 * e.g. "03 / 10". Each mode sets its own color, and other modes leave the text unchanged.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class InitLevelTextControl : MonoBehaviour
{
    public Color defaultColor;
    public Color hardcoreColor;

    void Start()
    {
        switch (GameModeManager.Get().CurrentMode())
        {
            case GameModeManager.GameMode.DEFAULT:
                gameObject.GetComponent<Text>().text = "-  " +
                    SceneManager.GetActiveScene().buildIndex + "  -";
                gameObject.GetComponent<Text>().color = defaultColor;
                break;
            case GameModeManager.GameMode.PERMADEATH:
                int levelCountOverall = PermaDeathManager.Get().LevelCount(
                    PermaDeathManager.Get().CurrentStage());
                int levelCurrent = PermaDeathManager.Get().GetCurrentIndex();
                gameObject.GetComponent<Text>().text = levelCurrent.ToString("00") + 
                    " / " + levelCountOverall.ToString("00"); 
                gameObject.GetComponent<Text>().color = hardcoreColor;
                break;
            default:
                break;
        }
    }
}
