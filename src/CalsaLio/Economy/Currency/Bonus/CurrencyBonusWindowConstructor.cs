/*
 * Prepares a currency bonus window: the amount is fixed at creation, and Construct reads two
 * configs and passes the amount, the soft currency icon and the visuals config to window.Build.
 */
using strange.extensions.injector.api;
using CalsaLio.Config;
using UnityEngine;
using CalsaLio.Windows.Factory;

namespace CalsaLio.Economy.Currency.Bonus
{
    public class CurrencyBonusWindowConstructor : IWindowConstructor<CurrencyBonusWindow>
    {
        /// <summary>
        /// Set by field injection, so the constructor must be injected before Construct runs or
        /// this stays null.
        /// </summary>
        [Inject] private IConfigService configService;

        private readonly int amount;

        public CurrencyBonusWindowConstructor(int amount)
        {
            this.amount = amount;
        }

        public void Construct(CurrencyBonusWindow window)
        {
            var visualsConfig = configService.GetConfig<CurrencyBonusVisualsConfig>();
            var assetsConfig = configService.GetConfig<EconomyAssetsConfig>();
            
            var icon = assetsConfig.softCurrencyIcon;
            window.Build (amount, icon, visualsConfig);
        }
    }
}
