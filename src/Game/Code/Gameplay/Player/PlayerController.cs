/*
 * Moves the player forward each frame and raises speed with distance along a configured curve.
 * While gameplay is on it also adds score, and it requests a new road segment each time the player
 * passes another segment length. Gameplay start tweens speed from the tutorial value to the start
 * speed. Gameplay stop freezes movement until OnContinue cuts back the distance-based speed
 * progress and resets the car.
 */
using DG.Tweening;

using Game.Code.Configs;
using Game.Code.Core;
using Game.Code.Gameplay.Road;
using Game.Code.Utilities;

using UnityEngine;

namespace Game.Code.Gameplay.Player
{
    public class PlayerController : ProtectTheCarSingleton<PlayerController>
    {
        [SerializeField] private PlayerCar playerCar;

        /// <summary>
        /// Z position at which the next road segment is requested; it moves up by one segment
        /// length each time it is crossed.
        /// </summary>
        private float roadPoolStep;

        private float score;
        private bool isKilled;

        /// <summary>
        /// Distance covered during gameplay, the input of the speed curve.
        /// </summary>
        private float distance;
        private float maxSpeedAtPoint;
        private float speedMultiplier;

        private CustomConfig gameConfig => GameplayCore.Instance.GameConfig;

        public float Speed { get; private set; }

        /// <summary>
        /// Speed relative to start speed: 1 at start speed, 2 at double; PlayerCar scales turn
        /// timing with it.
        /// </summary>
        public float SpeedFactor => Speed / GameplayCore.Instance.GameConfig.StartSpeed;

        public PlayerCar Car => playerCar;

        private void Awake()
        {
            GameplayCore.Instance.OnGameplayStart += InitialAcceleration;
            GameplayCore.Instance.OnGameplayStop += StopMovement;
        }

        private void Start()
        {
            Speed = gameConfig.TutorialSpeed;
            maxSpeedAtPoint = gameConfig.MaxSpeedAtPoint;
            roadPoolStep = gameConfig.RoadSegmentLength;
        }

        private void StopMovement()
        {
            isKilled = true;
        }

        private void InitialAcceleration()
        {
            // Tweens Speed from its current value to StartSpeed over 0.5 s.
            DOTween.To(x => Speed = x, Speed, gameConfig.StartSpeed, 0.5f);
        }

        private void SpeedUp()
        {
            if (!GameplayCore.Instance.IsInGameplay)
            {
                return;
            }

            distance += Speed * Time.deltaTime;
            // With MaxSpeedAtPoint 1000 and distance 250, progress is 0.25; the curve turns it
            // into a blend between StartSpeed and MaxSpeed, and past 1000 the speed stays at the
            // curve's end value.
            float progress = Mathf.Clamp01(distance / maxSpeedAtPoint);
            Speed = Mathf.Lerp(gameConfig.StartSpeed, gameConfig.MaxSpeed, gameConfig.SpeedCurve.Evaluate(progress));
        }

        private void Update()
        {
            // At most one segment is requested per frame.
            if (transform.position.z >= roadPoolStep)
            {
                GameplayCore.Instance.OnRoadCreate.Invoke();
                roadPoolStep += gameConfig.RoadSegmentLength;
            }

            // Speed is updated before moving, so each frame moves at that frame's speed.
            SpeedUp();
            MoveForward();
        }

        private void MoveForward()
        {
            if (isKilled)
            {
                return;
            }

            transform.Translate(transform.forward * Speed * Time.deltaTime);

            if (GameplayCore.Instance.IsInGameplay)
            {
                // Score grows by the distance covered this frame times ScoreMultiplier.
                float pointsPerM = Speed * Time.deltaTime * gameConfig.ScoreMultiplier;
                score += pointsPerM;
                GameplayCore.Instance.SetScore(score);
            }
        }

        public void OnContinue()
        {
            // Distance is capped at MaxSpeedAtPoint and then scaled; distance 1500, cap 1000 and
            // factor 0.5 give 500, so play resumes slower.
            distance = (distance > gameConfig.MaxSpeedAtPoint ? gameConfig.MaxSpeedAtPoint : distance) * gameConfig.SlowDownFactor;
            isKilled = false;
            Car.Reset();
        }
    }
}
