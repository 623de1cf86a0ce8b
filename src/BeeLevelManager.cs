/*
 * Holds the stage references for the bee level and exposes the most recently awakened instance
 * through Get. InitLevel puts the player at a fixed stage start (z 8, 18 or 28) and lifts it one
 * level up the hierarchy. It drops every cube in that stage's groups to y 0, pushes Family 32
 * units forward and snaps the camera follower to the player. Progress 0 or any unknown value
 * changes nothing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class BeeLevelManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so Get returns null before any instance has awakened, and the last instance to
    /// wake wins.
    /// </summary>
    static BeeLevelManager instance;

    public Transform[] ToWarpIntStage01;
    public Transform[] ToWarpIntStage02;
    public Transform[] ToWarpIntStage03;
    public Transform Family;
    public Transform Player;
    public QBSmoothFollow cam;
    public int BeeLevel;

    public static BeeLevelManager Get()
    {
        return instance;
    }

    void Awake()
    {
        instance = this;
    }

	void Start ()
    {
        if (SavegameManagerControl.savedLevelBuildIndex() == SceneManager.GetActiveScene().buildIndex)
            InitLevel(SavegameManagerControl.savedLevelProgress());
    }

    public void SaveProgress(int progress)
    {
        SavegameManagerControl.save(SceneManager.GetActiveScene().buildIndex, Player.position, progress);
    }

    void InitLevel(int progress)
    {
        switch (progress)
        {
            case 0:
                //NOTHING SETUP NEEDED
                break;
            case 1:
                // Keeps the player's current height and changes only x and z.
                Player.position = new Vector3(-1, Player.position.y, 8);
                // Reparents the player to its grandparent so it no longer moves with its former
                // parent; the player must have a parent, otherwise reading Player.parent.parent
                // throws.
                Player.SetParent(Player.parent.parent);
                foreach (Transform t in ToWarpIntStage01)
                {
                    // Walks the direct children of each stage group, not the groups themselves,
                    // setting each cube's world y to 0 and keeping its x and z.
                    foreach (Transform cube in t)
                    {
                        Vector3 newPos = new Vector3(cube.transform.position.x, 0, cube.transform.position.z);
                        cube.position = newPos;
                    }
                }
                // Family moves 32 units along world +z, e.g. from z 0 to z 32.
                Vector3 newFamilyPos = Family.position + Vector3.forward * 32;
                Family.position = newFamilyPos;
                // Runs after the player has moved, so the camera snaps to the new start position.
                cam.SetPosition(Player.position);
                break;
            case 2:
                // Same steps as stage 1, with the start at z 18 and the ToWarpIntStage02 groups.
                Player.position = new Vector3(-1, Player.position.y, 18);
                Player.SetParent(Player.parent.parent);
                foreach (Transform t in ToWarpIntStage02)
                {
                    foreach (Transform cube in t)
                    {
                        Vector3 newPos = new Vector3(cube.transform.position.x, 0, cube.transform.position.z);
                        cube.position = newPos;
                    }
                }
                Vector3 newFamilyPos02 = Family.position + Vector3.forward * 32;
                Family.position = newFamilyPos02;
                cam.SetPosition(Player.position);
                break;
            case 3:
                // Same steps again, with the start at z 28 and the ToWarpIntStage03 groups.
                Player.position = new Vector3(-1, Player.position.y, 28);
                Player.SetParent(Player.parent.parent);
                foreach (Transform t in ToWarpIntStage03)
                {
                    foreach (Transform cube in t)
                    {
                        Vector3 newPos = new Vector3(cube.transform.position.x, 0, cube.transform.position.z);
                        cube.position = newPos;
                    }
                }
                Vector3 newFamilyPos03 = Family.position + Vector3.forward * 32;
                Family.position = newFamilyPos03;
                cam.SetPosition(Player.position);
                break;
            default:
                break;
        }
    }
}
