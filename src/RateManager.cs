/*
 * Each frame until triggered, checks that no wall is still active. Then it eases the rate cube
 * down to local height zero over two seconds and plays a menu sound.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RateManager : MonoBehaviour
{

    public GameObject[] walls;
    public Transform RateCube;
    bool readyToBeActivated = false;

    // Update is called once per frame
    void Update()
    {
        // Once set, this flag never clears, so the move and the sound start only once.
        if (readyToBeActivated == true) return;

        bool check = true;

        //check walls
        foreach (GameObject test in walls)
        {
            if (test.activeSelf)
            {
                check = false;
                break;
            }
        }

        // An empty walls array leaves check true, so the cube moves on the very first frame.
        readyToBeActivated = check;

        if (readyToBeActivated)
        {
            Vector3 cubePos = RateCube.localPosition;
            Vector3 toPos = new Vector3(cubePos.x, 0, cubePos.z);
            StartCoroutine(AnimateMove(RateCube, cubePos, toPos, 2, 0.0f));

            // Play the woosh SFX
            MusicManagerControl.Get().PlayWooshMenu();
        }
    }

    // Move an object from position A to position B
    private IEnumerator AnimateMove(Transform trans, Vector3 fromPos, Vector3 toPos, float duration, float delay)
    {
        yield return new WaitForSeconds(delay);

        // Slows down towards the end
        for (float t = 0.0f; t < 1.0f; t += Time.deltaTime / duration)
        {
            // A quarter sine wave slows near the end: at t = 0.5 the ease is already about 0.71,
            // so most of the distance is covered in the first second.
            float easeT = Mathf.Sin(t * Mathf.PI * 0.5f);

            trans.localPosition = Vector3.Lerp(fromPos, toPos, easeT);
            yield return null;
        }

        trans.localPosition = toPos;
    }
}
