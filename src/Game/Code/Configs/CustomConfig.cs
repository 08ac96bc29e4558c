/*
 * Tuning asset whose field initializers are the values in effect when an instance is created
 * without asset data, as GameScene does. Each value is read through a read-only property.
 * PowerupList returns the held list itself, so changes made through it change the config.
 */
using System.Collections.Generic;
using Game.Code.Gameplay.PowerUps;
using UnityEngine;

namespace Game.Code.Configs
{
    /// <summary>
    /// Tuning values for the road, speed, score, enemies and powerups.
    /// </summary>
    [CreateAssetMenu(fileName = "CustomConfig", menuName = "ProtectTheCar/Config")]
    public class CustomConfig : ScriptableObject
    {
        [SerializeField] private int roadSegmentLength = 20;
        [SerializeField] private float treesDensity = 0.5f;
        [SerializeField] private int gapBetweenLamps = 10;

        [SerializeField] private float tutorialSpeed = 5;
        [SerializeField] private float startSpeed = 15;
        [SerializeField] private float maxSpeed = 30;
        [SerializeField] private float maxSpeedAtPoint = 1500;
        /// <summary>
        /// Defaults to a straight line from (0, 0) to (1, 1).
        /// </summary>
        [SerializeField] private AnimationCurve speedCurve = AnimationCurve.Linear(0, 0, 1, 1);
        [SerializeField] private float scoreMultiplier = 2;
        [SerializeField] private float slowDownFactor = 0.5f;

        [SerializeField] private int safeZoneLength = 30;
        [SerializeField] private int enemiesBeforeTurn = 3;
        [SerializeField] private float maxPresetGap = 40;
        [SerializeField] private float minPresetsGap = 20;
        [SerializeField] private float minGapAtPreset = 20;
        [SerializeField] private float gemChance = 10;

        /// <summary>
        /// The default shield costs 500, so Program's default start balance of 1000 covers it;
        /// Program reads Bonus, 3, as the number of hits it counts down.
        /// </summary>
        [SerializeField] private List<PowerupConfig> powerupList = new List<PowerupConfig>
        {
            new PowerupConfig { Type = PowerupType.Shield, Price = 500, Bonus = 3 }
        };

        public int RoadSegmentLength => roadSegmentLength;
        public float TreesDensity => treesDensity;
        public int GapBetweenLamps => gapBetweenLamps;
        public float TutorialSpeed => tutorialSpeed;
        public float StartSpeed => startSpeed;
        public float MaxSpeed => maxSpeed;
        public float MaxSpeedAtPoint => maxSpeedAtPoint;
        public AnimationCurve SpeedCurve => speedCurve;
        public float ScoreMultiplier => scoreMultiplier;
        public float SlowDownFactor => slowDownFactor;
        public int SafeZoneLength => safeZoneLength;
        public int EnemiesBeforeTurn => enemiesBeforeTurn;
        public float MaxPresetGap => maxPresetGap;
        public float MinPresetsGap => minPresetsGap;
        public float MinGapAtPreset => minGapAtPreset;
        public float GemChance => gemChance;
        public List<PowerupConfig> PowerupList => powerupList;
    }
}
