/*
 * Hides its renderer and places the player container at this marker's x and z, at a fixed height
 * of 0.9, when the scene starts. In default mode it stores this scene as the last played level,
 * pushes it to the cloud, and records the start time. In permadeath mode it calls ResetMoveDone.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class StartPointControl : MonoBehaviour {
  private float startPosY = 0.9f;

  void Start()
  {
    gameObject.GetComponent<Renderer>().enabled = false;

    GameObject playerObject = GameObject.FindGameObjectWithTag("PlayerContainer");
    playerObject.transform.position = new Vector3(transform.position.x, startPosY, transform.position.z);

    switch (GameModeManager.Get().CurrentMode())
    {
      case GameModeManager.GameMode.DEFAULT:
        Game.Get().SetIntegerForKey(Game.LAST_PLAYED_LEVEL, SceneManager.GetActiveScene().buildIndex);
        Game.Get().PushToCloud(Game.LAST_PLAYED_LEVEL, SceneManager.GetActiveScene().buildIndex);
        Game.Get().flush();
        Game.Get().startPlaytimeCurrentLevel = Time.time;
        break;
      case GameModeManager.GameMode.PERMADEATH:
        PermaDeathManager.Get().ResetMoveDone();
        break;
      default:
        break;
    }
  }
}
