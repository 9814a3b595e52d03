/*
 * Thin wrappers over PoolManager that spawn and despawn pooled objects. Each call looks the pool
 * up by name, using POOL_KEY unless it is given its own key.
 */
using UnityEngine;

public static class PoolUtils
{
    /// <summary>
    /// This field is public and writable, so changing it redirects every call here that does not
    /// take its own pool key.
    /// </summary>
    public static string POOL_KEY = "Pools";
    public static T Spawn<T>(Transform transform, Vector3 position, Quaternion rotation) where T : Component
    {
        return PoolManager.Pools[POOL_KEY].Spawn(transform, position, rotation).GetComponent<T>();
    }

    public static T Spawn<T>(string prefabName, Vector3 position, Quaternion rotation, string poolkey = null) where T : Component
    {
        // A null poolkey falls back to POOL_KEY. Any other value must name an existing pool.
        if (poolkey != null)
        {
            return PoolManager.Pools[poolkey].Spawn(prefabName, position, rotation).GetComponent<T>();
        }
        else
        {
            return PoolManager.Pools[POOL_KEY].Spawn(prefabName, position, rotation).GetComponent<T>();
        }
    }

    public static Transform Spawn(string prefabName, Vector3 position, Quaternion rotation)
    {
        return PoolManager.Pools[POOL_KEY].Spawn(prefabName, position, rotation);
    }

    public static Transform Spawn(Transform transform, Vector3 position, Quaternion rotation)
    {
        return PoolManager.Pools[POOL_KEY].Spawn(transform, position, rotation);
    }

    public static void Despawn(Transform transform, bool resetParent = false)
    {
        // Inactive objects are skipped completely, including the reparenting step.
        if (transform.gameObject.activeSelf)
        {
            if (resetParent)
            {
                // With resetParent, the object is moved back under the pool's own transform before
                // it is handed back.
                transform.parent = PoolManager.Pools[POOL_KEY].transform;
            }
            PoolManager.Pools[POOL_KEY].Despawn(transform);
        }
    }

    public static void Despawn(Transform transform, float time)
    {
        if (transform.gameObject.activeSelf)
        {
            // Hands the object to the pool with a delay of time seconds. The active check happens
            // now, not when the delay ends.
            PoolManager.Pools[POOL_KEY].Despawn(transform, time);
        }
    }

}
