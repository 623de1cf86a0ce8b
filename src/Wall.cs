/*
 * Kills the player on contact. A collider tagged Player is destroyed, and a pooled death emitter
 * is placed where it was, facing from the player toward the wall. One second later the level
 * restarts, or play returns to the start in permadeath mode.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Wall : MonoBehaviour
{
    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Player")
        {
            Destroy(col.gameObject);

            GameObject pooledEmitter = ObjectPool.SharedInstance.GetPooledObject("PlayerDieEmitter");
            if (pooledEmitter != null)
            {
                // Destroy takes effect at the end of the frame, so the player's transform can
                // still be read here.
                Vector3 direction = (transform.position - col.transform.position).normalized;
                pooledEmitter.transform.position = col.transform.position;
                pooledEmitter.transform.rotation = Quaternion.LookRotation(direction);
                pooledEmitter.SetActive(true);

                var emitter = pooledEmitter.GetComponentInChildren<ParticleSystem>();
                emitter.Play();

                MusicManagerControl.Get().PlayFloorDestroyer();
            }


            // The restart coroutine runs on the wall itself, so it outlives the destroyed player.
            StartCoroutine(RestartLevel());
        }
    }

    IEnumerator RestartLevel()
    {
        yield return new WaitForSeconds(1f);
        if (GameModeManager.Get().CurrentMode() == GameModeManager.GameMode.PERMADEATH)
        {
            MenuControl.instance.FailedBackToStart();
        }
        else
        {
            MenuControl.instance.levelRestart();
        }
    }
}
