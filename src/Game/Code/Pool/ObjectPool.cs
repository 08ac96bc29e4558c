using System.Collections.Generic;
using Game.Code.Utilities;
using UnityEngine;

namespace Game.Code.Pool
{
    /// <summary>
    /// Reuses inactive instances of each prefab; Despawn deactivates an instance and keeps it.
    /// </summary>
    public class ObjectPool : ProtectTheCarSingleton<ObjectPool>
    {
        private readonly Dictionary<GameObject, GameObject> prefabOfInstance = new Dictionary<GameObject, GameObject>();

        public T Spawn<T>(GameObject prefab)
        {
            GameObject instance = null;
            foreach (var pair in prefabOfInstance)
            {
                if (pair.Value == prefab && !pair.Key.activeSelf)
                {
                    instance = pair.Key;
                    break;
                }
            }

            if (instance == null)
            {
                instance = Instantiate(prefab);
                prefabOfInstance.Add(instance, prefab);
            }

            instance.SetActive(true);
            foreach (var poolObject in instance.GetComponents<IPoolObject>())
            {
                poolObject.Refresh();
            }
            return instance.GetComponent<T>();
        }

        public void Despawn(GameObject instance)
        {
            instance.SetActive(false);
        }
    }
}
