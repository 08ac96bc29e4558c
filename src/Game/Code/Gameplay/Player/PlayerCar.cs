/*
 * Drives the player's car body: turn triggers start tweened lane or position changes, enemy
 * collisions are resolved, and the shield powerup and crash explosion are handled here. Each turn
 * trigger blocks the spawner when its move sequence starts and unblocks it when the sequence ends,
 * so spawning pauses during each maneuver. An enemy hit kills the enemy while the shield or the
 * static GodMode flag is on. Otherwise the car burns, explodes and gameplay stops. Reset restores
 * the start state and is called from Awake and from PlayerController.OnContinue.
 */
using DG.Tweening;

using Game.Code.Core;
using Game.Code.Gameplay.Cars;
using Game.Code.Gameplay.Road;
using Game.Code.Pool;
using Game.Code.Sound;
using Game.Code.Utilities;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

namespace Game.Code.Gameplay.Player
{
    public class PlayerCar : MonoBehaviour
    {
        /// <summary>
        /// Animator bool names for the turn-signal and stop states; TurnOffLights clears all three
        /// when a maneuver ends.
        /// </summary>
        private const string TURN_LEFT = "turnLeft";
        private const string TURN_RIGHT = "turnRight";
        private const string STOP = "stop";

        /// <summary>
        /// Number of explosion effects spawned, one after another, when the car crashes.
        /// </summary>
        private const int EXPLOSION_COUNT = 3;

        [SerializeField] private Shadow carShadow;
        [SerializeField] private Material burnedMaterial;

        /// <summary>
        /// Pooled shield instance, parented to the car while the shield powerup runs and returned
        /// to the pool on deactivation.
        /// </summary>
        private Shield shield;
        private Material defaultMaterial;

        private MeshRenderer mRenderer;
        private Animator carAnimator;
        private Rigidbody rbody;

        public UnityAction<MovementType> OnDirectionChanged;
        /// <summary>
        /// Hits the shield can still absorb, taken from the powerup's configured Bonus; with a
        /// Bonus of 3, the third enemy kill hides the shield.
        /// </summary>
        private float shieldDurability;

        public LineType CurrentLine { get; private set; }
        public PositionType CurrentPosition { get; private set; }
        public bool IsImmortal { get; private set; }
        /// <summary>
        /// Static, so it is shared by every car and Reset does not clear it; while true, enemies
        /// die on contact as if the shield were on.
        /// </summary>
        public static bool GodMode { get; set; }

        private void Awake()
        {
            carAnimator = GetComponent<Animator>();
            rbody = GetComponent<Rigidbody>();
            mRenderer = GetComponent<MeshRenderer>();
            // Cached so Reset can swap back from the burned material after a crash.
            defaultMaterial = mRenderer.sharedMaterial;

            GameplayCore.Instance.OnPowerupActivated += EnablePowerup;
            GameplayCore.Instance.OnPowerupDeactivated += DisablePowerup;

            Reset();
        }

        /// <summary>
        /// Only the shield type is handled, and IsImmortal is cleared only here, so the car stays
        /// immune until the core sends this event, whatever durability remains.
        /// </summary>
        private void DisablePowerup(PowerUps.PowerupType type)
        {
            if (type == PowerUps.PowerupType.Shield)
            {
                IsImmortal = false;
                if (shield != null)
                {
                    ObjectPool.Instance.Despawn(shield.gameObject);
                }
            }
        }

        private void EnablePowerup(PowerUps.PowerupType type)
        {
            if (type == PowerUps.PowerupType.Shield)
            {
                // The prefab comes from the powerup display list, while durability below comes
                // from the game config; both are matched by type.
                shield = ObjectPool.Instance.Spawn<Shield>(GameplayCore.Powerups.PowerupList.Find(x => x.Type == PowerUps.PowerupType.Shield).Prefab);
                shield.transform.position = transform.position;
                shield.transform.SetParent(transform);
                shieldDurability = GameplayCore.Instance.GameConfig.PowerupList.Find(x => x.Type == type).Bonus;
                IsImmortal = true;
            }
        }

        /// <summary>
        /// A turn trigger starts a maneuver; its collider is disabled so it fires once, and every
        /// move waits one second before it runs.
        /// </summary>
        private void OnTriggerEnter(Collider other)
        {
            if (other.gameObject.layer == LayerConverter.GetLayerId(LayerType.Turn))
            {
                // SpeedFactor is current speed over start speed, so at 1.5 the signal animations
                // play 1.5 times faster.
                carAnimator.speed = PlayerController.Instance.SpeedFactor;
                Turn comingTurn = other.GetComponent<Turn>();
                comingTurn.DisableCollider();

                Sequence seq = DOTween.Sequence();
                seq.OnStart(Spawner.Instance.BlockSpawner);

                switch (comingTurn.TurnDirection)
                {
                    case MovementType.Left:
                        // Moves one enemy line width over 1/SpeedFactor seconds, e.g. 0.5 s at
                        // SpeedFactor 2; CurrentLine only changes once the move finishes.
                        seq.Append(transform.DOLocalMoveX(-Enemy.LINE_WIDTH, 1f / PlayerController.Instance.SpeedFactor).SetEase(Ease.InOutBack).SetRelative().SetDelay(1f).OnComplete(() => { CurrentLine--; }));
                        carAnimator.SetBool(TURN_LEFT, true);
                        break;

                    case MovementType.Right:
                        seq.Append(transform.DOLocalMoveX(Enemy.LINE_WIDTH, 1f / PlayerController.Instance.SpeedFactor).SetEase(Ease.InOutBack).SetRelative().SetDelay(1f).OnComplete(() => { CurrentLine++; }));
                        carAnimator.SetBool(TURN_RIGHT, true);
                        break;
                    case MovementType.Forward:
                        // A forward step of 7.5 units on Z over 2/SpeedFactor seconds;
                        // CurrentPosition advances when it completes.
                        seq.Append(transform.DOLocalMoveZ(7.5f, 2f / PlayerController.Instance.SpeedFactor).SetEase(Ease.OutBack).SetRelative().SetDelay(1f).OnComplete(() =>
                        { CurrentPosition++; }));
                        break;
                    case MovementType.Backward:
                        // Backing up 7.5 units takes 11.25/Speed seconds at a linear rate; at
                        // Speed 15 that is 0.75 s. It uses raw Speed, not SpeedFactor.
                        seq.Append(transform.DOLocalMoveZ(-7.5f, 11.25f / PlayerController.Instance.Speed).SetEase(Ease.Linear).SetRelative().SetDelay(1f).OnComplete(() =>
                           { CurrentPosition--; }));
                        carAnimator.SetBool(STOP, true);
                        break;
                }
                seq.OnComplete(OnTurnComplete);

                // Listeners learn the new direction at once, before the one-second delay and the
                // move.
                OnDirectionChanged?.Invoke(comingTurn.TurnDirection);
            }
        }

        /// <summary>
        /// Runs after the whole sequence: spawning resumes and the signal and stop flags are
        /// cleared.
        /// </summary>
        private void OnTurnComplete()
        {
            Spawner.Instance.UnblockSpawner();
            TurnOffLights();
        }

        private void OnCollisionEnter(Collision other)
        {
            if (other.gameObject.layer == LayerConverter.GetLayerId(LayerType.Enemy))
            {
                // Enemies already killed are skipped, so one enemy is never counted twice against
                // the shield.
                if (IsImmortal || GodMode)
                {
                    Enemy enemy = other.gameObject.GetComponent<Enemy>();
                    if (!enemy.IsKilled)
                    {
                        enemy.KillEnemy();
                        // Only a visible shield loses durability; under GodMode without a shield
                        // nothing is counted.
                        if (shield != null && shield.gameObject.activeSelf)
                        {
                            shieldDurability--;
                            // Tweens on this transform are completed first, so a pulse from an
                            // earlier hit ends before the next one starts.
                            transform.DOKill(true);
                            if (shieldDurability <= 0)
                            {
                                shield.Hide();
                            }
                            else
                            {
                                // A relative 0.1 scale pulse over half a second with a flash ease
                                // marks a hit that the shield absorbed.
                                transform.DOScale(0.1f, 0.5f).SetRelative().SetEase(Ease.OutFlash, 2, 0);
                            }
                        }
                    }
                }
                else
                {
                    // Crash path: the car takes the burned look, explodes at the first contact
                    // point, then gameplay is stopped.
                    mRenderer.sharedMaterial = burnedMaterial;
                    ExplodeCar(other.contacts[0].point);
                    GameplayCore.Instance.StopGameplay();
                }
            }
        }

        /// <summary>
        /// Hides the shadow, starts the explosion effects and makes the body non-kinematic so
        /// physics can throw it; Reset makes it kinematic again.
        /// </summary>
        private void ExplodeCar(Vector3 collisionPosition)
        {
            carShadow.gameObject.SetActive(false);
            StartCoroutine(ExplosionSequence(collisionPosition));
            rbody.isKinematic = false;
            // Force 500 at the contact point, radius 3, upwards modifier 2, so the car is lifted
            // as well as pushed away.
            rbody.AddExplosionForce(500, collisionPosition, 3, 2);
        }

        private IEnumerator ExplosionSequence(Vector3 collisionPosition)
        {
            // Each effect lands up to 2 units off the contact point on X and Z and is followed by
            // a random 0–0.3 s pause, so all three start within 0.6 s.
            for (int i = 0; i < EXPLOSION_COUNT; i++)
            {
                SoundController.Instance.PlaySound(SoundType.TruckExplosion);
                ParticleSystem explosion = ObjectPool.Instance.Spawn<ParticleSystem>(GameplayCore.Particles.TruckExplosion.gameObject);
                explosion.transform.position = new Vector3(collisionPosition.x + Random.Range(-2f, 2f), collisionPosition.y, collisionPosition.z + Random.Range(-2f, 2f));
                yield return new WaitForSeconds(Random.Range(0f, 0.3f));
            }
        }

        private void TurnOffLights()
        {
            carAnimator.SetBool(STOP, false);
            carAnimator.SetBool(TURN_LEFT, false);
            carAnimator.SetBool(TURN_RIGHT, false);
        }

        /// <summary>
        /// IsImmortal, GodMode and the animator flags are left as they are.
        /// </summary>
        public void Reset()
        {
            mRenderer.sharedMaterial = defaultMaterial;
            transform.localPosition = Vector3.zero;
            transform.rotation = Quaternion.identity;
            CurrentLine = LineType.Middle;
            CurrentPosition = PositionType.Bottom;
            rbody.isKinematic = true;
            carShadow.gameObject.SetActive(true);
        }

        /// <summary>
        /// Flips the static flag, so it affects every car.
        /// </summary>
        public static void ToggleImmortal()
        {
            GodMode = !GodMode;
        }
    }
}
