/*
 * Central singleton for a run: other code reads the config and assets from it. StartGameplay,
 * StopGameplay and ContinueGameplay set IsInGameplay, feed the average score and raise the
 * matching event. Score holds whatever SetScore last received and is cast to int for the average,
 * so 12.9 counts as 12.
 */
using Game.Code.Average;
using Game.Code.Configs;
using Game.Code.Gameplay.Cars;
using Game.Code.Gameplay.Environment;
using Game.Code.Gameplay.Player;
using Game.Code.Gameplay.PowerUps;
using Game.Code.Utilities;
using UnityEngine;
using UnityEngine.Events;

namespace Game.Code.Core
{
    /// <summary>
    /// Holds the config and assets, the gameplay state and score, and raises the gameplay events.
    /// </summary>
    public class GameplayCore : ProtectTheCarSingleton<GameplayCore>
    {
        [SerializeField] private CustomConfig gameConfig;
        [SerializeField] private EnvironmentAsset environmentAsset;
        [SerializeField] private ParticlesAsset particlesAsset;
        [SerializeField] private PowerupAsset powerupAsset;
        [SerializeField] private PresetAsset presetAsset;

        /// <summary>
        /// Starts from fresh, empty totals each time the component is created.
        /// </summary>
        private readonly AverageScoreController averageScoreController = new AverageScoreController(new AverageScoreData());

        /// <summary>
        /// Events start as empty lambdas, so Invoke works with no listeners; since these are public
        /// fields, assigning with = replaces every listener, while += adds one.
        /// </summary>
        public UnityAction OnGameplayStart = () => { };
        public UnityAction OnGameplayStop = () => { };
        public UnityAction OnGameplayContinue = () => { };
        public UnityAction OnRoadCreate = () => { };
        public UnityAction<PowerupType> OnPowerupActivated = type => { };
        public UnityAction<PowerupType> OnPowerupDeactivated = type => { };

        /// <summary>
        /// These static accessors go through Instance, so they need the singleton to exist.
        /// </summary>
        public static EnvironmentAsset Environment => Instance.environmentAsset;
        public static ParticlesAsset Particles => Instance.particlesAsset;
        public static PowerupAsset Powerups => Instance.powerupAsset;
        public static PresetAsset Presets => Instance.presetAsset;

        public CustomConfig GameConfig => gameConfig;
        public AverageScoreController AverageScoreController => averageScoreController;
        public bool IsInGameplay { get; private set; }
        public bool IsQuitting { get; private set; }
        public float Score { get; private set; }

        private void OnApplicationQuit()
        {
            IsQuitting = true;
        }

        public void SetScore(float score)
        {
            Score = score;
        }

        public void StartGameplay()
        {
            IsInGameplay = true;
            OnGameplayStart.Invoke();
        }

        public void StopGameplay()
        {
            // The flag is cleared before the average is updated and the event is raised, so
            // listeners already see the game as stopped.
            IsInGameplay = false;
            averageScoreController.ProcessGameEnded((int)Score);
            OnGameplayStop.Invoke();
        }

        public void ContinueGameplay()
        {
            // The ended game's score is taken back out, as the same game goes on.
            averageScoreController.ProcessGameContinued((int)Score);
            // The player is restored before IsInGameplay turns back on and the continue event
            // fires.
            PlayerController.Instance.OnContinue();
            IsInGameplay = true;
            OnGameplayContinue.Invoke();
        }
    }
}
