/*
 * Exercises SDK pieces on the stub UnityEngine classes: the MoPub banner service with a valid, an
 * empty and a null unit id, the currency bonus window built through an injector bound to a config
 * service, and the retention bonus timer view. Banner results arrive only after a frame runs, so
 * each banner case steps one frame before it is checked, and one scene serves all three services.
 * Dispose quits the engine so no objects carry over between tests.
 */
using System;
using CalsaLio.Ads.API.Data;
using CalsaLio.Ads.Implementation.Services;
using CalsaLio.Ads.Implementation.Services.MoPubService;
using CalsaLio.Config;
using CalsaLio.Economy;
using CalsaLio.Economy.Currency;
using CalsaLio.Economy.Currency.Bonus;
using Example;
using strange.extensions.injector.impl;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class SdkTests : IDisposable
    {
        public void Dispose() => Engine.Quit();

        [Fact]
        public void BannerAds_ShowWithTheOffsetHideOnFailure_AndNeedABannerPlacement()
        {
            var scene = GameScene.Load(0);
            float? shown = null;
            int hidden = 0;
            IBannerAdsProviderService banner = new MoPubBannerAdsService(GameScene.AdsConfig("banner-unit"), true);
            banner.OnBannerShow += offset => shown = offset;
            // CreateBanner reports nothing at once; after one frame OnBannerShow carries the
            // offset 179.25, and the unit id is listed among the shown banners until DestroyBanner
            // removes it.
            banner.CreateBanner(AdPlacement.Banner);
            Assert.Null(shown);
            scene.Run(GameScene.FRAME_TIME);
            Assert.Equal(179.25f, shown);
            Assert.Contains("banner-unit", MoPubAndroid.Banners);
            banner.DestroyBanner(AdPlacement.Banner);
            Assert.DoesNotContain("banner-unit", MoPubAndroid.Banners);

            // An empty unit id makes the banner fail, reported as a single OnBannerHide.
            IBannerAdsProviderService failing = new MoPubBannerAdsService(GameScene.AdsConfig(string.Empty), true);
            failing.OnBannerHide += () => hidden++;
            failing.CreateBanner(AdPlacement.Banner);
            scene.Run(GameScene.FRAME_TIME);
            Assert.Equal(1, hidden);

            // With a null unit id, creating and destroying before a frame raises no hide, so the
            // count stays at the 1 left by the empty-id case.
            IBannerAdsProviderService none = new MoPubBannerAdsService(GameScene.AdsConfig(null), true);
            none.OnBannerHide += () => hidden++;
            none.CreateBanner(AdPlacement.Banner);
            none.DestroyBanner(AdPlacement.Banner);
            scene.Run(GameScene.FRAME_TIME);
            Assert.Equal(1, hidden);
        }

        [Fact]
        public void CurrencyBonusWindow_ShowsTheSoftCurrencyIconAndTheAmount()
        {
            var icon = new Sprite();
            // Binds IConfigService to a config whose economy assets carry the test sprite as
            // softCurrencyIcon; the bonus visuals config keeps its defaults.
            var injector = new Injector().Bind<IConfigService>(new ConfigService(
                GameScene.Set(ScriptableObject.CreateInstance<EconomyAssetsConfig>(), ("softCurrencyIcon", icon)),
                ScriptableObject.CreateInstance<CurrencyBonusVisualsConfig>()));
            var (window, image, amount) = GameScene.CurrencyBonusWindow();
            // The bonus button is found on the parent of the amount text.
            var button = amount.transform.parent.GetComponent<CurrencyBonusButton>();
            int shownAmount = 0;
            // The handler reads button.Amount, not the event argument, so the check covers the
            // amount the button stores.
            button.OnShow += value => shownAmount = button.Amount;

            // Building the window for 1500 sets the icon, writes the amount as text and raises
            // OnShow.
            injector.Inject(new CurrencyBonusWindowConstructor(1500)).Construct(window);
            Assert.Same(icon, image.sprite);
            Assert.Equal("1500", amount.text);
            Assert.Equal(1500, shownAmount);

            // Hiding the icon and the button deactivates both objects.
            image.GetComponent<SoftCurrencyIcon>().Hide();
            button.Hide();
            Assert.False(image.gameObject.activeSelf || button.gameObject.activeSelf);
        }

        [Fact]
        public void RetentionBonusTimer_ShowsTheTimeAndHidesAtZero()
        {
            var view = GameScene.RetentionBonusTimerView();
            int enabled = 0;
            view.OnEnableView += () => enabled++;
            view.Show();
            // 3725 seconds is 1 hour, 2 minutes and 5 seconds, shown as 01:02:05.
            view.SetBonusSecondsLeft(3725);
            Assert.Equal("01:02:05", view.GetComponent<Text>().text);

            // Reaching zero hides the view, and a later positive time does not bring it back.
            view.SetBonusSecondsLeft(0);
            Assert.False(view.gameObject.activeSelf);
            view.SetBonusSecondsLeft(5);
            Assert.False(view.gameObject.activeSelf);
            // Only Show enables it again; OnEnableView fired once per Show, two times in all.
            view.Show();
            Assert.Equal(2, enabled);
        }
    }
}
