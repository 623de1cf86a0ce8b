/*
 * Keeps the Animator idle until the trigger object leaves the hierarchy, then enables it and,
 * three seconds later, sets its Slow flag.
 */
using UnityEngine;

public class ButterflyControl : MonoBehaviour
{
    Animator anim;
    public GameObject trigger;
    public GameObject Child;

    public int Bee_ID;

    void Start ()
    {
        anim = gameObject.GetComponent<Animator>();
    }
	
	// Update is called once per frame
	void Update ()
    {
	    // The Animator must start disabled; once enabled here, this check stops StartAnimation
	    // from running again.
	    if (!trigger.activeInHierarchy && !anim.enabled)
        {
            StartAnimation();
        }
	}

    void StartAnimation()
    {
        anim.enabled = true;
        Invoke("StartFollowPlayer", 3f);
    }

    void StartFollowPlayer()
    {
        anim.SetBool("Slow", true);
    }
}
