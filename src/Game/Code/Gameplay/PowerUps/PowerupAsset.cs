/*
 * Powerup definitions come in two parts: PowerupAsset lists each type's display data and prefab,
 * and PowerupConfig holds price, duration and bonus and is looked up in the game config by the
 * same Type.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game.Code.Gameplay.PowerUps
{
    [CreateAssetMenu(fileName = "PowerupAsset", menuName = "ProtectTheCar/PowerUps")]
    public class PowerupAsset : ScriptableObject
    {
        [SerializeField] private List<PowerupData> powerupList;

        public List<PowerupData> PowerupList => powerupList;
    }

    [System.Serializable]
    public class PowerupConfig
    {
        public PowerupType Type;
        public int Price;
        public float Duration;
        public float Bonus;
    }

    [System.Serializable]
    public class PowerupData
    {
        public PowerupType Type;
        public Sprite Icon;
        public string Descriprion;
        public Color buttonColor;
        public Color outlineColor;
        public GameObject Prefab;
    }
}
