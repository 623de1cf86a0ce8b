/*
 * Base class for interactive cubes: subclasses define activate and deactivate, and
 * TriggerAnimation sets an Animator bool only when an Animator is present.
 */
using UnityEngine;

public abstract class Cube : MonoBehaviour
{
    public abstract bool activate(GameObject player, Vector3 comingFrom);
    public abstract void deactivate();

    public void TriggerAnimation(string triggerStr, bool val)
    {
        if (GetComponent<Animator>() != null)
        {
            GetComponent<Animator>().SetBool(triggerStr,val);
        }
    }
}
