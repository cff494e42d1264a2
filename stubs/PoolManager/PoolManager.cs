// Replacement for PoolManager (namespace PathologicalGames: PoolManager, SpawnPoolsDict, SpawnPool):
// our own small replacement written from the callers in src/. PoolManager.Pools[name] gives the
// pool of that name, making a GameObject with a SpawnPool when there is none. Spawn(prefab) reuses
// a despawned instance of that prefab or instantiates one, keeps it under the pool object,
// activates it and sends it "OnSpawned"; Despawn(instance) sends "OnDespawned", deactivates it and
// keeps it under the pool for the next Spawn.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
    }

    public class SpawnPoolsDict
    {
        private readonly Dictionary<string, SpawnPool> pools = new Dictionary<string, SpawnPool>();

        /// <summary>A destroyed pool (a scene unload, an engine reset) is made again.</summary>
        public SpawnPool this[string key]
        {
            get
            {
                SpawnPool pool;
                if (!pools.TryGetValue(key, out pool) || pool == null)
                    pools[key] = pool = new GameObject(key).AddComponent<SpawnPool>();
                return pool;
            }
        }
    }

    /// <summary>
    /// A pool; only the indexer above makes one.
    /// </summary>
    public class SpawnPool : MonoBehaviour
    {
        private readonly Dictionary<Transform, List<Transform>> despawned = new Dictionary<Transform, List<Transform>>();
        private readonly Dictionary<Transform, Transform> prefabOf = new Dictionary<Transform, Transform>();

        public Transform Spawn(Transform prefab)
        {
            Transform instance = null;
            List<Transform> free;
            if (despawned.TryGetValue(prefab, out free))
            {
                while (instance == null && free.Count > 0)
                {
                    instance = free[free.Count - 1];
                    free.RemoveAt(free.Count - 1);
                }
            }
            if (instance == null)
            {
                GameObject go = (GameObject)Object.Instantiate(prefab.gameObject);
                go.name = prefab.name + (prefabOf.Count + 1).ToString("000");
                instance = go.transform;
                prefabOf[instance] = prefab;
            }
            instance.parent = transform;
            instance.gameObject.SetActive(true);
            instance.gameObject.SendMessage("OnSpawned", SendMessageOptions.DontRequireReceiver);
            return instance;
        }

        public void Despawn(Transform instance)
        {
            Transform prefab;
            if (!prefabOf.TryGetValue(instance, out prefab))
            {
                Debug.LogError("SpawnPool " + name + ": " + instance.name + " was not spawned by this pool");
                return;
            }
            List<Transform> free;
            if (!despawned.TryGetValue(prefab, out free))
                despawned[prefab] = free = new List<Transform>();
            if (free.Contains(instance))
                return;
            instance.gameObject.SendMessage("OnDespawned", SendMessageOptions.DontRequireReceiver);
            instance.gameObject.SetActive(false);
            instance.parent = transform;
            free.Add(instance);
        }
    }
}
