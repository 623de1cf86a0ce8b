/*
 * Scatters and removes the pieces of a shattered cube. Each child gets an impulse; pieces that
 * fall below local y -20 are destroyed, and the parent destroys itself once no children remain.
 */
using UnityEngine;

public class BrokenCubeShattered : MonoBehaviour
{
	void Start ()
    {
        MusicManagerControl.Get().PlayBroken();
	}

    public void addForceToChildren()
    {
        foreach (Transform child in transform)
        {
            // Random.Range with int arguments excludes the maximum, so strength is a whole number
            // from 10 to 19.
            float strength = Random.Range(10, 20);
            Vector3 dir = (child.position - transform.position).normalized;
            child.GetComponent<Rigidbody>().AddForce( dir *strength, ForceMode.Impulse);
        }
    }

    private void Update()
    {
        // Destroy takes effect at the end of the frame, so childCount reaches 0 on a later frame,
        // and only then is the parent removed.
        if (transform.childCount > 0)
        {
            foreach (Transform child in transform)
            {
                if (child.localPosition.y < -20)
                {
                    Destroy(child.gameObject);
                }
            }
        }
        else
        {
            Destroy(gameObject);
        }
    }
}
