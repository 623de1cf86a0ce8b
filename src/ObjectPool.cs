/*
 * Keeps prebuilt, inactive prefab copies for reuse. Start fills the list from the configured
 * items, and GetPooledObject hands out the first inactive copy with the requested tag, or null.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class ObjectPoolItem
{
    public int          amountToPool;
    public GameObject   objectToPool;
}

public class ObjectPool : MonoBehaviour
{
    public static ObjectPool SharedInstance;

    public List<ObjectPoolItem>     itemsToPool;
    public List<GameObject>         pooledObjects;

    void Awake()
    {
        // Set in Awake, before any Start runs, but the list itself fills only in Start.
        SharedInstance = this;
    }

	void Start() {
        pooledObjects = new List<GameObject>();
        foreach (ObjectPoolItem item in itemsToPool)
        {
            for (int i = 0; i<item.amountToPool; i++)
            {
                GameObject obj = Instantiate(item.objectToPool);
                obj.SetActive(false);
                pooledObjects.Add(obj);
            }
        }

    }

    // Finds an usable object to instantiate
    public GameObject GetPooledObject(string tag)
    {
        for (int i = 0; i < pooledObjects.Count; i++)
        {
            // A returned object still counts as free until the caller activates it, so two calls
            // in between get the same one.
            if (!pooledObjects[i].activeInHierarchy && pooledObjects[i].tag == tag)
            {
                return pooledObjects[i];
            }
        }
        return null;
    }
}
