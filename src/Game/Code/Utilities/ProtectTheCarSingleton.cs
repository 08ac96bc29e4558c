using UnityEngine;

namespace Game.Code.Utilities
{
    /// <summary>
    /// Gives the one live instance of T, found when first asked; null once it is destroyed.
    /// </summary>
    public class ProtectTheCarSingleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType<T>();
                }
                return instance;
            }
        }
    }
}
