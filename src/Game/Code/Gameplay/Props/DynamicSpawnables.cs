/*
 * Places the object as its base class does, then shifts it on X by a random offset of up to 1.4625
 * units either way (0.75 × 1.95).
 */
using UnityEngine;

namespace Game.Code.Gameplay.Props
{
    public class DynamicSpawnables : Spawnable
    {
        public override void Spawn(Vector3 position)
        {
            base.Spawn(position);
            float offsetFactor = 0.75f * Random.Range(-1.95f, 1.95f);
            transform.position = position + Vector3.right * offsetFactor;
        }
    }
}
