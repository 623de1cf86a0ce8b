/*
 * A trigger volume: when a Player-tagged collider enters, it retargets the QBSmoothFollow on the
 * main camera's parent and switches the listed objects off and on. Its mesh is hidden on Awake, so
 * the volume is not rendered while the game runs.
 */
using UnityEngine;

public class CamTrigger : MonoBehaviour
{
    public GameObject[] objectsToHide;
    public GameObject[] objectsToShow;
    /// <summary>
    /// 1 targets the player with follow mode on; 2 targets this trigger with follow mode on; 3
    /// targets this trigger with follow mode off. Any other value leaves the camera alone but still
    /// switches objects.
    /// </summary>
    public int followMode = 1;

    void Awake()
    {
        gameObject.GetComponent<MeshRenderer>().enabled = false;
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            // The main camera must have a parent that carries QBSmoothFollow.
            GameObject cam = Camera.main.gameObject.transform.parent.gameObject;
            switch (followMode)
            {
                case 1:
                    cam.GetComponent<QBSmoothFollow>().setNewTarget(GameObject.FindGameObjectWithTag("Player"),2f);
                    cam.GetComponent<QBSmoothFollow>().setFollowMode(true);
                    break;
                case 2:
                    cam.GetComponent<QBSmoothFollow>().setNewTarget(gameObject,2f);
                    cam.GetComponent<QBSmoothFollow>().setFollowMode(true);
                    break;
                case 3:
                    cam.GetComponent<QBSmoothFollow>().setNewTarget(gameObject, 2f);
                    cam.GetComponent<QBSmoothFollow>().setFollowMode(false);
                    break;
                default:
                    break;
            }

            // Hiding runs before showing, so an object in both lists ends up active.
            foreach (GameObject obj in objectsToHide)
            {
                obj.SetActive(false);
            }

            foreach (GameObject obj in objectsToShow)
            {
                obj.SetActive(true);
            }
        }
    }
}
