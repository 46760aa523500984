// Stand-in for PathologicalGames' SpawnPool (outside library): a pool of instances kept under its
// own object. Spawn instantiates a prefab there. It registers in PoolManager.Pools under poolName
// (the object's name when empty) in Awake.
using UnityEngine;

namespace PathologicalGames
{
    public class SpawnPool : MonoBehaviour
    {
        public string poolName;

        void Awake()
        {
            if (string.IsNullOrEmpty(poolName))
                poolName = name;

            PoolManager.Pools[poolName] = this;
        }

        public Transform Spawn(Transform prefab)
        {
            GameObject go = Object.Instantiate<GameObject>(prefab.gameObject);
            Transform instance = go.transform;
            instance.parent = transform;
            go.SetActive(true);
            return instance;
        }
    }
}
