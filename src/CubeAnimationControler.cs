/*
 * After a random delay of 0, 1 or 2 whole seconds (Random.Range with int arguments excludes its
 * maximum), fires the MoveOut trigger on the assigned Animator once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CubeAnimationControler : MonoBehaviour
{
    public Animator anim;


    // Use this for initialization
    void Start()
    {
        float seconds = Random.Range(0, 3);
        StartCoroutine(MoveOutAnimationDelayed(seconds));
    }

    IEnumerator MoveOutAnimationDelayed(float delay)
    {
        yield return new WaitForSeconds(delay);
        anim.SetTrigger("MoveOut");
    }
}
