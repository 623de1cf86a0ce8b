/*
 * On start, sets the attached Animator's MoveIn flag when state is 1 or 2.
 */
using UnityEngine;

public class BeeLevelControler : MonoBehaviour
{
    public int state;

    Animator anim;

	// Use this for initialization
	void Start ()
    {
        anim = gameObject.GetComponent<Animator>();

        switch (state)
        {
            case 1:
                anim.SetBool("MoveIn", true);
                break;
            case 2:
                anim.SetBool("MoveIn", true);
                break;
            // Any other state leaves the animator unchanged.
            default:
                break;
        }
	}
}
