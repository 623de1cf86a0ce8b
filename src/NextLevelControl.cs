/*
 * Finishes a level on collision: the colliding object is frozen and animated, and the level
 * generator is told. Two seconds later the level index rises and the active scene reloads.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class NextLevelControl : MonoBehaviour {

    GameObject levelGenerator;

	// Use this for initialization
	void Start () {
        levelGenerator = GameObject.FindGameObjectWithTag("LevelGenerator");
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    void OnCollisionEnter(Collision collision)
    {
        Invoke("loadScene", 2f);
        collision.gameObject.GetComponent<Rigidbody>().isKinematic = true;
        collision.gameObject.GetComponentInChildren<Animator>().SetBool("Finished", true);
        levelGenerator.GetComponent<LevelGeneratorControl>().levelFinished();
    }

    /// <summary>
    /// Reached only through the Invoke string above, so renaming this method silently stops the
    /// reload.
    /// </summary>
    public void loadScene()
    {
        LevelGeneratorControl.increaseLevelIndex();
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
}
