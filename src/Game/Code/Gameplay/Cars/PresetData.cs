using System.Collections.Generic;

namespace Game.Code.Gameplay.Cars
{
    /// <summary>
    /// A group of enemy cars spawned together.
    /// </summary>
    [System.Serializable]
    public class PresetData
    {
        public List<EnemyCarConfig> EnemyCars = new List<EnemyCarConfig>();
    }
}
