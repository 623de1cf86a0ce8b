/*
 * Invisible trigger that writes the static checkpoint when the player passes through it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SavepointControl : MonoBehaviour
{

  public int m_myProgressValue;
  public int m_myConditionProgressValue;

  private void Awake()
  {
    gameObject.GetComponent<MeshRenderer>().enabled = false;
  }

  void OnTriggerEnter(Collider other)
  {
    if (other.tag == "Player")
    {
      // In the same scene, this point overwrites the checkpoint only if its condition is at least
      // the saved progress (saved 2 allows conditions 2 and up). In a new scene, a condition of 1
      // or less saves here; otherwise a zeroed checkpoint for this scene is saved.
      if (SavegameManagerControl.savedLevelBuildIndex() == SceneManager.GetActiveScene().buildIndex)
      {
        if (m_myConditionProgressValue >= SavegameManagerControl.savedLevelProgress())
        {
          SavegameManagerControl.save(SceneManager.GetActiveScene().buildIndex, transform.position, m_myProgressValue);
        }
      }
      else
      {
        if (m_myConditionProgressValue <= 1)
        {
          SavegameManagerControl.save(SceneManager.GetActiveScene().buildIndex, transform.position, m_myProgressValue);
        }
        else
        {
          SavegameManagerControl.save(SceneManager.GetActiveScene().buildIndex, Vector3.zero, 0);
        }
      }
    }
  }
}
