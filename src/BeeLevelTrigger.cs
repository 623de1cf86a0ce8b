using UnityEngine;
using UnityEngine.SceneManagement;

public class BeeLevelTrigger : MonoBehaviour
{
    void OnTriggerEnter(Collider other)
    {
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
