/*
 * Drags its transform sideways with horizontal mouse or touch movement, keeps a running star total
 * on a text label, and slides the transform vertically in or out with eased coroutines. The static
 * flags LevelIsSelected and touchIsEnabled are shared with other scripts. A selected level freezes
 * dragging. A drag or a slide animation clears touchIsEnabled until EnableTouch is called or a
 * slide completes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelSelectControl : MonoBehaviour
{
    /// <summary>
    /// Static, so it outlives the scene; Start and OnDestroy reset it to false.
    /// </summary>
    public static bool LevelIsSelected;

    public static float SWIPE_TRESHHOLD = 0.1f;

    public static bool touchIsEnabled = true;

    public Text indexerText;

    public Text beesText;

    private GameObject parent;

    private Vector3 mouseStart;

    private int AllWonStars = 0;

    private Vector3 swipeStartPos;

    /// <summary>
    /// Scales mouse pixels to world units: a 200-pixel drag moves the transform by 2 on x and on z.
    /// </summary>
    private float followSwipeSpeed = 0.01f;

    // Use this for initialization
    void Start()
    {
        LevelIsSelected = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            mouseStart = Input.mousePosition;
            // The drag is measured from the press point and the position at the press, not added
            // up frame by frame.
            swipeStartPos = transform.position;
        }

        if (Input.GetMouseButton(0) && !LevelIsSelected)
        {
            var deltaTouch = (Input.mousePosition.x - mouseStart.x);
            if (Mathf.Abs(deltaTouch) > SWIPE_TRESHHOLD)
            {
                // Moves opposite to the pointer along both x and z.
                transform.position = swipeStartPos - new Vector3(deltaTouch * followSwipeSpeed, 0, deltaTouch * followSwipeSpeed);
                touchIsEnabled = false;
            }
        }

        if (Input.GetMouseButtonUp(0))
        {
        }
    }

    public void ResetAnimation()
    {
        gameObject.GetComponent<Animator>().SetBool("left", false);
        gameObject.GetComponent<Animator>().SetBool("right", false);
        gameObject.GetComponent<Animator>().SetBool("leftEnd", false);
        gameObject.GetComponent<Animator>().SetBool("rightEnd", false);
    }

    public void EnableTouch()
    {
        touchIsEnabled = true;
    }

    void OnDestroy()
    {
        LevelIsSelected = false;
    }

    public void UpdateStarsCount(int stars)
    {
        AllWonStars += stars;
        // The total grows with each call and is never reset here.
        indexerText.text = AllWonStars + " / 180";
    }

    public void MoveOut()
    {
        StartCoroutine(AnimateMoveOut(transform, 0.5f));
    }

    IEnumerator AnimateMoveIn(Transform camTrans, float duration)
    {
        touchIsEnabled = false;

        Vector3 fromPos = camTrans.position;

        // Starts from y 147 and eases back to the current position.
        fromPos.y = 147;

        Vector3 toPos = camTrans.position;

        // Sinus easing
        for (float t = 0; t < 1f; t += Time.deltaTime / duration)
        {
            float easeT = Mathf.Sin(t * Mathf.PI * 0.5f);

            camTrans.position = Vector3.Lerp(fromPos, toPos, easeT);

            yield return null;
        }

        // The loop stops before t reaches 1, so the final position is set exactly.
        camTrans.position = toPos;

        touchIsEnabled = true;
    }

    IEnumerator AnimateMoveOut(Transform camTrans, float duration)
    {
        touchIsEnabled = false;

        Vector3 fromPos = camTrans.position;

        Vector3 toPos = camTrans.position;

        toPos.y = 147;

        // Sinus easing
        for (float t = 0; t < 1f; t += Time.deltaTime / duration)
        {
            // 1 − cos gives an ease-in that is slow at first, while the move-in uses sin for an
            // ease-out.
            float easeT = 1 - Mathf.Cos(t * Mathf.PI * 0.5f);                

            camTrans.position = Vector3.Lerp(fromPos, toPos, easeT);

            yield return null;
        }

        camTrans.position = toPos;

        touchIsEnabled = true;
    }  
}
