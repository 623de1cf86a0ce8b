/*
 * When activated, plays sounds, sets the Activate animation and looks one unit past this cube
 * along the direction of travel, which is the flattened, normalized vector from comingFrom to this
 * cube. Anything hit there outside layer 9 is switched off. A pooled particle emitter that takes
 * the hit object's material then bursts at the collider's parent position, and a coroutine
 * deactivates it five seconds later. activate returns true whether or not anything was hit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FieldDestroyerControl : Cube
{
    public override bool activate(GameObject player, Vector3 comingFrom)
    {
        MusicManagerControl.Get().PlayCubeActivated();
        TriggerAnimation("Activate", true);

        // compute offset
        Vector3 offset = new Vector3(transform.position.x - comingFrom.x, 0f, transform.position.z - comingFrom.z);
        // normalize offset
        offset.Normalize();

        // hit information
        RaycastHit checkHit;
        // source and direction of the raycast
        Vector3 from = transform.position;
        Vector3 direction = offset;

        // layermask
        int layerMask = 1 << 9;
        // Inverting the single-bit mask makes the ray test every layer except layer 9.
        layerMask = ~layerMask;

        // shoot ray
        if (Physics.Raycast(from, direction, out checkHit, 1, layerMask))
        {
            // Activate random sound
            MusicManagerControl.Get().PlayFloorDestroyer();
            string tagToSearch = checkHit.collider.tag;
            Renderer rd = checkHit.collider.gameObject.GetComponent<Renderer>();
            //...not directly on the object, so search in children
            if (rd == null)
            {
                rd = checkHit.collider.gameObject.GetComponentInChildren<Renderer>();
            }

            GameObject pooledEmitter = ObjectPool.SharedInstance.GetPooledObject("FloorDestroyerEmitter");
            if (pooledEmitter != null)
            {
                // Copying the material makes the debris particles look like the object being
                // removed.
                pooledEmitter.GetComponentInChildren<ParticleSystemRenderer>().material = rd.material;

                // we use the parent object because the HIT collider-object is special and the scale is huge
                pooledEmitter.transform.position = checkHit.collider.transform.parent.transform.position;

                pooledEmitter.SetActive(true);

                var emitter = pooledEmitter.GetComponentInChildren<ParticleSystem>();
                emitter.Play();
                StartCoroutine(HideEmitter(5f, pooledEmitter));
            }


            // The hit object is deactivated rather than destroyed, so it stays in the scene but no
            // longer renders or collides.
            checkHit.collider.gameObject.SetActive(false);
        }

        return true;
    }

    public override void deactivate()
    {
        TriggerAnimation("Activate", false);
        MusicManagerControl.Get().PlayCubeDeactivated();
    }

    IEnumerator HideEmitter(float waitTime, GameObject emitter)
    {
        yield return new WaitForSeconds(waitTime);
        emitter.SetActive(false);
    }
}
