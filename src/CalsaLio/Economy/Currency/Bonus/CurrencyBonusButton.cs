/*
 * Shows a bonus currency amount: Show stores it, activates the object, fills the text and then
 * raises OnShow with it; Hide just deactivates.
 */
using CalsaLio.Strange;
using CalsaLio.Utils.Extensions;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace CalsaLio.Economy.Currency.Bonus
{
    public class CurrencyBonusButton : HButton
    {
        [SerializeField] private Text amountField;

        public event UnityAction<int> OnShow;

        public int Amount { get; private set; }

        public void Show(int currencyAmount)
        {
            Amount = currencyAmount;
            
            gameObject.SetActive(true);
            // The "0" format prints whole digits with no grouping, e.g. 1500 becomes "1500".
            amountField.text = currencyAmount.ToString("0");
            OnShow.Dispatch(currencyAmount);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
