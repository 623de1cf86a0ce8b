/*
 * Hides the wall 1000 units up at start. After 5.25 to 5.49 seconds (int Random.Range(25, 50)
 * yields 25 to 49 hundredths), it drops the wall from 9 units above its placed position into place
 * over 0.25 seconds and starts the laser.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WallController : MonoBehaviour
{

    public ParticleSystem Laser;

    void Start()
    {

        transform.position = transform.position + Vector3.up * 1000f;

        float seconds = 5f + Random.Range(25, 50) / 100f;


        StartCoroutine(MoveInAnimationDelayed(seconds));
    }


    IEnumerator MoveInAnimationDelayed(float delay)
    {
        yield return new WaitForSeconds(delay);
        float duration = 0.25f;
        Vector3 fromPos = transform.position - Vector3.up * 1000 + Vector3.up * 9;
        Vector3 toPos = transform.position - Vector3.up * 1000;

        for (float t = 0f; t < 1f; t += Time.deltaTime / duration)
        {
            transform.position = Vector3.Lerp(fromPos, toPos, t);
            yield return null;
        }
        transform.position = toPos;

        Laser.Play();
    }
}
