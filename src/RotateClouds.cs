/*
 * Spins the object about its local z axis at speed times direction degrees per second.
 */
using UnityEngine;

public class RotateClouds : MonoBehaviour
{

    public float speed;
    public int direction;

    void Update()
    {
        transform.Rotate(Vector3.forward * Time.deltaTime * speed * direction);
    }
}
