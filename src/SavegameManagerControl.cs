/*
 * Holds a single checkpoint (scene build index, player start position and progress value) in
 * static fields. It survives scene loads but lives only in memory. save overwrites all three
 * values together, and the getters return the last saved values, starting from zero.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SavegameManagerControl : MonoBehaviour
{

  private static int s_savedLevelBuildIndex = 0;
  private static Vector3 s_savedPlayerStartPos = Vector3.zero;
  private static int s_savedLevelProgress = 0;

  public static void save(int pLevelBuildIndex, Vector3 pPlayerStartPos, int pLevelProgress)
  {
    s_savedLevelBuildIndex = pLevelBuildIndex;
    s_savedPlayerStartPos = pPlayerStartPos;
    s_savedLevelProgress = pLevelProgress;
  }
  public static int savedLevelBuildIndex()
  {
    return s_savedLevelBuildIndex;
  }
  public static Vector3 savedPlayerStartPos()
  {
    return s_savedPlayerStartPos;
  }
  public static int savedLevelProgress()
  {
    return s_savedLevelProgress;
  }
}
