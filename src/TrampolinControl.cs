/*
 * Launches the player two cells onward. The flattened, normalized direction from comingFrom to
 * this cube is multiplied by strength, added to the player's parent position and passed to
 * triggerTrampolinJump. For example, a direction of (1, 0, 0) adds (2, 0, 0). activate returns
 * false.
 */
using UnityEngine;

public class TrampolinControl : Cube
{
    private int strength = 2;

    public override bool activate(GameObject player, Vector3 comingFrom)
    {
        MusicManagerControl.Get().PlayCubeActivated();
        MusicManagerControl.Get().PlayTrampolin();

        // compute offset
        Vector3 offset = new Vector3(transform.position.x - comingFrom.x, 0f, transform.position.z - comingFrom.z);
        // normalize offset
        offset.Normalize();



        // Set player to this location

        Vector3 targetVec = player.transform.parent.position + (offset * strength);

        player.GetComponent<TouchControl>().triggerTrampolinJump(
            targetVec
        );

        TriggerAnimation("ActivateTrampolin", true);

        return false;
    }

    public override void deactivate()
    {
        TriggerAnimation("ActivateTrampolin", false);
        MusicManagerControl.Get().PlayCubeDeactivated();
    }
}
