// Stand-in for PathologicalGames' SpawnPool (outside library): a pool of instances kept under its
// own object. Spawn reuses an inactive instance it made of the same prefab or instantiates a new
// one; Despawn deactivates an instance so it can be reused. It registers in PoolManager.Pools under
// poolName (the object's name when empty) in Awake and leaves it in OnDestroy.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public class SpawnPool : MonoBehaviour
    {
        public string poolName;

        private readonly List<Transform> _prefabs = new List<Transform>();
        private readonly List<Transform> _instances = new List<Transform>();

        void Awake()
        {
            if (string.IsNullOrEmpty(poolName))
                poolName = name;

            PoolManager.Pools[poolName] = this;
        }

        void OnDestroy()
        {
            SpawnPool registered;
            if (PoolManager.Pools.TryGetValue(poolName, out registered) && object.ReferenceEquals(registered, this))
                PoolManager.Pools.Remove(poolName);
        }

        public Transform Spawn(Transform prefab)
        {
            if (prefab == null)
            {
                Debug.LogError("SpawnPool " + poolName + " > Spawn: no prefab");
                return null;
            }

            for (int i = _instances.Count - 1; i >= 0; i--)
            {
                // Instances destroyed by someone else are forgotten.
                if (_instances[i] == null)
                {
                    _instances.RemoveAt(i);
                    _prefabs.RemoveAt(i);
                }
            }

            for (int i = 0; i < _instances.Count; i++)
            {
                if (object.ReferenceEquals(_prefabs[i], prefab) && !_instances[i].gameObject.activeSelf)
                {
                    _instances[i].parent = transform;
                    _instances[i].gameObject.SetActive(true);
                    return _instances[i];
                }
            }

            GameObject go = Object.Instantiate<GameObject>(prefab.gameObject);
            Transform instance = go.transform;
            instance.parent = transform;
            go.SetActive(true);

            _prefabs.Add(prefab);
            _instances.Add(instance);
            return instance;
        }

        public void Despawn(Transform instance)
        {
            if (instance == null || !_instances.Contains(instance))
            {
                Debug.LogWarning("SpawnPool " + poolName + " > Despawn: " + instance + " was not spawned by this pool");
                return;
            }

            instance.gameObject.SetActive(false);
        }
    }
}
