/*
 * Moves forward along its own facing each frame until StartEffect stops it; StartEffect also
 * places a pooled particle effect at its position and reports the kill to the spawner.
 */
using UnityEngine;

public class InvadersEnemy : MonoBehaviour
{
    public float speed = 10;
    private bool moving = true;

	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
        if (moving)
            transform.position += transform.forward * speed * Time.deltaTime;
	}

    /// <summary>
    /// Adds to the current speed rather than replacing it.
    /// </summary>
    public void IncreaseSpeed(float val)
    {
        speed += val;
    }

    public void StartEffect()
    {
        moving = false;

        // pool
        GameObject effect = EnemySpawner.Get().GetPooledEffect();
        if (effect != null)
        {
            effect.transform.position = transform.position;
            effect.SetActive(true);
        }

        EnemySpawner.Get().IncreaseDestroyedEnemies();
    }

    public void Move(bool pMoving)
    {
        moving = pMoving;
    }

}
