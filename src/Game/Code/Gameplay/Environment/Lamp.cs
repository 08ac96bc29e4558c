using Game.Code.Gameplay.Road;
using Game.Code.Pool;
using UnityEngine;

namespace Game.Code.Gameplay.Environment
{
    /// <summary>
    /// Pooled street lamp on one side of the road; it goes back to the pool once the road behind
    /// passes it.
    /// </summary>
    public class Lamp : MonoBehaviour
    {
        private const float SIDE_OFFSET = 3.2f;

        private void Awake()
        {
            RoadGenerator.Instance.OnRoadDespawn += Despawn;
        }

        public void Spawn(bool isRight)
        {
            transform.position += Vector3.right * (isRight ? SIDE_OFFSET : -SIDE_OFFSET);
        }

        private void Despawn(Vector3 roadPosition)
        {
            if (gameObject.activeSelf && transform.position.z < roadPosition.z)
            {
                ObjectPool.Instance.Despawn(gameObject);
            }
        }
    }
}
