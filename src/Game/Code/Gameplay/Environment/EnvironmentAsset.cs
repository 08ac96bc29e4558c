using System.Collections.Generic;
using Game.Code.Gameplay.Cars;
using Game.Code.Gameplay.Props;
using Game.Code.Gameplay.Road;
using UnityEngine;

namespace Game.Code.Gameplay.Environment
{
    /// <summary>
    /// Prefabs of the road and what stands on and beside it.
    /// </summary>
    [CreateAssetMenu(fileName = "EnvironmentAsset", menuName = "ProtectTheCar/Environment")]
    public class EnvironmentAsset : ScriptableObject
    {
        [SerializeField] private RoadSegment roadSegment;
        [SerializeField] private Trees trees;
        [SerializeField] private Lamp lampPrefab;
        [SerializeField] private Turn turn;
        [SerializeField] private List<WeightedSpawnable> roadSpawnables;

        public RoadSegment RoadSegment => roadSegment;
        public Trees Trees => trees;
        public Lamp LampPrefab => lampPrefab;
        public Turn Turn => turn;
        public List<WeightedSpawnable> RoadSpawnables => roadSpawnables;
    }
}
