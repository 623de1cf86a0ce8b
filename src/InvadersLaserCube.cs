/*
 * A cube that, when activated, fires a laser horizontally along the line from comingFrom through
 * itself and shrinks the first object the ray hits. activate aligns the parent, raycasts up to 10
 * units, and places and stretches a reused laser object plus impact and light effects. It then
 * schedules ActivateLaser 0.1 s later, which starts the effects and the shrink coroutine. That in
 * turn schedules re-enabling the player's touch and hiding the laser 0.5 s after. player and
 * cubeToDestroy are set in activate and read by these delayed calls.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InvadersLaserCube : Cube
{
    public GameObject laser;
    public ParticleSystem LaserImpactEmitter;
    public LineRenderer LaserLightEffect;
    public GameObject LaserOutput;

    /// <summary>
    /// Object whose collider the last raycast hit; ActivateLaser and ScaleObject read it.
    /// </summary>
    GameObject cubeToDestroy;

    GameObject player;
    GameObject laserGO;
    private Vector3 defaultLaserScale;

    // Use this for initialization
    void Start()
    {
        // One laser instance is spawned as a child and reused for every shot. Its starting scale
        // is saved so each shot can reset it before stretching.
        laserGO = Instantiate(laser, transform);
        defaultLaserScale = laserGO.transform.localScale;
        laserGO.SetActive(false);
    }

    public override bool activate(GameObject _player, Vector3 comingFrom)
    {
        MusicManagerControl.Get().PlayCubeActivated();
        TriggerAnimation("Activate", true);
        player = _player;

        // Clears the parent's Y rotation while keeping its X and Z angles.
        Quaternion rot = transform.parent.rotation;
        rot = Quaternion.Euler(rot.eulerAngles.x, 0, rot.eulerAngles.z);
        transform.parent.rotation = rot;

        // Flattened to the XZ plane. For example, comingFrom at x 0 and this cube at x 1 fires
        // along +X.
        Vector3 dir = new Vector3((transform.position.x - comingFrom.x), 0, (transform.position.z - comingFrom.z));
        dir.Normalize();

        Vector3 pos = transform.position;
        pos.y += 1;
        Vector3 forw = dir;

        // Mask of every layer except 9, so objects on layer 9 do not stop the ray.
        int layerMask = 1 << 9;
        layerMask = ~layerMask;
        
        RaycastHit hitInfo;
        if (Physics.Raycast(pos, forw, out hitInfo, 10.0f, layerMask))
        {
            // Reset first, otherwise the length added below would build up over repeated shots.
            laserGO.transform.localScale = defaultLaserScale;

            // impactPoint is the parent's position raised one unit. The beam is centred halfway to
            // the hit object and grows by the gap on X and Z. For example, (0,1,0) to a hit at
            // (4,1,0) gives diff (-4,0,0), centre (2,1,0) and +4 on X.
            Vector3 impactPoint = transform.parent.transform.position + new Vector3(0, 1, 0);
            Vector3 diff = impactPoint - hitInfo.collider.transform.position;

            Vector3 halfInBetween = diff / 2.0f;
            Vector3 placeInBetween = impactPoint - halfInBetween;
            laserGO.transform.position = placeInBetween;
            laserGO.transform.localScale = laserGO.transform.localScale + new Vector3(Mathf.Abs(diff.x), 0, Mathf.Abs(diff.z));
            Invoke("ActivateLaser", 0.1f);

            cubeToDestroy = hitInfo.collider.gameObject;

            // The emitter starts at the hit object's centre, faces back along LightDir toward the
            // source, then moves 0.3 toward the source and 0.1 up.
            LaserImpactEmitter.transform.position = hitInfo.collider.transform.position;
            Vector3 LightDir = (impactPoint - hitInfo.collider.transform.position).normalized;

            LaserImpactEmitter.transform.rotation = Quaternion.LookRotation(LightDir);
            LaserImpactEmitter.transform.position = LaserImpactEmitter.transform.position + LightDir * 0.3f + Vector3.up * 0.1f;
            
            LaserLightEffect.positionCount = 2;
            LaserLightEffect.SetPosition(0, LaserImpactEmitter.transform.position);
            LaserLightEffect.SetPosition(1, impactPoint);

            // The output effect faces along LightDir and sits 0.4 from impactPoint toward the hit
            // object.
            LaserOutput.transform.rotation = Quaternion.LookRotation(LightDir);
            LaserOutput.transform.position = impactPoint - LightDir * 0.4f;

            // The result is false when a target was found and true when the ray hit nothing.
            return false;
        }

        return true;
    }

    public override void deactivate()
    {
        TriggerAnimation("Activate", false);
        MusicManagerControl.Get().PlayCubeDeactivated();
    }

    private void ActivateLaser()
    {
        MusicManagerControl.Get().PlayLaser();
        LaserLightEffect.enabled = true;
        LaserImpactEmitter.Play();
        LaserOutput.GetComponent<Renderer>().enabled = true;

        laserGO.SetActive(true);
        // The animator flag follows the axis that was stretched more, which is the beam's
        // direction.
        if (laserGO.transform.localScale.x > laserGO.transform.localScale.z)
            laserGO.GetComponent<Animator>().SetBool("Rotate_x", true);
        else
            laserGO.GetComponent<Animator>().SetBool("Rotate_z", true);

        // Both run 0.5 s later, shortly after the 0.4 s shrink has finished.
        Invoke("destroyCube", 0.5f);
        Invoke("HideLaser", 0.5f);

        StartCoroutine(ScaleObject(cubeToDestroy.transform, cubeToDestroy.transform.localScale, Vector3.one * 0.3f, 0.4f));
    }

    public void destroyCube()
    {
        // Only re-enables touch on the player passed to activate; the hit object is hidden by
        // ScaleObject.
        player.GetComponent<TouchControl>().SetTouchEnabled(true);
    }

    private void HideLaser()
    {
        laserGO.SetActive(false);
        LaserImpactEmitter.Stop();

        LaserLightEffect.enabled = false;
        LaserOutput.GetComponent<Renderer>().enabled = false;
    }

    private IEnumerator HideEmitter(float waitTime, GameObject emitter)
    {
        yield return new WaitForSeconds(waitTime);
        emitter.SetActive(false);
    }

    private IEnumerator ScaleObject(Transform trans, Vector3 fromScale, Vector3 toScale, float duration)
    {
        // blink effect
        cubeToDestroy.GetComponent<InvadersEnemy>().StartEffect();

        // t advances by this frame's share of duration, so the lerp spans about duration seconds.
        // The assignment after the loop snaps to the exact end scale despite overshoot.
        for (float t = 0; t < 1.0f; t += Time.deltaTime / duration)
        {
            Vector3 newScale = Vector3.Lerp(fromScale, toScale, t);
            trans.localScale = newScale;
            yield return null;
        }
        trans.localScale = toScale;

        yield return new WaitForSeconds(0.4f);
        // About 0.4 s after shrinking, the object is deactivated and its scale is reset to one.
        cubeToDestroy.SetActive(false);
        cubeToDestroy.transform.localScale = Vector3.one;
    }

}
