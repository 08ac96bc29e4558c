using UnityEngine;

namespace Game.Code.Gameplay.Environment
{
    [CreateAssetMenu(fileName = "ParticlesAsset", menuName = "ProtectTheCar/Particles")]
    public class ParticlesAsset : ScriptableObject
    {
        [SerializeField] private ParticleSystem truckExplosion;

        public ParticleSystem TruckExplosion => truckExplosion;
    }
}
