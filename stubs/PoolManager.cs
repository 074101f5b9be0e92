// Stand-in for PoolManager (PathologicalGames), the object-pooling plug-in: only the members the
// game calls. Named pools of prefabs; Spawn reuses a despawned instance or makes one, Despawn
// deactivates it and puts it back.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        /// <summary>Live pools by pool name.</summary>
        public static readonly Dictionary<string, SpawnPool> Pools = new Dictionary<string, SpawnPool>();
    }

    public class SpawnPool : MonoBehaviour
    {
        /// <summary>Pool name in PoolManager.Pools; empty means the GameObject's name. It must be
        /// set before Awake runs (e.g. on an inactive object).</summary>
        public string poolName = "";
        /// <summary>The prefabs this pool makes, keyed by their names.</summary>
        public List<Transform> prefabs = new List<Transform>();

        readonly Dictionary<Transform, string> made = new Dictionary<Transform, string>();
        readonly List<Transform> idle = new List<Transform>();
        string key;

        void Awake()
        {
            key = string.IsNullOrEmpty(poolName) ? name : poolName;
            PoolManager.Pools[key] = this;
        }

        void OnDestroy()
        {
            SpawnPool p;
            if (key != null && PoolManager.Pools.TryGetValue(key, out p) && p == this) PoolManager.Pools.Remove(key);
        }

        public Transform Spawn(string prefabName) { return Spawn(prefabName, Vector3.zero, Quaternion.identity); }

        /// <summary>An active instance of the named prefab under this pool, at pos/rot (world).
        /// Null, with an error logged, if the pool has no such prefab.</summary>
        public Transform Spawn(string prefabName, Vector3 pos, Quaternion rot)
        {
            idle.RemoveAll(t => t == null);
            Transform inst = idle.Find(t => made[t] == prefabName);
            if (inst != null)
            {
                idle.Remove(inst);
                inst.SetParent(transform, false);
                inst.position = pos;
                inst.rotation = rot;
            }
            else
            {
                Transform prefab = prefabs.Find(p => p != null && p.name == prefabName);
                if (prefab == null)
                {
                    Debug.LogError("SpawnPool " + key + ": no prefab named " + prefabName);
                    return null;
                }
                inst = Instantiate(prefab, pos, rot, transform);
                made[inst] = prefabName;
            }
            inst.gameObject.SetActive(true);
            return inst;
        }

        /// <summary>Deactivates a spawned instance and puts it back under the pool. An instance
        /// that is not out of this pool is left alone, with a warning.</summary>
        public void Despawn(Transform instance)
        {
            if (instance == null || !made.ContainsKey(instance) || idle.Contains(instance))
            {
                Debug.LogWarning("SpawnPool " + key + ": " + (instance == null ? "null" : instance.name) + " is not spawned from this pool");
                return;
            }
            instance.gameObject.SetActive(false);
            instance.SetParent(transform, false);
            idle.Add(instance);
        }
    }
}
