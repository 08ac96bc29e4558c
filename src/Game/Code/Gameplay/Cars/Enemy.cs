/*
 * Enemy car placed in a lane by SetUp and moved every frame at its own velocity. It returns to the
 * pool when KillEnemy is called, or when the road reports a despawn position ahead of it.
 */
using Game.Code.Gameplay.Road;
using Game.Code.Pool;
using UnityEngine;

namespace Game.Code.Gameplay.Cars
{
    /// <summary>
    /// Pooled enemy car that drives along its lane; it goes back to the pool when killed or once
    /// the road behind passes it.
    /// </summary>
    public class Enemy : MonoBehaviour, IPoolObject
    {
        /// <summary>
        /// Lane x is the lane value times this width: Left gives about -1.3, Middle 0, and Right
        /// about 1.3.
        /// </summary>
        public const float LINE_WIDTH = 1.3000001f;

        [SerializeField] private EnemyType type;

        private float velocity;

        public EnemyType Type => type;
        public bool IsKilled { get; private set; }

        private void Awake()
        {
            // Each instance subscribes once, in Awake, so the handler stays attached across pool
            // reuse.
            RoadGenerator.Instance.OnRoadDespawn += Despawn;
        }

        public void SetUp(EnemyCarConfig data, float positionZ)
        {
            transform.position = new Vector3((int)data.Line * LINE_WIDTH, 0, positionZ);
            velocity = data.Velocity;
        }

        private void Update()
        {
            transform.Translate(transform.forward * velocity * Time.deltaTime);
        }

        public void KillEnemy()
        {
            // IsKilled is set before the despawn, so callers still holding the reference can see
            // it; Refresh clears it.
            IsKilled = true;
            ObjectPool.Instance.Despawn(gameObject);
        }

        private void Despawn(Vector3 roadPosition)
        {
            // Skips inactive pooled copies and despawns only enemies whose z is behind the given
            // road position.
            if (gameObject.activeSelf && transform.position.z < roadPosition.z)
            {
                ObjectPool.Instance.Despawn(gameObject);
            }
        }

        public void Refresh()
        {
            IsKilled = false;
        }
    }
}
