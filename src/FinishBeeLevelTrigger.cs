/*
 * Hidden trigger volume that slows the player's animation when the player enters it, then hands
 * off to a final sequence. Start hides the mesh and caches the Animator of the object tagged
 * Player. OnTriggerEnter starts AnimateSlowMo, which eases the speed down and, three seconds
 * later, calls finalSequence.StartSequence01.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class FinishBeeLevelTrigger : MonoBehaviour {

    private Animator playerAnimator;
    public FinalSequence finalSequence;

	// Use this for initialization
	void Start () {

        //disable mesh
        gameObject.GetComponent<MeshRenderer>().enabled = false;

        //get player animator component for animating slow motion
        playerAnimator = GameObject.FindGameObjectWithTag("Player").GetComponent<Animator>();
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            StartCoroutine(AnimateSlowMo(1, 0.25f, 1));            
        }
    }

    /// <summary>
    /// A negative LevelNumber means load by LevelName, otherwise by build index. The animator speed
    /// is restored to 1 before either load.
    /// </summary>
    IEnumerator LoadLevelDelayed(int LevelNumber, string LevelName, float delay)
    {
        yield return new WaitForSeconds(delay);

        //set player animation back to normal
        playerAnimator.speed = 1;

        if (LevelNumber < 0)
            SceneManager.LoadScene(LevelName);
        else
            SceneManager.LoadScene(LevelNumber);
    }

    IEnumerator AnimateSlowMo(float fromSpeed, float toSpeed, float duration)
    {
        float easeT;

        float t = 0.0f;
        while (t < 1F)
        {
            // Ease-out curve. At t=0.5, easeT=sin(π/4)≈0.707, so easing from 1 to 0.25 gives a
            // speed of about 0.47.
            easeT = Mathf.Sin(t * Mathf.PI * 0.5f);

            playerAnimator.speed = Mathf.Lerp(fromSpeed, toSpeed, easeT);
            yield return null;
            t += Time.deltaTime / duration;
        }
        // Snaps to the exact target, because the loop ends once t passes 1 without ever applying
        // easeT=1.
        playerAnimator.speed = toSpeed;
        
        yield return new WaitForSeconds(3f);

        finalSequence.StartSequence01();
    }
}
