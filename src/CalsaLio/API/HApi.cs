using UnityEngine;

namespace CalsaLio.API
{
    /// <summary>
    /// The player's saved soft-currency balance.
    /// </summary>
    public static class HApi
    {
        public const string SOFT_CURRENCY_KEY = "SoftCurrency";

        public static int GetSoftCurrency()
        {
            return PlayerPrefs.GetInt(SOFT_CURRENCY_KEY, 0);
        }

        /// <summary>
        /// Takes the amount from the balance; fails and changes nothing when the balance is short.
        /// </summary>
        public static bool TryRemoveSoftCurrency(int amount)
        {
            int balance = GetSoftCurrency();
            if (balance < amount)
            {
                return false;
            }
            PlayerPrefs.SetInt(SOFT_CURRENCY_KEY, balance - amount);
            return true;
        }
    }
}
