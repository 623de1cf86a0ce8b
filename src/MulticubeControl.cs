/*
 * Passes activation on to whichever child of the first child sits highest in world space and
 * returns that cube's result, or true when that child has no Cube component. Deactivation flips
 * the first child 180 degrees about its local x axis over 0.4 seconds. Each flip starts from the
 * current rotation, so successive deactivations alternate the stack's orientation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// clone stackobject when activated
public class MulticubeControl : Cube
{

    private GameObject player;

    public override bool activate(GameObject _player, Vector3 comingFrom)
    {
        player = _player;

        TriggerAnimation("ActivateMulticube", true);

        GameObject highestGO = null;

        for (int i = 0; i < transform.GetChild(0).childCount; i++)
        {
            // highestGO ist null
            if (highestGO == false)
            {
                highestGO = transform.GetChild(0).GetChild(i).gameObject;
            }
            else
            {
                GameObject go = transform.GetChild(0).GetChild(i).gameObject;

                // Only a strictly greater height replaces the current pick, so on ties the
                // earliest child wins.
                if (go.transform.position.y > highestGO.transform.position.y)
                {
                    highestGO = go;
                }
            }
        }

        // find cube script and call activation function on this object...
        if (highestGO && highestGO.GetComponent<Cube>() != null)
        {
            return highestGO.GetComponent<Cube>().activate(player, comingFrom);
        }

        return true;
    }

    public override void deactivate()
    {
        TriggerAnimation("ActivateMulticube", false);
        StartCoroutine(AnimateMultiCube(transform.GetChild(0), 0.4f));
        MusicManagerControl.Get().PlayMulti();
    }

    IEnumerator AnimateMultiCube(Transform go, float duration)
    {
        Quaternion fromAngle = go.localRotation;
        Quaternion toAngle = Quaternion.Euler(go.localEulerAngles + Vector3.right * 180f);

        // The Lerp loop steps t by frame time divided by duration. The final assignment snaps to
        // the exact end rotation because the loop stops short of t = 1.
        if (fromAngle.eulerAngles != toAngle.eulerAngles)
        {
            for (float t = 0f; t < 1f; t += Time.deltaTime / duration)
            {
                go.localRotation = Quaternion.Lerp(fromAngle, toAngle, t);

                yield return null;
            }
        }

        go.localRotation = toAngle;
    }
}
