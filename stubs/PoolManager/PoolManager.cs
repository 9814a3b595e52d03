// Stand-in for Path-o-logical's PoolManager (global PoolManager and SpawnPool). A SpawnPool in the
// scene registers itself under its poolName on Awake. Spawn reuses a despawned instance of the same
// prefab or makes a new one under the pool; Despawn makes the instance inactive for reuse.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class PoolManager
{
    public static readonly Dictionary<string, SpawnPool> Pools = new Dictionary<string, SpawnPool>();
}

public class SpawnPool : MonoBehaviour
{
    public string poolName = "Pools";
    /// <summary>The prefabs that Spawn finds by name; the scene's builder fills it.</summary>
    public List<Transform> prefabs = new List<Transform>();

    readonly Dictionary<Transform, Transform> prefabOf = new Dictionary<Transform, Transform>();
    readonly List<Transform> despawned = new List<Transform>();

    void Awake() { PoolManager.Pools[poolName] = this; }

    void OnDestroy()
    {
        SpawnPool registered;
        if (PoolManager.Pools.TryGetValue(poolName, out registered) && registered == this) PoolManager.Pools.Remove(poolName);
    }

    public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot)
    {
        despawned.RemoveAll(t => t == null);
        var inst = despawned.Find(t => prefabOf[t] == prefab);
        if (inst == null)
        {
            inst = Instantiate(prefab, pos, rot, transform);
            prefabOf[inst] = prefab;
        }
        else
        {
            despawned.Remove(inst);
            inst.position = pos;
            inst.rotation = rot;
        }
        inst.gameObject.SetActive(true);
        return inst;
    }

    public Transform Spawn(string prefabName, Vector3 pos, Quaternion rot)
    {
        var prefab = prefabs.Find(p => p != null && p.name == prefabName);
        if (prefab == null) throw new KeyNotFoundException("A prefab named '" + prefabName + "' is not in pool " + poolName);
        return Spawn(prefab, pos, rot);
    }

    public void Despawn(Transform instance)
    {
        if (!prefabOf.ContainsKey(instance))
        {
            Debug.LogError("SpawnPool " + poolName + ": " + instance.name + " was not spawned by this pool");
            return;
        }
        if (despawned.Contains(instance)) return;
        instance.gameObject.SetActive(false);
        despawned.Add(instance);
    }

    /// <summary>Despawns after that many seconds, unless the instance is made inactive before.</summary>
    public void Despawn(Transform instance, float seconds)
    {
        StartCoroutine(DespawnLater(instance, seconds));
    }

    IEnumerator DespawnLater(Transform instance, float seconds)
    {
        var go = instance.gameObject;
        while (seconds > 0f)
        {
            yield return null;
            if (go == null || !go.activeInHierarchy) yield break;
            seconds -= Time.deltaTime;
        }
        Despawn(instance);
    }
}
