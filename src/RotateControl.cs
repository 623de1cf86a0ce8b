/*
 * Spins this object about its local up axis at speedMod degrees per second, independent of frame
 * rate.
 */
using UnityEngine;

public class RotateControl : MonoBehaviour
{
    public GameObject target;

    [Range(10f, 100f)]
    public float speedMod = 10f;

    void Start()
    {
    }

    void Update()
    {
        transform.Rotate(Vector3.up * speedMod * Time.deltaTime);
    }
}
