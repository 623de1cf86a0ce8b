/*
 * Plays a one-time camera cutscene on the first call to activate: the camera stops following and
 * pans to the gate, the gate fades out at 1.5 seconds, and at 4.5 seconds the camera pans back to
 * its saved target and player touch input is turned back on.
 */
using UnityEngine;

public class Gate02Control : MonoBehaviour
{
    public GameObject gate;
    public QBSmoothFollow cam;
    private bool wasActivated;
    private GameObject player;
    private GameObject camOrigin;

    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player");
    }

    // only called when silver key is picked up, return true if already active
    public bool activate()
    {
        if (!wasActivated)
        {
            // Invoke names methods as strings, so renaming DeactivateGate or ReturnCamera breaks
            // these timers without a compile error.
            Invoke("DeactivateGate", 1.5f);
            wasActivated = true;
            camOrigin = cam.getTarget();
            cam.setFollowMode(false);
            cam.MoveTo(gate.transform.position, 1.5f);
            Invoke("ReturnCamera", 4.5f);
            return false;
        }
        else
        {
            return true;
        }
    }

    private void DeactivateGate()
    {
        gate.GetComponent<Animator>().SetBool("FadeOut", true);
    }

    private void ReturnCamera()
    {
        cam.setFollowMode(true);
        cam.MoveTo(camOrigin.transform.position, 1.5f);
        player.GetComponent<TouchControl>().SetTouchEnabled(true);
    }
}
