/*
 * A cube that breaks after use. activate plays sounds, hides the renderer and returns true.
 * deactivate plays a particle burst, spawns a shattered copy whose pieces are pushed, and disables
 * the cube. The emitter is created in Start and shares this cube's material, so the particles take
 * the cube's look.
 */
using System.Collections;
using UnityEngine;

public class BrokenCubeControl : Cube
{
    public GameObject emitter;
    public GameObject shatteredCube;

    private GameObject myEmitter;

    void Start()
    {
        myEmitter = Instantiate(emitter);
        myEmitter.GetComponentInChildren<ParticleSystemRenderer>().material = gameObject.GetComponent<Renderer>().material;
        myEmitter.transform.position = gameObject.transform.position;
    }

    public override bool activate(GameObject player, Vector3 comingFrom)
    {
        MusicManagerControl.Get().PlayBrokenTrigger();
        MusicManagerControl.Get().PlayCubeActivated();
        GetComponent<Renderer>().enabled = false;
        return true;
    }

    public override void deactivate()
    {
        // An already disabled cube returns early, so it cannot shatter twice.
        if (!gameObject.activeSelf)
            return;

        ParticleSystem newEmitter = myEmitter.GetComponentInChildren<ParticleSystem>();
        newEmitter.transform.position = transform.position;
        newEmitter.Play();

        StartCoroutine(HideGameObject(5f, myEmitter));

        GameObject broken = Instantiate(shatteredCube, transform.position,Quaternion.identity);
        // The pieces get their impulses at once, in the same call that spawns them.
        broken.GetComponent<BrokenCubeShattered>().addForceToChildren();
        gameObject.SetActive(false);
    }

    IEnumerator HideGameObject(float waitTime, GameObject go)
    {
        yield return new WaitForSeconds(waitTime);
        go.SetActive(false);
    }
}
