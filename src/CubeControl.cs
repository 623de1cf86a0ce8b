/*
 * Runs switcher and move animations for a cube whose parent acts as the moved pivot.
 * activateSwitcherAnimation and activateMoveAnimation only store their arguments and raise a flag;
 * the next Update runs one pending animation per frame, switcher first. Each animation places and
 * rotates the parent, sets an Animator bool and clears it 0.2 s later. Moving also puts the
 * player's parent under this cube so it rides along; FinishMoveAnimation and EnableTouch restore
 * that and re-enable touch. StartMoveIn eases the cube down to y 0.
 */
using UnityEngine;

public class CubeControl : MonoBehaviour
{
    GameObject player;
    /// <summary>
    /// Both requests share target and rot, so if both arrive in the same frame, the later request's
    /// values are used by both animations.
    /// </summary>
    bool isSwitcherAnimationActivated = false;
    bool isMoveAnimationActivated = false;
    Vector3 target;
    Quaternion rot;

    bool switcherAnimationType;
    int cubeCountToSwitch = 0;
    bool moveCubeIn = false;
    float moveInSpeed;
    Vector3 targetMoveInPos;

    /// <summary>
    /// Saved by MoveAnimation and put back by FinishMoveAnimation.
    /// </summary>
    Transform m_prevParent;
    /// <summary>
    /// Saved by each animation and put back by EnableTouch.
    /// </summary>
    Quaternion prevRotation;

    void Start ()
    {
        player = GameObject.FindGameObjectWithTag("Player");
    }

    void Update ()
    {
	    if(isSwitcherAnimationActivated)
        {
            SwitcherAnimation(target,rot,switcherAnimationType);
            isSwitcherAnimationActivated = false;
            // The return makes a pending move request wait one more frame.
            return;
        }

        if (isMoveAnimationActivated)
        {
            MoveAnimation(target, rot);
            isMoveAnimationActivated = false;
            return;
        }

        if (moveCubeIn)
        {
            // Each frame covers deltaTime*moveInSpeed of the remaining gap, e.g. about 2.5% per
            // frame at 60 fps with speed 1.5. The approach only ends because Vector3 == treats
            // points within about 1e-5 as equal.
            Vector3 pos = Vector3.Lerp(transform.position, targetMoveInPos, Time.deltaTime * moveInSpeed);
            transform.position = pos;
            if(transform.position == targetMoveInPos)
            {
                moveCubeIn = false;
            }
        }
	}

    public void FinishMoveAnimation()
    {
        // Must follow MoveAnimation, which saved m_prevParent.
        player.transform.parent.parent = m_prevParent;
        EnableTouch();
    }

    public void EnableTouch()
    {
        // Restores the parent rotation captured before the last animation.
        gameObject.transform.parent.rotation = prevRotation;
        player.GetComponent<TouchControl>().SetTouchEnabled(true);
    }

    public void activateSwitcherAnimation(Vector3 pTarget, Quaternion rotation, bool down,int _cubeCountToSwitch)
    {
        cubeCountToSwitch = _cubeCountToSwitch;
        target = pTarget;
        rot = rotation;
        switcherAnimationType = down;

        isSwitcherAnimationActivated = true;
    }

    public void activateMoveAnimation(Quaternion rotation, Vector3 targetPos)
    {
        rot = rotation;
        target = targetPos;

        isMoveAnimationActivated = true;
    }

    public void SwitcherAnimation(Vector3 target, Quaternion rotation, bool down)
    {
        // Captured before the parent's rotation is replaced; position and rotation change
        // instantly on the parent.
        prevRotation = gameObject.transform.parent.rotation;
        gameObject.transform.parent.rotation = rotation;
        if (down)
        {
            gameObject.transform.parent.position = target;
            gameObject.GetComponent<Animator>().SetBool("SwitcherAnimationDown", true);
        }
        else
        {
            gameObject.transform.parent.position = target;
            gameObject.GetComponent<Animator>().SetBool("SwitcherAnimationUp", true);
        }
        // The up and down bools are cleared 0.2 s later.
        Invoke("ResetAnimation", 0.2f);
    }

    public void MoveAnimation(Vector3 target, Quaternion rotation)
    {
        prevRotation = gameObject.transform.parent.rotation;
        // The player's grandparent is saved so FinishMoveAnimation can restore the hierarchy.
        m_prevParent = player.transform.parent.parent;
        player.transform.parent.parent = transform;//Moving the parent will also move the player
        gameObject.transform.parent.position = target;
        gameObject.transform.parent.transform.rotation = rotation;
        gameObject.GetComponent<Animator>().SetBool("MoveAnimation", true);
        Invoke("ResetMoveAnimation", 0.2f);
    }

    public void ResetAnimation()
    {
        // For a disabled cube the bools are left set; only the call with a count of 1 re-enables
        // touch, so a group of switched cubes turns touch back on a single time.
        if (!gameObject.activeSelf)
        {
            if(cubeCountToSwitch == 1)//Only Enable Touch once
                EnableTouch();
            return;
        }
        gameObject.GetComponent<Animator>().SetBool("SwitcherAnimationUp", false);
        gameObject.GetComponent<Animator>().SetBool("SwitcherAnimationDown", false);
    }

    public void ResetMoveAnimation()
    {
        gameObject.GetComponent<Animator>().SetBool("MoveAnimation", false);
    }

    public void StartMoveIn()
    {
        // Int Range gives 10 to 99, so moveInSpeed falls between 1.1 and 1.99, e.g. 50 gives 1.5.
        int speedMulti = Random.Range(10, 100);
        moveInSpeed = speedMulti / 100f + 1;

        targetMoveInPos = new Vector3(transform.position.x, 0, transform.position.z);
        moveCubeIn = true;
    }
}
