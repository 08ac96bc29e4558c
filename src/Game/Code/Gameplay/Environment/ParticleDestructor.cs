/*
 * Cleans up a finished particle effect: each enable starts a coroutine that checks every half
 * second whether the system and its children are still alive, then despawns, deactivates or
 * destroys the object.
 */
using System.Collections;
using Game.Code.Pool;
using UnityEngine;

namespace Game.Code.Gameplay.Environment
{
    [RequireComponent(typeof(ParticleSystem))]
    public class ParticleDestructor : MonoBehaviour
    {
        [SerializeField] bool onlyDeactivate;
        [SerializeField] bool pooled;

        ParticleSystem particle;
        void Awake()
        {
            particle = GetComponent<ParticleSystem>();
        }

        void OnEnable()
        {
            StartCoroutine(CheckIfAlive());
        }

        IEnumerator CheckIfAlive ()
        {
            while(true) {
                yield return new WaitForSeconds(0.5f);
                if(!particle.IsAlive(true))
                {
                    // The pooled flag wins over onlyDeactivate when both are set.
                    if (pooled)
                        ObjectPool.Instance.Despawn(gameObject);
                    else
                    {
                        if(onlyDeactivate)
                            gameObject.SetActive(false);
                        else
                            Destroy(gameObject);
                    }
            
                    // Leaving the loop ends the coroutine; a later enable starts a fresh one.
                    break;
                }
            }
        }
    }
}
