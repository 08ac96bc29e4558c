using System;
using UnityEngine;
using UnityEngine.UI;

namespace CalsaLio.Utils.UI
{
    public class TimerField : MonoBehaviour
    {
        [SerializeField] private Text timeField;

        /// <summary>
        /// Shows the span as hours, minutes and seconds, e.g. 01:02:05.
        /// </summary>
        public void SetTime(TimeSpan time)
        {
            timeField.text = string.Format("{0:00}:{1:00}:{2:00}", (int)time.TotalHours, time.Minutes, time.Seconds);
        }
    }
}
