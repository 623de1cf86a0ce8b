/*
 * Any collision with this object reloads the active scene by name half a second later, which
 * restarts the level.
 */
using UnityEngine;
 
public class DeathZoneControl : MonoBehaviour
{
    void Start()
    {
		
	}


	void Update()
	{
		
	}

    private void OnCollisionEnter (Collision collision)
	{
        Invoke("loadScene", 0.5f);
	}


	public void loadScene()
	{
		UnityEngine.SceneManagement.SceneManager.LoadScene(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
	}
}
