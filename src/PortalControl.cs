/*
 * Pairs two portal cubes: the player stepping onto a trigger lights both this portal and its exit,
 * and leaving dims both. Activating the portal sinks and flattens the player into it, teleports
 * the player's parent to the exit and raises the player back out. The player then continues in the
 * direction of travel, reversed when the exit is an inverse portal. If the cell beyond the exit
 * has no ground or is blocked, the player is pushed into it and falls. The level then restarts or,
 * in permadeath mode, play returns to the start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PortalControl : Cube
{
    /// <summary>
    /// This flag is read on the exit portal, not this one. When set there, the player leaves the
    /// exit walking opposite to the direction it entered.
    /// </summary>
    public bool isInversePortal;
    public PortalControl exit;
    public GameObject shine;
    public PortalTriggerControl trigger;
    public ParticleSystem effect;

    private GameObject player;

    /// <summary>
    /// Holds the running shine-scale coroutine so that EnablePortal and DisablePortal can stop it
    /// first and two scale animations never fight over the shine.
    /// </summary>
    private Coroutine cr;


    void Start()
    {
    }


    public void PortalOn()
    {
        EnablePortal();
        exit.EnablePortal();
    }

    public void PortalOff()
    {
        DisablePortal();
        exit.DisablePortal();
    }

    public void EnablePortal()
    {
        if (cr != null)
        {
            StopCoroutine(cr);
        }

        // The colour turns on at once, while the shine grows to full size over 0.15 seconds with
        // no delay.
        trigger.SetColorOn();
        cr = StartCoroutine(
            Scale(shine.transform.localScale, new Vector3(1, 1, 1), 0.15f, 0f)
        );


    }

    public void DisablePortal()
    {
        if (cr != null)
        {
            StopCoroutine(cr);
        }

        // Shrinking waits 0.5 seconds before it starts. Scale applies the off colour and stops the
        // effect only once the shine reaches zero height.
        cr = StartCoroutine(
            Scale(shine.transform.localScale, new Vector3(1, 0, 1), 0.15f, 0.5f)
        );
    }

    IEnumerator Scale(Vector3 fromScale, Vector3 toScale, float duration, float delay)
    {
        yield return new WaitForSeconds(delay);

        // A zero delay marks the grow case, so the appear sound gets true when turning on and
        // false when turning off.
        MusicManagerControl.Get().PlayPortalAppears(delay == 0);

        for (float t = 0f; t < 1f; t += Time.deltaTime / duration)
        {
            Vector3 newScale = Vector3.Lerp(fromScale, toScale, t);
            shine.transform.localScale = newScale;

            yield return null;
        }

        shine.transform.localScale = toScale;

        // The final y scale decides the end state: zero means off, and anything else plays the
        // particle effect.
        if (shine.transform.localScale.y == 0)
        {
            trigger.SetColorOff();
            effect.Stop();
        }
        else
        {
            effect.Play();
        }
    }

    public override bool activate(GameObject _player, Vector3 comingFrom)
    {
        TriggerAnimation("Activate", true);

        player = _player;

        // compute offset
        Vector2 offset = new Vector2(transform.parent.position.x, transform.parent.position.z)
                         - new Vector2(comingFrom.x, comingFrom.z);
        // normalize offset
        offset.Normalize();

        // Example: entering at (4, 2) from (3, 2) gives dir (1, 0). The coroutine runs the whole
        // teleport, so activate returns false straight away.
        StartCoroutine(
            ScaleAndBeam(
                player.transform.parent.position,
                Vector3.up * 0.5f,
                player.transform.localScale,
                new Vector3(player.transform.localScale.x, 0, player.transform.localScale.z),
                0.15f,
                offset
            )
        );

        return false;
    }

    public override void deactivate()
    {
        TriggerAnimation("Activate", false);
        MusicManagerControl.Get().PlayCubeDeactivated();
    }

    IEnumerator Beam(float waitTime, Vector2 dir)
    {
        yield return new WaitForSeconds(waitTime);
        player.GetComponent<TouchControl>().Move(dir);
    }

    IEnumerator ScaleAndBeam(Vector3 fromPos, Vector3 offset, Vector3 fromScale, Vector3 toScale, float duration, Vector2 dir)
    {
        MusicManagerControl.Get().PlayPortalEnter(true);
        // First phase: over the given duration, the player's y scale shrinks to 0 while its parent
        // sinks 0.5 units.
        Vector3 toPos = fromPos - offset;
        for (float t = 0f; t < 1f; t += Time.deltaTime / duration)
        {
            Vector3 newScale = Vector3.Lerp(fromScale, toScale, t);
            player.transform.localScale = newScale;

            Vector3 newPos = Vector3.Lerp(fromPos, toPos, t);
            player.transform.parent.position = newPos;
            yield return null;
        }

        player.transform.localScale = toScale;
        player.transform.parent.position = toPos;

        // The parent jumps to the exit's position but keeps its sunk height. The second phase then
        // reverses the first, growing the player and raising it 0.5 units back up.
        player.transform.parent.position = exit.transform.parent.position
                                           + Vector3.up * player.transform.parent.position.y;

        fromPos = exit.transform.parent.position
                  + Vector3.up * player.transform.parent.position.y
                  + offset;

        toPos = player.transform.parent.position;


        MusicManagerControl.Get().PlayPortalEnter(false);
        for (float t = 0f; t < 1f; t += Time.deltaTime / duration)
        {
            Vector3 newScale = Vector3.Lerp(toScale, fromScale, t);
            player.transform.localScale = newScale;

            Vector3 newPos = Vector3.Lerp(toPos, fromPos, t);
            player.transform.parent.position = newPos;
            yield return null;
        }

        player.transform.localScale = fromScale;
        player.transform.parent.position = fromPos;

        if (exit.isInversePortal)
        {
            // Example: entering with dir (1, 0) into a pair whose exit is inverse sends the player
            // on with (-1, 0), which sets the parent's facing to 0 degrees about y.
            dir = -dir;
            bool noGround = !checkTargetFieldBefore(dir);
            bool notWalkable = !checkTargetField(dir);

            // set in actual correct direction

            if (dir == new Vector2(0f, -1f))
            {
                player.transform.parent.rotation = Quaternion.AngleAxis(270, Vector3.up);
            }
            else if (dir == new Vector2(-1f, 0f))
            {
                player.transform.parent.rotation = Quaternion.AngleAxis(0, Vector3.up);
            }
            else if (dir == new Vector2(0f, 1f))
            {
                player.transform.parent.rotation = Quaternion.AngleAxis(90, Vector3.up);
            }
            else if (dir == new Vector2(1f, 0f))
            {
                player.transform.parent.rotation = Quaternion.AngleAxis(180, Vector3.up);
            }

            // A missing floor or a blocked cell means the player cannot step out. It is shifted
            // one cell onward and plays the rotate-out animation; after 0.3 seconds it falls, and
            // after 0.6 seconds more the level fails.
            if (noGround || notWalkable)
            {
                Vector3 currentPos = player.transform.parent.position;
                currentPos.x += dir.x;
                currentPos.z += dir.y;
                player.transform.parent.position = currentPos;


                player.GetComponent<Animator>().SetBool("RotateOutOfPortal", true);

                WaitForSeconds delay = new WaitForSeconds(0.3f);

                yield return delay;

                // The wait gives the player object time to be destroyed, and Unity's overloaded
                // null check then skips the fall and the restart.
                if (player != null)
                {
                    player.GetComponent<Animator>().SetBool("FallingToDeath", true);
                    yield return delay;
                    yield return delay;

                    if (GameModeManager.Get().CurrentMode() == GameModeManager.GameMode.PERMADEATH)
                    {
                        if (MenuControl.instance != null)
                        {
                            MenuControl.instance.FailedBackToStart();
                        }
                    }
                    else
                    {
                        if (MenuControl.instance != null)
                        {
                            MenuControl.instance.levelRestart();
                        }
                    }
                }
            }
            else
            {
                // Touch input is enabled and the player is moved one step along dir out of the
                // exit.
                player.GetComponent<TouchControl>().EnableTouch();
                player.GetComponent<TouchControl>().Move(dir);
            }
        }
        else
        {
            // Same as the inverse branch, but with the original direction and no change of facing.
            bool noGround = !checkTargetFieldBefore(dir);
            bool notWalkable = !checkTargetField(dir);

            if (noGround || notWalkable)
            {
                Vector3 currentPos = player.transform.parent.position;
                currentPos.x += dir.x;
                currentPos.z += dir.y;
                player.transform.parent.position = currentPos;


                player.GetComponent<Animator>().SetBool("RotateOutOfPortal", true);

                WaitForSeconds delay = new WaitForSeconds(0.3f);

                yield return delay;

                if (player != null)
                {
                    player.GetComponent<Animator>().SetBool("FallingToDeath", true);
                    yield return delay;
                    yield return delay;

                    if (GameModeManager.Get().CurrentMode() == GameModeManager.GameMode.PERMADEATH)
                    {
                        if (MenuControl.instance != null)
                        {
                            MenuControl.instance.FailedBackToStart();
                        }
                    }
                    else
                    {
                        if (MenuControl.instance != null)
                        {
                            MenuControl.instance.levelRestart();
                        }
                    }
                }
            }
            else
            {
                player.GetComponent<TouchControl>().EnableTouch();
                player.GetComponent<TouchControl>().Move(dir);
            }
        }
    }

    /// <summary>
    /// Casts down one unit from the cell one step ahead of the player (not its parent), ignoring
    /// layer 9. Any hit counts as ground there.
    /// </summary>
    private bool checkTargetFieldBefore(Vector2 dir)
    {
        // hit information
        RaycastHit checkHit;

        // layermask
        int layerMask = 1 << 9;
        layerMask = ~layerMask;

        // shoot ray
        if (Physics.Raycast(player.transform.position + new Vector3(dir.x, 0f, dir.y), Vector3.down, out checkHit, 1, layerMask))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Casts one unit horizontally from the player along dir. A hit means something blocks the
    /// step, so the result is false.
    /// </summary>
    private bool checkTargetField(Vector2 dir)
    {
        // hit information
        RaycastHit checkHit;

        // layermask
        int layerMask = 1 << 9;
        layerMask = ~layerMask;

        // shoot ray
        if (Physics.Raycast(player.transform.position, new Vector3(dir.x, 0f, dir.y), out checkHit, 1, layerMask))
        {
            return false;
        }

        return true;
    }
}
