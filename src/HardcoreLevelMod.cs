/*
 * In permadeath mode, reparents LevelContainer under a new pivot at (1, 0, 4) and turns that pivot
 * 180° about Y, which rotates the level around the pivot, e.g. a point at (3, 0, 4) ends up at
 * (-1, 0, 4).
 */
using UnityEngine;

public class HardcoreLevelMod : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        if (GameModeManager.Get().CurrentMode() == GameModeManager.GameMode.PERMADEATH)
        {
            GameObject container = GameObject.Find("LevelContainer");
            if (container != null)
            {
                GameObject parentObj = new GameObject();
                parentObj.transform.position = new Vector3(1, 0, 4);
                container.transform.SetParent(parentObj.transform);
                parentObj.transform.eulerAngles = new Vector3(0, 180, 0);
            }
        }
    }
}
