using UnityEngine.Events;

namespace CalsaLio.Utils.Extensions
{
    public static class UnityActionExtensions
    {
        /// <summary>
        /// Invokes the action when it has a listener.
        /// </summary>
        public static void Dispatch(this UnityAction action)
        {
            action?.Invoke();
        }

        public static void Dispatch<T>(this UnityAction<T> action, T value)
        {
            action?.Invoke(value);
        }
    }
}
