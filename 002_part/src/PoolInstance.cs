using UnityEngine;

/// <summary>
/// Marks an object handed out by a StationPool; disabling it gives it back to the pool.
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
}
