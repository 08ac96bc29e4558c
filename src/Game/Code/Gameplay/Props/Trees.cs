/*
 * A pooled roadside tree that picks a random material and side when spawned. It returns to the
 * pool when the road behind it is despawned, or when it collides with something on the lamp layer.
 * Like Spawnable, it stays subscribed to the despawn event while pooled and ignores events until
 * Refresh marks it live.
 */
using System.Collections.Generic;
using Game.Code.Core;
using Game.Code.Gameplay.Road;
using Game.Code.Pool;
using Game.Code.Utilities;
using UnityEngine;

namespace Game.Code.Gameplay.Props
{
    public class Trees : MonoBehaviour, IPoolObject
    {
        [SerializeField] private List<Material> treesMaterial;

        private MeshRenderer treeMesh;

        private bool isActive;

        private void Awake()
        {
            RoadGenerator.Instance.OnRoadDespawn += Despawn;
            treeMesh = GetComponent<MeshRenderer>();
        }

        public void Spawn(Vector3 position)
        {
            // Assigning .material gives this renderer its own material instance.
            treeMesh.material = treesMaterial.PickRandom();
            transform.position = position;
            // Integer Random.Range(-1, 1) returns -1 or 0, and Mathf.Sign(0) is 1, so the tree
            // goes left or right, 2.925 to 3.51 units (3.9 × 0.75–0.9) from the given position.
            float xOffset = Mathf.Sign(Random.Range(-1, 1)) * 3.9f * Random.Range(0.75f, 0.9f);
            transform.position = position + Vector3.right * xOffset;
        }

        private void OnCollisionEnter(Collision other)
        {
            if (other.gameObject.layer == LayerConverter.GetLayerId(LayerType.Lamp))
            {
                // Clearing the flag makes later road despawn events skip this tree while it is
                // pooled.
                isActive = false;
                ObjectPool.Instance.Despawn(gameObject);
            }
        }

        private void Despawn(Vector3 roadPosition)
        {
            if (isActive)
            {
                if (transform.position.z < roadPosition.z)
                {
                    isActive = false;
                    ObjectPool.Instance.Despawn(gameObject);
                }
            }
        }

        private void OnDestroy()
        {
            if (GameplayCore.Instance != null && !GameplayCore.Instance.IsQuitting && RoadGenerator.Instance != null)
            {
                RoadGenerator.Instance.OnRoadDespawn -= Despawn;
            }
        }

        public void Refresh()
        {
            isActive = true;
        }
    }
}
