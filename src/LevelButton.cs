/*
 * One level-select button. Its number and star display are set from outside. StartLevel plays a
 * click, asks the level menu to load this level, fades the button image toward the Button's
 * disabled colour over 0.25 s, and switches from menu music to in-game atmosphere.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class LevelButton : MonoBehaviour {

    public Text text;
    public Image star01;
    public Image star02;
    public Image star03;
    public Image blocked;
    public Color ReachedColor;
    public Color NotReachedColor;

    private int LevelNumber;

    public void SetLevelNumber(int _LevelNumber)
    {
        LevelNumber = _LevelNumber;
        // The "00" format pads to two digits, so 7 shows as 07 and 14 as 14.
        text.text = LevelNumber.ToString("00");
    }

    public void InitStars(int reachedStars)
    {
        // Counts outside 0 to 3 match no case and leave the star colours as they were.
        switch(reachedStars)
        {
            case 0:
                star01.color = NotReachedColor;
                star02.color = NotReachedColor;
                star03.color = NotReachedColor;
                break;
            case 1:
                star01.color = ReachedColor;
                star02.color = NotReachedColor;
                star03.color = NotReachedColor;
                break;
            case 2:
                star01.color = ReachedColor;
                star02.color = ReachedColor;
                star03.color = NotReachedColor;
                break;
            case 3:
                star01.color = ReachedColor;
                star02.color = ReachedColor;
                star03.color = ReachedColor;
                break;
        }
    }

    public void StartLevel()
    {
        MusicManagerControl.Get().PlayButton();
        LevelSelectMenu.Get().LoadLevel(LevelNumber, string.Empty);

        Image im = GetComponent<Image>();
        Color c = GetComponent<Button>().colors.disabledColor;
        StartCoroutine(AnimateImage(im, im.color, c, 0.25f));
        MusicManagerControl.Get().PlayIngameAtmo();
        MusicManagerControl.Get().StopMenu();
    }

    private IEnumerator AnimateImage(Image im, Color fromColor, Color toColor, float duration)
    {
        for (float t = 0; t < 1.0f; t += Time.deltaTime / duration)
        {
            // Sine easing starts fast and ends slow. For example, t = 0.5 gives sin(π/4), about
            // 0.71 of the way.
            float easeT = Mathf.Sin(t * Mathf.PI * 0.5f);
            im.color = Color.Lerp(fromColor, toColor, easeT);
            yield return null;
        }
        // Snaps to the target colour, since the loop exits with t at or past 1.
        im.color = toColor;
    }

}
