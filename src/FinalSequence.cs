/*
 * On load, fades out the menu and atmosphere music and records, locally and through PushToCloud,
 * that the final scene was reached. StartSequence01 brings both music tracks back and fades the
 * blende image to full opacity over three seconds, then waits two seconds and loads build index
 * 61.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;

public class FinalSequence : MonoBehaviour
{
    public Image blende;
    public Text text;

    // Use this for initialization
    void Start ()
    {
        MusicManagerControl.Get().StopMenu();
        MusicManagerControl.Get().StopIngameAtmo();
        Game.Get().SetBoolForKey(Game.FINAL_SCENE_REACHED, true);
        Game.Get().PushToCloud(Game.FINAL_SCENE_REACHED, true);
    }

    public void StartSequence01()
    {
        StartCoroutine(AnimateSequence());
        MusicManagerControl.Get().PlayMenu();
        MusicManagerControl.Get().PlayIngameAtmo();
    }

    IEnumerator AnimateSequence()
    {
        Color textFromColor = text.color;
        Color textToColor = textFromColor;
        textToColor.a = 1.0f;

        Color blendeFromColor = blende.color;
        Color blendeToColor = blendeFromColor;
        blendeToColor.a = 1.0f;

        // t grows by deltaTime / 3 each frame, so the fade takes about three seconds before alpha
        // is set to exactly 1.
        for (float t = 0; t < 1.0f; t += Time.deltaTime / 3.0f)
        {
            blende.color = Color.Lerp(blendeFromColor, blendeToColor, t);
            yield return null;
        }
        blende.color = blendeToColor;
        yield return new WaitForSeconds(2f);
        SceneManager.LoadScene(61);
    }
}
