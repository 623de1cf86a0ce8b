/*
 * When any collider enters the trigger, fades out the in-game GUI and, 1.2 seconds later, loads
 * the bee level scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class BeeLevelTrigger : MonoBehaviour
{
    void OnTriggerEnter(Collider other)
    {
        FadeOut();
        Invoke("LoadBeeLevel01", 1.2f);
    }

    void FadeOut()
    {
        GameObject.FindGameObjectWithTag("IngameGUI").GetComponent<IntroAnimationControl>().FadeOut();
    }

    void LoadBeeLevel01()
    {
        SceneManager.LoadScene("Level_Bee_01_f");
    }
}
