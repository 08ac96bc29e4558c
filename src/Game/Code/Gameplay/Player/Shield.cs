/*
 * Drives a shield's Animator: Hide sets the hide trigger, and Despawn, which nothing in this file
 * calls, reports the shield power-up as deactivated and disables the object.
 */
using JetBrains.Annotations;
using Game.Code.Gameplay.PowerUps;
using UnityEngine;

namespace Game.Code.Gameplay.Player
{
    public class Shield : MonoBehaviour
    {   
        private const  string HIT = "hit";
        private const  string HIDE = "hide";
        private Animator anim;
        private void Awake()
        {
            anim = GetComponent<Animator>();
        }

        [UsedImplicitly]
        private void Despawn()
        {
            // Invoked before SetActive(false), so listeners run while the shield is still active.
            Core.GameplayCore.Instance.OnPowerupDeactivated.Invoke(PowerupType.Shield);
            gameObject.SetActive(false);
        }

        public void Hide()
        {
            // Only sets the trigger; the object stays active until Despawn runs.
            anim.SetTrigger(HIDE);
        }
    }
}
