/*
 * A cube that fires a laser at the first object ahead along the player's travel direction.
 * activate casts a ray up to 10 units long from one unit above the cube. On a hit it sizes and
 * places the beam, impact emitter, light line and muzzle, schedules ActivateLaser and returns
 * false; with no hit it returns true. 0.1 s later the laser shows, and 0.5 s after that the hit
 * object is disabled with a pooled effect, the laser is hidden and the player's touch is
 * re-enabled.
 */
using System.Collections;
using UnityEngine;

public class CubeDestroyerControl : Cube
{
    public GameObject laser;
    public ParticleSystem LaserImpactEmitter;
    public LineRenderer LaserLightEffect;
    public GameObject LaserOutput;

    /// <summary>
    /// Set on a hit and read later by destroyCube.
    /// </summary>
    GameObject cubeToDestroy;
    GameObject player;
    GameObject laserGO;

    /// <summary>
    /// Captured once so each shot starts from the prefab scale instead of adding to the last beam's
    /// length.
    /// </summary>
    Vector3 defaultLaserScale;

    void Start()
    {
        laserGO = Instantiate(laser, gameObject.transform);
        defaultLaserScale = laserGO.transform.localScale;
        laserGO.SetActive(false);
    }

    public override bool activate(GameObject _player, Vector3 comingFrom)
    {
        MusicManagerControl.Get().PlayCubeActivated();
        TriggerAnimation("Activate", true);

        player = _player;

        Quaternion rotation = transform.parent.rotation;
        rotation = Quaternion.Euler(rotation.eulerAngles.x, 0, rotation.eulerAngles.z);
        transform.parent.rotation = rotation;
        // Horizontal direction from comingFrom to this cube, e.g. coming from (2,0,5) to a cube at
        // (3,0,5) gives (1,0,0).
        Vector3 myPos = new Vector3(transform.position.x - comingFrom.x, 0f, transform.position.z - comingFrom.z);
        myPos.Normalize();

        Vector3 origin = transform.position;
        origin.y += 1f;

        Vector3 direction = myPos;
        RaycastHit hit;

        // Masks every layer except 9, so objects on layer 9 do not stop the ray.
        int layerMask = 1 << 9;
        layerMask = ~layerMask;
        if (Physics.Raycast(origin, direction, out hit, 10f, layerMask))
        {
            laserGO.transform.localScale = defaultLaserScale;

            Vector3 laserStartPos = transform.parent.transform.position + new Vector3(0f, 1f, 0f);
            Vector3 hitCubePos = hit.collider.transform.position;

            // The beam is centred halfway between its start and the hit object's centre, and its x
            // and z scales grow by the distance, e.g. a hit 4 units along x adds 4 to x scale and
            // centres the beam 2 units out.
            Vector3 dif = laserStartPos - hitCubePos;
            Vector3 halfway = dif / 2;
            Vector3 posMod = laserStartPos - halfway;

            laserGO.transform.position = posMod;
            laserGO.transform.localScale = laserGO.transform.localScale + new Vector3(Mathf.Abs(dif.x), 0, Mathf.Abs(dif.z));

            Invoke("ActivateLaser",0.1f);
            // destroyCube later disables the GameObject of the hit collider itself.
            cubeToDestroy = hit.collider.gameObject;

            LaserImpactEmitter.transform.position = hit.collider.transform.position;
            Vector3 posDif = (laserStartPos - hit.collider.transform.position).normalized;
            LaserImpactEmitter.transform.rotation = Quaternion.LookRotation(posDif);
            // Pulled 0.3 units back toward the laser and raised 0.1, so the impact sits between
            // the hit centre and the beam start.
            LaserImpactEmitter.transform.position = LaserImpactEmitter.transform.position + posDif * 0.3f + Vector3.up * 0.1f;

            // The light line runs from the impact point to the laser start.
            LaserLightEffect.positionCount = 2;
            LaserLightEffect.SetPosition(0, LaserImpactEmitter.transform.position);
            LaserLightEffect.SetPosition(1, laserStartPos);

            LaserOutput.transform.rotation = Quaternion.LookRotation(posDif);
            LaserOutput.transform.position = laserStartPos - posDif * 0.4f;

            // On a hit the result is false; touch is re-enabled later in destroyCube.
            return false;
        }

        return true;
    }

    public override void deactivate()
    {
        TriggerAnimation("Activate", false);
        MusicManagerControl.Get().PlayCubeDeactivated();
    }

    void ActivateLaser()
    {
        MusicManagerControl.Get().PlayLaser();
        LaserLightEffect.enabled = true;
        LaserImpactEmitter.Play();
        LaserOutput.GetComponent<Renderer>().enabled = true;
        laserGO.SetActive(true);
        // The longer axis picks the Animator bool: a beam stretched along x sets Rotate_x, and
        // otherwise, including ties, Rotate_z is set.
        if(laserGO.transform.localScale.x > laserGO.transform.localScale.z)
        {
            laserGO.GetComponent<Animator>().SetBool("Rotate_x", true);
        }
        else
        {
            laserGO.GetComponent<Animator>().SetBool("Rotate_z", true);
        }
        // Both run 0.5 s after firing, which is 0.6 s after activate.
        Invoke("destroyCube", 0.5f);
        Invoke("HideLaser", 0.5f);
    }

    public void destroyCube()
    {
        // The pool may return null; the wall is then still disabled, only without the effect.
        GameObject emitter = ObjectPool.SharedInstance.GetPooledObject("WallDestroyerEmitter");

        if (emitter != null)
        {
            emitter.transform.position = cubeToDestroy.transform.position;
            emitter.SetActive(true);
        }

        cubeToDestroy.SetActive(false);
        // Uses the player stored by the last activate.
        player.GetComponent<TouchControl>().SetTouchEnabled(true);
    }

    void HideLaser()
    {
        laserGO.SetActive(false);
        LaserImpactEmitter.Stop();
        LaserLightEffect.enabled = false;
        LaserOutput.GetComponent<Renderer>().enabled = false;
    }

    IEnumerator HideEmitter(float waitTime, GameObject emitter)
    {
        yield return new WaitForSeconds(waitTime);
        emitter.SetActive(false);
    }
}
