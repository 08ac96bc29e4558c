/*
 * Empty config asset type taken by CurrencyBonusWindow.Build as a parameter.
 */
using UnityEngine;

namespace CalsaLio.Economy.Currency.Bonus
{
    public class CurrencyBonusVisualsConfig : ScriptableObject
    {
    }
}
