using UnityEngine;

namespace Game.Code.Utilities
{
    public static class Mathematics
    {
        /// <summary>
        /// True with a chance of percent in 100.
        /// </summary>
        public static bool IsInPercentRange(float percent)
        {
            return Random.Range(0f, 100f) < percent;
        }
    }
}
