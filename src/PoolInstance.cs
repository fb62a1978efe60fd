using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Marks an object handed out by a StationPool; disabling it gives it back to the pool, destroying it takes it out.
/// </summary>
public class PoolInstance : MonoBehaviour
{
    public StationPool pool;
    public float lastInstancedTime;

    void OnDisable()
    {
        if (pool != null && !pool.inactiveObjects.Contains(this))
        {
            pool.inactiveObjects.Enqueue(this);
        }
    }

    void OnDestroy()
    {
        if (pool != null)
        {
            pool.poolObjects.Remove(this);
            pool.inactiveObjects = new Queue<PoolInstance>(pool.inactiveObjects.Where(instance => instance != this));
        }
    }
}
