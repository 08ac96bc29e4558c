/*
 * Window view whose Build puts the given sprite on its serialized soft currency icon and passes
 * the amount to its serialized bonus button.
 */
using UnityEngine;

namespace CalsaLio.Economy.Currency.Bonus
{
    public class CurrencyBonusWindow : strange.extensions.mediation.impl.View
    {
        [SerializeField] private SoftCurrencyIcon softCurrencyIcon;
        [SerializeField] private CurrencyBonusButton bonusButton;

        public void Build(int amount, Sprite icon, CurrencyBonusVisualsConfig visualsConfig)
        {
            softCurrencyIcon.SetIcon(icon);
            bonusButton.Show(amount);
        }
    }
}
