/*
 * Sets its renderer's material to portalOff at start and toggles the linked portal pair. A
 * collider tagged Player entering the trigger calls PortalOn, and one leaving calls PortalOff.
 * PortalControl calls SetColorOn and SetColorOff back as the shine changes.
 */
using UnityEngine;

public class PortalTriggerControl : MonoBehaviour
{
    public Color portalOn;
    public Color portalOff;

    public PortalControl portal;

    void Start()
    {
        this.GetComponent<Renderer>().material.color = portalOff;
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag("Player"))
        {
            portal.PortalOn();
        }
    }

    void OnTriggerExit(Collider col)
    {
        if (col.CompareTag("Player"))
        {
            portal.PortalOff();
        }
    }

    public void SetColorOn()
    {
        this.GetComponent<Renderer>().material.color = portalOn;
    }

    public void SetColorOff()
    {
        this.GetComponent<Renderer>().material.color = portalOff;
    }
}
