using System;
using System.Linq;
using CalsaLio.Ads.API.Data;
using CalsaLio.Ads.Implementation.Services;
using CalsaLio.Ads.Implementation.Services.MoPubService;
using CalsaLio.API;
using CalsaLio.Config;
using CalsaLio.Economy;
using CalsaLio.Economy.Currency.Bonus;
using Game.Code.Gameplay.Cars;
using Game.Code.Gameplay.Player;
using Game.Code.Gameplay.Road;
using strange.extensions.injector.impl;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// The start: loads the scene, buys the shield when the balance allows, plays the given game
    /// seconds (continuing once after a crash), then runs the SDK parts.
    /// Usage: dotnet run --project example -- [seconds] [balance]
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            float seconds = args.Length > 0 ? float.Parse(args[0]) : 10;
            int balance = args.Length > 1 ? int.Parse(args[1]) : 1000;

            var scene = GameScene.Load(balance);
            var core = scene.Core;
            scene.Run(1);
            Console.WriteLine($"tutorial: z {scene.Player.transform.position.z:0.0}, speed {scene.Player.Speed}, score {core.Score}");

            var shop = scene.ShopButtons[0];
            Console.WriteLine($"shop: shield button clickable {shop.interactable}, balance {HApi.GetSoftCurrency()}");
            shop.Click();
            if (scene.Car.IsImmortal)
            {
                Console.WriteLine($"shield bought: balance {HApi.GetSoftCurrency()}, hits {core.GameConfig.PowerupList[0].Bonus}");
            }
            else
            {
                Console.WriteLine("shield not bought: the button stayed unclickable");
            }

            core.StartGameplay();
            bool continued = false;
            float hitsLeft = core.GameConfig.PowerupList[0].Bonus;
            for (int frame = 1; frame <= seconds / GameScene.FRAME_TIME; frame++)
            {
                var enemies = UnityEngine.Object.FindObjectsOfType<Enemy>();
                Engine.Frame(GameScene.FRAME_TIME);
                foreach (var killed in enemies.Where(e => e.IsKilled))
                {
                    Console.WriteLine($"  shield killed {killed.Type} at z {killed.transform.position.z:0.0}, hits left {--hitsLeft}");
                }
                if (frame % 60 == 0)
                {
                    var roads = string.Join(", ", RoadGenerator.Instance.SpawnedRoads.Select(r => r.transform.position.z));
                    Console.WriteLine($"{frame / 60,3}s: z {scene.Player.transform.position.z:0.0}, speed {scene.Player.Speed:0.00}, score {core.Score:0}, lane {scene.Car.CurrentLine}, position {scene.Car.CurrentPosition}, road [{roads}], enemies {UnityEngine.Object.FindObjectsOfType<Enemy>().Length}, groups {scene.GroupsSpawned}, turns {scene.TurnsTaken}, gameplay {core.IsInGameplay}");
                }
                if (!core.IsInGameplay && !continued && scene.Car.GetComponent<Rigidbody>().isKinematic == false)
                {
                    scene.Run(1);
                    Console.WriteLine($"crash at z {scene.Player.transform.position.z:0.0}: gameplay {core.IsInGameplay}, score {core.Score:0}, explosions {UnityEngine.Object.FindObjectsOfType<ParticleSystem>().Length}, sounds played {scene.Audio.played.Count}, average score {core.AverageScoreController.AverageScore}");
                    core.ContinueGameplay();
                    continued = true;
                    Console.WriteLine($"continued: lane {scene.Car.CurrentLine}, position {scene.Car.CurrentPosition}, speed {scene.Player.Speed:0.00}, gameplay {core.IsInGameplay}");
                }
            }
            if (core.IsInGameplay)
            {
                core.StopGameplay();
            }
            Console.WriteLine($"game over: score {core.Score:0}, average score {core.AverageScoreController.AverageScore}");

            Console.WriteLine($"strip mesh: {Game.Code.Gameplay.Road.MeshGenerator.CreateMesh(Enumerable.Range(0, 6).Select(i => new Vector3(i % 2, 0, i / 2)).ToList()).triangles.Length / 3} triangles for 6 vertices");

            IBannerAdsProviderService banner = new MoPubBannerAdsService(GameScene.AdsConfig("banner-unit"), true);
            banner.OnBannerShow += offset => Console.WriteLine($"banner shown, offset {offset}");
            banner.OnBannerHide += () => Console.WriteLine("banner hidden");
            scene.Run(GameScene.FRAME_TIME);
            banner.CreateBanner(AdPlacement.Banner);
            scene.Run(GameScene.FRAME_TIME);
            IBannerAdsProviderService failing = new MoPubBannerAdsService(GameScene.AdsConfig(string.Empty), true);
            failing.OnBannerHide += () => Console.WriteLine("failing ad unit: banner hidden");
            failing.CreateBanner(AdPlacement.Banner);
            scene.Run(GameScene.FRAME_TIME);

            var injector = new Injector().Bind<IConfigService>(new ConfigService(
                GameScene.Set(ScriptableObject.CreateInstance<EconomyAssetsConfig>(), ("softCurrencyIcon", new Sprite { name = "SoftCurrency" })),
                ScriptableObject.CreateInstance<CurrencyBonusVisualsConfig>()));
            var (window, icon, amount) = GameScene.CurrencyBonusWindow();
            injector.Inject(new CurrencyBonusWindowConstructor(1500)).Construct(window);
            Console.WriteLine($"currency bonus: amount \"{amount.text}\", icon {icon.sprite.name}");

            var timer = GameScene.RetentionBonusTimerView();
            timer.OnEnableView += () => Console.WriteLine("retention timer enabled");
            timer.gameObject.SetActive(true);
            timer.SetBonusSecondsLeft(3725);
            Console.WriteLine($"retention timer: {timer.GetComponent<Text>().text}");
            timer.SetBonusSecondsLeft(0);
            Console.WriteLine($"retention timer at 0: shown {timer.gameObject.activeSelf}");

            Engine.Quit();
        }
    }
}
