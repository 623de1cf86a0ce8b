/*
 * Pushes this cube one cell away from the side the player came from if that cell is free, by
 * handing CubeControl a target position and a facing rotation. If the cell is occupied, activate
 * returns true instead of false.
 */
using UnityEngine;

public class MoveCubeControl : Cube
{
    public override bool activate(GameObject player, Vector3 comingFrom)
    {
        MusicManagerControl.Get().PlayCubeActivated();
        TriggerAnimation("Activate", true);

        // compute offset
        Vector3 offset = new Vector3(transform.parent.position.x - comingFrom.x, 0f, transform.parent.position.z - comingFrom.z);
        // normalize offset
        offset.Normalize();


        // hit information
        RaycastHit checkHit;
        // source and direction of the raycast
        Vector3 from = transform.position;
        // The probe starts one unit above the cube and one cell ahead, then casts down one unit.
        // It therefore finds anything outside layer 9 that occupies the target cell at the cube's
        // height.
        from.y += 1f;
        Vector3 direction = Vector3.down;

        // move to me now
        Vector3 oldPos = new Vector3(transform.parent.position.x, 0f, transform.parent.position.z);

        from += offset;

        // layermask
        int layerMask = 1 << 9;
        layerMask = ~layerMask;

        // shoot ray
        if (!Physics.Raycast(from, direction, out checkHit, 1, layerMask))
        {
            // Example: a parent at (3, y, 5) reached from (2, y, 5) gives offset (1, 0, 0) and a
            // target of (4, 0, 5). Because the move is along x, the move sound plays with true.
            Vector3 newPos = oldPos + offset;
            gameObject.GetComponent<CubeControl>().activateMoveAnimation(rotateGOTo(offset), newPos);

            if (offset.x != 0f)
            {
                MusicManagerControl.Get().PlayMove(true);
            }
            else
            {
                MusicManagerControl.Get().PlayMove(false);
            }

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

    public Quaternion rotateGOTo(Vector3 pDirection)
    {
        Vector3 direction = pDirection;

        direction.Normalize();

        // Exact float comparisons only match axis-aligned offsets. A diagonal or zero offset falls
        // through to a default-constructed Quaternion.
        if (direction.z == 0 && direction.x == -1)
        {
            return Quaternion.AngleAxis(0, Vector3.up);
        }

        if (direction.z == 0 && direction.x == 1)
        {
            return Quaternion.AngleAxis(180, Vector3.up);
        }

        if (direction.x == 0 && direction.z == -1)
        {
            return Quaternion.AngleAxis(270, Vector3.up);
        }            

        if (direction.x == 0 && direction.z == 1)
        {
            return Quaternion.AngleAxis(90, Vector3.up);
        }            
        return new Quaternion();
    }
}
