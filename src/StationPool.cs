/*
 * Hands out pooled copies of a prefab. GetInstance first reuses an instance from the inactive
 * queue. If the queue is empty, it creates a new instance while under the size limit, or, when
 * full and fifoWhenFull is set, reuses the instance handed out longest ago. Each instance handed
 * out gets a timestamp, which drives that choice.
 */
using System.Collections.Generic;
using UnityEngine;

public class StationPool : MonoBehaviour
{
    public GameObject prefab;
    /// <summary>
    /// A value of -1 means no limit; any other value caps how many instances CreateInstance may
    /// make.
    /// </summary>
    public int maxPoolSize = -1;

    public List<PoolInstance> poolObjects;
    public Queue<PoolInstance> inactiveObjects;

    public bool fifoWhenFull = false;

    // Made in Awake, so the pool can hand out instances before its Start.
    void Awake()
    {
        poolObjects = new List<PoolInstance>();
        inactiveObjects = new Queue<PoolInstance>();
    }

    public PoolInstance GetInstance(bool setActive = true)
    {
        PoolInstance poolInstance = null;

        if (!TryToGetFromPool(out poolInstance))
        {
            // Example: with maxPoolSize 3 and three instances already made, no new one is created,
            // and the call returns null unless fifoWhenFull is set.
            if ((maxPoolSize == -1) || (poolObjects.Count < maxPoolSize))
            {
                poolInstance = CreateInstance();
            }
            else if (fifoWhenFull)
            {
                GetFIFOInstance(out poolInstance);
            }
        }

        if (poolInstance == null)
        {
            return poolInstance;
        }

        // GetFIFOInstance compares this stamp to choose which instance to reuse.
        poolInstance.lastInstancedTime = Time.time;

        if (setActive)
            poolInstance.gameObject.SetActive(true);

        return poolInstance;
    }

    bool TryToGetFromPool(out PoolInstance instance)
    {
        if (inactiveObjects.Count > 0)
        {
            instance = inactiveObjects.Dequeue();
            return true;
        }

        instance = null;
        return false;
    }

    void GetFIFOInstance(out PoolInstance instance)
    {
        instance = null;

        foreach (var poolInstance in poolObjects)
        {
            // Keeps the smallest lastInstancedTime, so the oldest handout wins; on a tie the
            // earlier list entry stays.
            if ((instance == null) || (instance.lastInstancedTime > poolInstance.lastInstancedTime))
            {
                instance = poolInstance;
            }
        }
    }

    PoolInstance CreateInstance()
    {
        PoolInstance poolInstance = Instantiate(prefab).AddComponent<PoolInstance>();
        poolInstance.pool = this;

        poolObjects.Add(poolInstance);
        return poolInstance;
    }
}
