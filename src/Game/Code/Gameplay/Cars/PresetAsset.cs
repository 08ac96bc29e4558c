/*
 * Config asset listing enemy prefabs and preset groups. Ahead and behind groups are exposed as the
 * held lists themselves, while car prefabs are reached only through GetCarPrefab.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game.Code.Gameplay.Cars
{
    /// <summary>
    /// Enemy car prefabs and the preset groups spawned ahead of and behind the player.
    /// </summary>
    [CreateAssetMenu(fileName = "PresetAsset", menuName = "ProtectTheCar/Presets")]
    public class PresetAsset : ScriptableObject
    {
        [SerializeField] private Enemy tutorialCar;
        [SerializeField] private Enemy gemCar;
        [SerializeField] private List<Enemy> carPrefabs;
        [SerializeField] private List<PresetData> aheadPreset;
        [SerializeField] private List<PresetData> behindPreset;

        public Enemy TutorialCar => tutorialCar;
        public Enemy GemCar => gemCar;
        public List<PresetData> AheadPreset => aheadPreset;
        public List<PresetData> BehindPreset => behindPreset;

        /// <summary>
        /// Returns a new list of every prefab of that type, in list order, or an empty list when
        /// none matches.
        /// </summary>
        public List<Enemy> GetCarPrefab(EnemyType type)
        {
            return carPrefabs.FindAll(x => x.Type == type);
        }
    }
}
