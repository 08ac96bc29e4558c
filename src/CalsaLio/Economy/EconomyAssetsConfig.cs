/*
 * Config asset holding the sprite shown for soft currency.
 */
using UnityEngine;

namespace CalsaLio.Economy
{
    public class EconomyAssetsConfig : ScriptableObject
    {
        public Sprite softCurrencyIcon;
    }
}
