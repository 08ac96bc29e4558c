/*
 * Drives enemy traffic as this object moves forward along z. Whenever its z reaches
 * nextEnemyPosition, it spawns either a random enemy preset or, after EnemiesBeforeTurn presets, a
 * turn piece. GameplayCore events set the trigger point: one SafeZoneLength ahead on start, and at
 * the current z on continue. Presets come from the ahead or behind list depending on the player
 * car's position, and the gap between presets shrinks as more are spawned. BlockSpawner and
 * UnblockSpawner pause and resume triggering without moving the cursor.
 */
namespace Game.Code.Gameplay.Road
{
    using System;
    using System.Collections.Generic;
    using Cars;
    using Core;
    using Pool;
    using Player;
    using UnityEngine;
    using Utilities;
    using UnityEngine.Events;

    public class Spawner : ProtectTheCarSingleton<Spawner>
    {
        [SerializeField]
        private Transform aheadSpawnPoint;
        [SerializeField]
        private Transform behindSpawnPoint;
        [SerializeField]
        private Transform tutorialSpawningPoint;
        [SerializeField] private PresetData tutorialPreset;

        /// <summary>
        /// Z the spawner must reach before the next preset or turn is placed.
        /// </summary>
        private float nextEnemyPosition;
        private bool isRight;
        /// <summary>
        /// Presets spawned since the last turn, compared against EnemiesBeforeTurn.
        /// </summary>
        private int enemyCount;

        private PresetAsset presetAsset;
        private Configs.CustomConfig gameConfig;
        
        public UnityAction OnPresetSpawn = () => { };
        public bool IsBlocked { get; private set; }

        /// <summary>
        /// Total presets spawned, never reset in this class; it drives the shrinking gap.
        /// </summary>
        private int presetSpawned;

        private void Awake()
        {
            gameConfig = GameplayCore.Instance.GameConfig;
            presetAsset = GameplayCore.Presets;

            GameplayCore.Instance.OnGameplayStart += SetEnemyPosition;
            GameplayCore.Instance.OnGameplayContinue += RestartPosition;
            
            // Tutorial cars are placed in Awake, before any gameplay event has set the trigger
            // point.
            SpawnTutorialEnemy();
        }

        private void RestartPosition()
        {
            // The cast truncates z, so with a positive z the next Update triggers a spawn at once.
            nextEnemyPosition = (int)transform.position.z;
        }

        private void OnDestroy()
        {
            if (GameplayCore.Instance != null)
            {
                GameplayCore.Instance.OnGameplayStart -= SetEnemyPosition;
                GameplayCore.Instance.OnGameplayContinue -= RestartPosition;
            }
        }

        private void SetEnemyPosition()
        {
            nextEnemyPosition = (int)transform.position.z + gameConfig.SafeZoneLength;
        }

        private void Update()
        {
            // Nothing spawns outside gameplay or while blocked, and the cursor stays where it was.
            if (!GameplayCore.Instance.IsInGameplay)
            {
                return;
            }
            
            if(IsBlocked) return;
            if (transform.position.z >= nextEnemyPosition)
            {
                // With EnemiesBeforeTurn 3, three presets are placed and the fourth trigger places
                // a turn, which resets the count.
                if (enemyCount < gameConfig.EnemiesBeforeTurn)
                {
                    SpawnNextEnemy();
                }
                else
                {
                    SpawnNextTurn();
                }
            }
        }

        private void SpawnTutorialEnemy()
        {
            for (int index = 0; index < tutorialPreset.EnemyCars.Count; index++)
            {
                var configData = tutorialPreset.EnemyCars[index];
                var data = presetAsset.TutorialCar;
                var newCar = ObjectPool.Instance.Spawn<Enemy>(data.gameObject);
                // Every tutorial entry uses the single TutorialCar prefab and TutorialSpeed
                // instead of the preset's own speed, and is placed at the tutorial point's z.
                configData.Velocity = gameConfig.TutorialSpeed;
                newCar.SetUp(configData, tutorialSpawningPoint.position.z);
            }
        }

        private void SpawnNextTurn()
        {
            var newTurn = ObjectPool.Instance.Spawn<Turn>(GameplayCore.Environment.Turn.gameObject);
            // The turn's x follows the player's current lane index times LINE_WIDTH, and its z is
            // the ahead spawn point.
            newTurn.transform.position = new Vector3((int)PlayerController.Instance.Car.CurrentLine * Enemy.LINE_WIDTH, 0, aheadSpawnPoint.transform.position.z);

            enemyCount = 0;
            // The next preset waits a full safe zone past the turn itself.
            nextEnemyPosition = newTurn.transform.position.z + gameConfig.SafeZoneLength;
        }

        private void SpawnNextEnemy()
        {
            OnPresetSpawn?.Invoke();
            
            List<PresetData> enemyPresets;
            int spawnPos;

            // CurrentPosition 0 selects the ahead presets and the ahead point; any other value
            // uses the behind presets and the behind point.
            if (PlayerController.Instance.Car.CurrentPosition == 0)
            {
                enemyPresets = presetAsset.AheadPreset;
                spawnPos = (int)aheadSpawnPoint.transform.position.z;
            }
            else
            {
                enemyPresets = presetAsset.BehindPreset;
                spawnPos = (int)behindSpawnPoint.transform.position.z;
            }

            // Returning here leaves nextEnemyPosition unchanged, so the check repeats on the next
            // frame and OnPresetSpawn fires again.
            if(enemyPresets == null || enemyPresets.Count == 0) return;
            
            var preset = enemyPresets.PickRandom();
            
            foreach (var pair in preset.EnemyCars)
            {
                Enemy car;

                // Obstacle entries always use an obstacle prefab, while every other type has
                // GemChance of becoming the gem car instead.
                if (pair.Type != EnemyType.Obstacle)
                {
                    if (Mathematics.IsInPercentRange(gameConfig.GemChance))
                    {
                        car = presetAsset.GemCar;
                    }
                    else
                    {
                        car = presetAsset.GetCarPrefab(pair.Type).PickRandom();
                    }
                }
                else
                {
                    car = presetAsset.GetCarPrefab(pair.Type).PickRandom();
                }

                var newCar = ObjectPool.Instance.Spawn<Enemy>(car.gameObject);

                if (PlayerController.Instance.Car.CurrentPosition == 0)
                {
                    newCar.SetUp(pair, spawnPos);
                }
                else
                {
                    newCar.SetUp(pair, spawnPos);
                }
            }

            enemyCount++;
            presetSpawned++;

            // Mathf.Lerp clamps its factor to 0..1, so the gap moves from MaxPresetGap toward
            // MinPresetsGap and stays at the minimum once presetSpawned reaches MinGapAtPreset.
            // The gap is measured from the spawner's current z, not from the previous trigger
            // point.
            var gap = Mathf.Lerp(gameConfig.MaxPresetGap, gameConfig.MinPresetsGap, presetSpawned / gameConfig.MinGapAtPreset);
            nextEnemyPosition = transform.position.z + gap;
        }
        
        public void BlockSpawner()
        {
            IsBlocked = true;
        }

        public void UnblockSpawner()
        {
            IsBlocked = false;
        }
    }
}
