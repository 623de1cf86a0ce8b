/*
 * Runs a lane-shooter minigame. It prebuilds pools of enemy and particle-effect objects, and while
 * no cutscene is running it spawns one enemy every enemyInterval seconds and slides it in from
 * z=30 to z=10. Each kill reported through IncreaseDestroyedEnemies updates the on-screen counter
 * and counts down stageCounter; at zero the next stage begins, which shrinks away every active
 * enemy and may play a ship-part cutscene. The cutscene flag is the shared gate: NewStage sets it,
 * and either the stage switch or the end of the ship animation clears it. The static instance is
 * set in Awake, so Get returns null before any spawner has woken.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class EnemySpawner : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and returned by Get; InvadersEnemy reaches the effect pool and the kill counter
    /// through it.
    /// </summary>
    private static EnemySpawner instance;

    // ship debug parts
    private int stageCounter = 10;
    private int stage = 1;
    public Transform[] oldShipParts;
    public Transform[] newShipParts;

    // effect pool
    public GameObject EnemyPrefab, EffectPrefab;

    // spawner behavior
    public float enemyInterval;
    public int enemyCountPerInterval;
    public int maxEffectCount;
    private float timer;
    /// <summary>
    /// Round-robin pools: GetPooledEffect and GetPooledEnemy take the front object and put it
    /// straight back at the end, so objects are handed out in turn and one still in use is reused
    /// once the queue wraps.
    /// </summary>
    private Queue<GameObject> pooledEffects;

    // enemy pool
    public int maxEnemyCount;
    private Queue<GameObject> pooledEnemies;
    public Text KillCounter;
    private int destroyedEnemies = 0;
    private bool cutscene = true;

    public static EnemySpawner Get()
    {
        return instance;
    }

    void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start()
    {
        // temp effect pool
        pooledEffects = new Queue<GameObject>();
        // Objects start inactive and parented to the spawner; each count must be at least 1,
        // because Dequeue on an empty queue throws.
        for (int i = 0; i < maxEffectCount; i++)
        {
            GameObject effect = Instantiate(EffectPrefab);
            effect.SetActive(false);
            effect.transform.parent = transform;
            pooledEffects.Enqueue(effect);
        }

        // temp enemy pool
        pooledEnemies = new Queue<GameObject>();
        for (int i = 0; i < maxEnemyCount; i++)
        {
            GameObject enemy = Instantiate(EnemyPrefab);
            enemy.SetActive(false);
            enemy.transform.parent = transform;
            pooledEnemies.Enqueue(enemy);
        }

        destroyedEnemies = 0;

        NewStage(stage);
    }

    // Update is called once per frame
    void Update()
    {
        if (cutscene)
            return;

        timer += Time.deltaTime;
        if (timer > enemyInterval)
        {
            timer = 0;
            SpawnEnemies(enemyCountPerInterval);
        }
    }

    private void SpawnEnemies(int count)
    {
        GameObject enemy = GetPooledEnemy();
        // Random.Range with ints excludes the upper bound, giving 0 to 3 and so x in {-1, 1, 3,
        // 5}.
        float randomRow = -1 + 2 * Random.Range(0, 4);
        enemy.transform.position = new Vector3(randomRow, 1, 30);
        enemy.GetComponent<InvadersEnemy>().Move(true);
        // Adds 0.02 per destroyed enemy, e.g. 25 kills adds 0.5, on top of whatever speed the
        // pooled object already carries.
        enemy.GetComponent<InvadersEnemy>().IncreaseSpeed(0.2f * destroyedEnemies / 10f);

        StartCoroutine(MoveInEnemy(enemy.transform));
    }

    public GameObject GetPooledEnemy()
    {
        GameObject enemy = pooledEnemies.Dequeue();
        enemy.SetActive(true);
        pooledEnemies.Enqueue(enemy);
        return enemy;
    }

    public GameObject GetPooledEffect()
    {
        GameObject effect = pooledEffects.Dequeue();
        effect.SetActive(true);
        effect.GetComponent<ParticleSystem>().Play();
        pooledEffects.Enqueue(effect);
        return effect;
    }

    private IEnumerator MoveInEnemy(Transform enemy)
    {
        Vector3 fromPos = enemy.transform.position;
        Vector3 toPos = new Vector3(fromPos.x, fromPos.y, 10);

        float duration = 0.3f;

        for (float t = 0f; t < 1f; t += Time.deltaTime / duration)
        {
            Vector3 newPos = Vector3.Lerp(fromPos, toPos, t);
            enemy.position = newPos;
            yield return null;
        }
        enemy.position = toPos;
    }

    public void IncreaseDestroyedEnemies()
    {
        destroyedEnemies++;
        // "000" pads to three digits, e.g. 7 kills shows "- 007 -".
        KillCounter.text = "- " + destroyedEnemies.ToString("000") + " -";
        stageCounter--;
        if (stageCounter == 0)
        {

            stage++;
            NewStage(stage);

        }
    }

    private void NewStage(int stage)
    {
        // Stages 1 and 3 to 10 clear this at once, stage 2 leaves it for UpdateShip to clear, and
        // any later stage leaves it set, which halts spawning.
        cutscene = true;

        // Each ScaleObject coroutine runs its first step at once, and StartEffect there counts a
        // kill, so cleared enemies raise the kill counter and decrement stageCounter before the
        // switch below assigns the new stage's count.
        DestroyAllEnemies();

        // do action for none default stage opening
        switch (stage)
        {
            case 1:
                stageCounter = 3;
                cutscene = false;
                break;
            case 2:
                stageCounter = 10;
                StartCoroutine(UpdateShip(oldShipParts[stage - 2], false));
                StartCoroutine(UpdateShip(newShipParts[stage - 2], true));
                break;
            case 3:
                stageCounter = 10;
                cutscene = false;
                break;
            case 4:
                stageCounter = 10;
                cutscene = false;
                break;
            case 5:
                stageCounter = 10;
                cutscene = false;
                break;
            case 6:
                stageCounter = 10;
                cutscene = false;
                break;
            case 7:
                stageCounter = 10;
                cutscene = false;
                break;
            case 8:
                stageCounter = 10;
                cutscene = false;
                break;
            case 9:
                stageCounter = 10;
                cutscene = false;
                break;
            case 10:
                stageCounter = 10;
                cutscene = false;
                break;
            case 11:
                break;
            default:
                break;
        }
    }

    private void DestroyAllEnemies()
    {
        foreach (GameObject obj in pooledEnemies)
        {
            InvadersEnemy enemy = obj.GetComponent<InvadersEnemy>();
            if (enemy.gameObject.activeSelf)
            {
                StartCoroutine(ScaleObject(enemy, enemy.transform.localScale, Vector3.one * 0.0f, 0.4f));
            }
        }
    }

    /// <summary>
    /// Shrinks the enemy over duration, waits another 0.4 seconds, then deactivates it and restores
    /// scale 1 so it reappears full-size when reused from the pool.
    /// </summary>
    IEnumerator ScaleObject(InvadersEnemy enemy, Vector3 fromScale, Vector3 toScale, float duration)
    {
        enemy.StartEffect();
        for (float t = 0f; t < 1f; t += Time.deltaTime / duration)
        {
            Vector3 newScale = Vector3.Lerp(fromScale, toScale, t);
            enemy.transform.localScale = newScale;
            yield return null;
        }
        enemy.transform.localScale = toScale;
        yield return new WaitForSeconds(0.4f);
        enemy.gameObject.SetActive(false);
        enemy.transform.localScale = Vector3.one;
    }


    /// <summary>
    /// Waits 2 seconds, then moves the part in three steps: a new part goes 3 forward, 3 up and 2
    /// back (net 1 forward, 3 up); an old part goes 1 forward, 3 down and 2 back (net 1 back, 3
    /// down).
    /// </summary>
    private IEnumerator UpdateShip(Transform shipPart, bool newPart)
    {
        yield return new WaitForSeconds(2f);

        float duration = 0.25f;
        Vector3 fromPos = shipPart.position;

        Vector3 toPos;
        if (newPart)
        {
            toPos = fromPos + Vector3.forward * 3;
        }
        else
        {
            toPos = fromPos + Vector3.forward;
        }
        for (float t = 0f; t < 1f; t += Time.deltaTime / duration)
        {
            Vector3 newPos = Vector3.Lerp(fromPos, toPos, t);
            shipPart.position = newPos;
            yield return null;
        }
        shipPart.position = toPos;

        yield return new WaitForSeconds(0.1f);

        duration = 0.75f;
        fromPos = shipPart.position;
        if (newPart)
        {
            toPos = fromPos + Vector3.up * 3;
        }
        else
        {
            toPos = fromPos - Vector3.up * 3;
        }
        for (float t = 0f; t < 1f; t += Time.deltaTime / duration)
        {
            Vector3 newPos = Vector3.Lerp(fromPos, toPos, t);
            shipPart.position = newPos;
            yield return null;
        }
        shipPart.position = toPos;

        yield return new WaitForSeconds(0.1f);

        duration = 0.75f;
        fromPos = shipPart.position;

        if (newPart)
        {
            toPos = fromPos - Vector3.forward * 2;
        }
        else
        {
            toPos = fromPos - Vector3.forward * 2;
        }
        for (float t = 0f; t < 1f; t += Time.deltaTime / duration)
        {
            Vector3 newPos = Vector3.Lerp(fromPos, toPos, t);
            shipPart.position = newPos;
            yield return null;
        }
        shipPart.position = toPos;

        cutscene = false;
    }
}
