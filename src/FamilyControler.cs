/*
 * Plays a one-time family cutscene once the trigger object is deactivated. In state 1 it blocks
 * the player, uses staggered Invoke calls to start each family member's Animator, turns and steps
 * the player back and forward, and moves this object 32 units along +Z. After 25 seconds it hides
 * the family, drops the ToWarpIn children to y = 0 and unblocks the player. Update starts the
 * sequence once through isTriggered, and StartSequence sets state to 0, so a later public call
 * does nothing.
 */
using UnityEngine;
using System.Collections;

public class FamilyControler : MonoBehaviour
{
    public int state;

    public GameObject trigger;
    public GameObject wife;
    public GameObject child;
    public GameObject baby;

    public Transform[] ToWarpIn;

    public Animator BeePlatformAnim;

    public TouchControl player;

    bool isTriggered;

    // Use this for initialization
    void Start ()
    {
        
    }
	
	// Update is called once per frame
	void Update ()
    {
	    // activeSelf reads only the trigger's own flag, not whether a parent is inactive.
	    if (!trigger.activeSelf && !isTriggered)
        {
            isTriggered = true;
            StartSequence();
        }
	}

    public void StartSequence()
    {
        switch (state)
        {
            case 1:
            child.GetComponent<Animator>().SetBool("Start01" ,true);
            player.SetBlocked(true);
            // The two player moves come one second apart, both after the family members have
            // started.
            Invoke("MovePlayerBack", 5.5f);
            Invoke("MovePlayerForward", 6.5f);
            Invoke("StartBaby", 3f);
            Invoke("StartChild", 0.5f);
            Invoke("StartWife", 1f);
            Invoke("StartMoveOut", 3.5f);
            Invoke("HideFamily", 25f);
            state = 0;
            break;
            default:
            break;
        }
    }

    void MovePlayerBack()
    {
        // Sets the parent's yaw to 270 degrees, then passes a (0, -1) input to TouchControl.Move.
        player.transform.parent.rotation = Quaternion.AngleAxis(270, Vector3.up);
        player.Move(new Vector2(0, -1f));
    }

    void MovePlayerForward()
    {
        player.transform.parent.rotation = Quaternion.AngleAxis(90, Vector3.up);
        player.Move(new Vector2(0,1f));
    }

    void StartWife()
    {
        wife.GetComponent<Animator>().SetBool("Start01", true);
    }

    void StartBaby()
    {
        baby.GetComponent<Animator>().SetBool("Start01", true);
    }

    void StartChild()
    {
        child.GetComponent<Animator>().SetBool("Start01", true);
    }

    void StartMoveOut()
    {
        // The target is 32 world units along +Z from here; MoveAway covers it in 18 seconds with
        // no delay.
        Vector3 toPos = transform.position + Vector3.forward * 32f;
        StartCoroutine(MoveAway(transform, transform.position, toPos, 18f, 0f));
    }

    void FadeInLevel()
    {
        // Each ToWarpIn entry acts as a parent; only its direct children are moved.
        foreach (Transform sphere in ToWarpIn)
        {
            foreach (Transform t in sphere)
            {
                // Integer Random.Range excludes 6, so each child waits 0.0 to 0.5 seconds in 0.1
                // steps.
                float rT = Random.Range(0, 6) / 10.0f;
                // Keeps x and z and brings only the height down to 0.
                Vector3 toPos = new Vector3(t.transform.position.x, 0f, t.transform.position.z);
                StartCoroutine(WarpIn(t, t.position, toPos, 2f, rT));
            }
        }
    }

    void HideFamily()
    {
        wife.SetActive(false);
        child.SetActive(false);
        baby.SetActive(false);
        FadeInLevel();
        player.SetBlocked(false);
    }

    IEnumerator WarpIn(Transform trans, Vector3 fromPos, Vector3 toPos, float duration, float delay)
    {
        yield return new WaitForSeconds(delay);
        for (float t = 0; t < 1.0f; t += Time.deltaTime / duration)
        {
            // Sine easing starts fast and slows down: at t = 0.5 the piece has already covered
            // about 71% of the way.
            float easeT = Mathf.Sin(t * Mathf.PI * 0.5f);
            trans.position = Vector3.Lerp(fromPos, toPos, easeT);
            yield return null;
        }
        // The loop ends before t reaches 1, so this snaps exactly onto the target.
        trans.position = toPos;
    }

    IEnumerator MoveAway(Transform trans, Vector3 fromPos, Vector3 toPos, float duration, float delay)
    {
        yield return new WaitForSeconds(delay);
        for (float t = 0; t < 1.0f; t += Time.deltaTime / duration)
        {
            // 1 - cos easing starts slow and speeds up: at t = 0.5 only about 29% of the distance
            // is covered.
            float easeT = 1.0f - Mathf.Cos(t * Mathf.PI * 0.5f);
            trans.position = Vector3.Lerp(fromPos, toPos, easeT);
            yield return null;
        }
        trans.position = toPos;
    }
}
