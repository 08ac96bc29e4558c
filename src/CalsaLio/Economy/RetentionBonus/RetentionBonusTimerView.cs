/*
 * Shows a seconds countdown in a timer field, hides itself at zero, and fires OnEnableView
 * whenever it is enabled so a listener can push fresh values.
 */
using System;
using UnityEngine;
using CalsaLio.Utils.Extensions;
using CalsaLio.Utils.UI;

namespace CalsaLio.Economy.RetentionBonus
{
    public class RetentionBonusTimerView : strange.extensions.mediation.impl.View
    {
        [SerializeField]
        private TimerField timerField;

        public event UnityEngine.Events.UnityAction OnEnableView;

        protected void OnEnable()
            => OnEnableView.Dispatch();

        public void Hide() => this.gameObject.SetActive(false);
        public void Show() => this.gameObject.SetActive(true);
        public void SetBonusSecondsLeft(int seconds)
        {
            // Only exactly zero hides the view; any other value, e.g. 90, becomes a 1:30 TimeSpan,
            // and a hidden view stays hidden.
            if(seconds == 0){
                this.Hide();
            }else{
                var timeSpan = TimeSpan.FromSeconds(seconds);
                timerField.SetTime(timeSpan);
            }
        }

    }
}
