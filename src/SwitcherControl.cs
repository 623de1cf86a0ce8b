/*
 * Swaps the objects on either side of this cube along the player's direction of travel. activate
 * probes one unit ahead and one unit behind. Through CubeControl.activateSwitcherAnimation it
 * sends the object behind to the cell ahead and the object ahead to the cell behind, and it plays
 * a short particle burst on both cells. It returns false when at least one object moved and true
 * when neither probe hit anything.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SwitcherControl : Cube
{
    public ParticleSystem effect;

    /// <summary>
    /// Two copies of the effect are created in Start so that both target cells can show a burst at
    /// the same time.
    /// </summary>
    private ParticleSystem emitterA;
    private ParticleSystem emitterB;

    private GameObject comingFromGO;
    private GameObject goingToGO;

    private float effectDuration = 0.5f;

    void Start()
    {
        emitterA = Instantiate(effect);
        emitterB = Instantiate(effect);
    }

    public override bool activate(GameObject player, Vector3 comingFrom)
    {
        MusicManagerControl.Get().PlayCubeActivated();
        TriggerAnimation("Activate", true);

        // compute offset
        Vector3 offset = new Vector3(transform.position.x - comingFrom.x, 0f, transform.position.z - comingFrom.z);
        // normalize offset
        offset.Normalize();

        // new position for next cube
        Vector3 changedPos = new Vector3(transform.position.x, 0f, transform.position.z);
        // Example: a switcher at (5, y, 5) reached from (4, y, 5) gives offset (1, 0, 0), so the
        // cell ahead is (6, 0, 5) and the cell behind is (4, 0, 5).
        Vector3 toCocomingFrom = changedPos + offset;

        // new position for last cube
        Vector3 oldPos = changedPos - offset;


        // hit information
        RaycastHit checkHit;
        // source and direction of the raycast
        Vector3 from;
        Vector3 direction;

        // Counts how many of the two rays hit, from 0 to 2, and is passed to both animations.
        int foundCubes = 0;

        // layermask
        int layerMask = 1 << 9;
        layerMask = ~layerMask;

        // first ray to check next cube
        from = transform.position;
        direction = offset;
        if (Physics.Raycast(from, direction, out checkHit, 1, layerMask))
        {
            goingToGO = checkHit.collider.gameObject;
            foundCubes++;
        }

        // 2nd ray to check toCocomingFrom cube
        from = transform.position;
        direction = -offset;
        if (Physics.Raycast(from, direction, out checkHit, 1, layerMask))
        {
            comingFromGO = checkHit.collider.gameObject;
            foundCubes++;
        }


        if (comingFromGO)
        {
            // The object behind moves forward to the cell ahead, facing back along -offset. The
            // object ahead moves to the cell behind, facing along offset. The bool is false for
            // the first and true for the second.
            comingFromGO.GetComponent<CubeControl>().activateSwitcherAnimation(toCocomingFrom, rotateGOTo(-offset), false, foundCubes);
        }
        if (goingToGO)
        {
            Vector3 newPos = new Vector3(oldPos.x, 0, oldPos.z);
            goingToGO.GetComponent<CubeControl>().activateSwitcherAnimation(newPos, rotateGOTo(offset), true, foundCubes);
        }

        if (goingToGO || comingFromGO)
        {
            goingToGO = null;
            comingFromGO = null;


            StartCoroutine(PlayEffectOn(toCocomingFrom, effectDuration, emitterA));
            StartCoroutine(PlayEffectOn(oldPos, effectDuration, emitterB));
            MusicManagerControl.Get().PlaySwitcher();
            return false;
        }
        else
        {
            return true;
        }
    }

    public override void deactivate()
    {
        TriggerAnimation("Activate", false);
        MusicManagerControl.Get().PlayCubeDeactivated();
    }

    public Quaternion rotateGOTo(Vector3 direction)
    {
        // Each angle is 180 degrees from what MoveCubeControl.rotateGOTo returns for the same
        // direction. Only exact unit axis vectors match; anything else gives a default Quaternion.
        if (direction.z == 0 && direction.x == -1)
        {
            return Quaternion.AngleAxis(180, Vector3.up);
        }

        if (direction.z == 0 && direction.x == 1)
        {
            return Quaternion.AngleAxis(0, Vector3.up);
        }

        if (direction.x == 0 && direction.z == -1)
        {
            return Quaternion.AngleAxis(90, Vector3.up);
        }

        if (direction.x == 0 && direction.z == 1)
        {
            return Quaternion.AngleAxis(270, Vector3.up);
        }

        return new Quaternion();
    }

    /// <summary>
    /// Clears the switcher animation flags on any remembered neighbours, then forgets them.
    /// </summary>
    public void ResetAnimation()
    {
        if (comingFromGO)
        {
            comingFromGO.GetComponent<Animator>().SetBool("SwitcherAnimationUp", false);
        }

        if (goingToGO)
        {
            goingToGO.GetComponent<Animator>().SetBool("SwitcherAnimationDown", false);
        }

        goingToGO = null;
        comingFromGO = null;
    }

    IEnumerator PlayEffectOn(Vector3 pos, float duration, ParticleSystem effect)
    {
        effect.transform.position = pos;
        effect.Play();
        yield return new WaitForSeconds(duration);
        effect.Stop();
    }
}
