/*
 * Drives the example end to end: it loads the scene, plays one tutorial second, clicks the first
 * shop button, then runs the game frame by frame, printing kills and a status line for each
 * simulated second. The first time gameplay stops, it plays one more second and continues the same
 * game; a later stop is not continued. After the play it prints the score and a strip mesh, then
 * exercises two banner services, the currency bonus window built through the injector, and the
 * retention timer.
 */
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
using Game.Code.Gameplay.Road;
using strange.extensions.injector.impl;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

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
            // Missing arguments default to 10 seconds and a balance of 1000; float.Parse and
            // int.Parse throw on text that is not a number.
            float seconds = args.Length > 0 ? float.Parse(args[0]) : 10;
            var scene = GameScene.Load(args.Length > 1 ? int.Parse(args[1]) : 1000);
            var core = scene.Core;
            var car = scene.Car;
            scene.Run(1);
            Console.WriteLine($"tutorial: z {car.transform.position.z:0.0}, speed {scene.Player.Speed}, score {core.Score}");

            scene.ShopButtons[0].Click();
            // The shield's hits are counted here from the config's Bonus, 3 by default, and
            // decremented once per kill printed below.
            float hitsLeft = core.GameConfig.PowerupList[0].Bonus;
            Console.WriteLine(car.IsImmortal ? $"shield bought: balance {HApi.GetSoftCurrency()}, hits {hitsLeft}" : $"balance {HApi.GetSoftCurrency()}: the shield button stayed unclickable");

            core.StartGameplay();
            bool continued = false;
            for (int frame = 1; frame <= seconds / GameScene.FRAME_TIME; frame++)
            {
                // The snapshot is taken before the frame because enemies killed during it go back
                // to the pool and may no longer be found afterwards.
                var enemies = Object.FindObjectsOfType<Enemy>();
                Engine.Frame(GameScene.FRAME_TIME);
                foreach (var killed in enemies.Where(e => e.IsKilled))
                {
                    Console.WriteLine($"  shield killed {killed.Type}, hits left {--hitsLeft}");
                }
                // Every 60 frames is one simulated second, so frame / 60 is the elapsed second.
                if (frame % 60 == 0)
                {
                    var roads = string.Join(", ", RoadGenerator.Instance.SpawnedRoads.Select(r => r.transform.position.z));
                    Console.WriteLine($"{frame / 60,3}s: z {car.transform.position.z:0.0}, speed {scene.Player.Speed:0.00}, score {core.Score:0}, {car.CurrentLine} {car.CurrentPosition}, road [{roads}], enemies {Object.FindObjectsOfType<Enemy>().Length}, groups {scene.GroupsSpawned}, turns {scene.TurnsTaken}, gameplay {core.IsInGameplay}");
                }
                // Only the first stop is continued; after that, the loop keeps running frames with
                // gameplay off.
                if (!core.IsInGameplay && !continued)
                {
                    scene.Run(1);
                    Console.WriteLine($"crash: gameplay {core.IsInGameplay}, explosions {Object.FindObjectsOfType<ParticleSystem>().Length}, sounds {scene.Audio.played.Count}, average score {core.AverageScoreController.AverageScore}");
                    core.ContinueGameplay();
                    continued = true;
                }
            }
            // Ends a run that was still going when time ran out, so its score is counted in the
            // average.
            if (core.IsInGameplay)
            {
                core.StopGameplay();
            }
            Console.WriteLine($"score {core.Score:0}, average score {core.AverageScoreController.AverageScore}");
            // The points x = i % 2, z = i / 2 form a strip two wide and three long: (0,0), (1,0),
            // (0,1), (1,1), (0,2), (1,2) in x and z.
            var mesh = MeshGenerator.CreateMesh(Enumerable.Range(0, 6).Select(i => new Vector3(i % 2, 0, i / 2)).ToList());
            Console.WriteLine($"strip mesh triangles: {string.Join(" ", mesh.triangles)}");

            IBannerAdsProviderService banner = new MoPubBannerAdsService(GameScene.AdsConfig("banner-unit"), true);
            banner.OnBannerShow += offset => Console.WriteLine($"banner offset {offset}");
            banner.CreateBanner(AdPlacement.Banner);
            // Only the first service constructed starts the SDK, through MoPubServiceBase's static
            // flag; this second banner placement carries an empty ID.
            IBannerAdsProviderService failing = new MoPubBannerAdsService(GameScene.AdsConfig(string.Empty), true);
            failing.OnBannerHide += () => Console.WriteLine("failing ad unit: banner hidden");
            failing.CreateBanner(AdPlacement.Banner);
            scene.Run(GameScene.FRAME_TIME);

            var (window, icon, amount) = GameScene.CurrencyBonusWindow();
            // Binds IConfigService to a ConfigService holding an economy config whose icon sprite
            // is named SoftCurrency, injects the constructor made with 1500, then constructs the
            // window with it.
            new Injector().Bind<IConfigService>(new ConfigService(
                GameScene.Set(ScriptableObject.CreateInstance<EconomyAssetsConfig>(), ("softCurrencyIcon", new Sprite { name = "SoftCurrency" })),
                ScriptableObject.CreateInstance<CurrencyBonusVisualsConfig>())).Inject(new CurrencyBonusWindowConstructor(1500)).Construct(window);
            Console.WriteLine($"currency bonus: \"{amount.text}\" with icon {icon.sprite.name}");

            var timer = GameScene.RetentionBonusTimerView();
            timer.Show();
            // 3725 seconds is 1 h 2 min 5 s, which TimerField's format writes as 01:02:05.
            timer.SetBonusSecondsLeft(3725);
            Console.WriteLine($"retention timer: {timer.GetComponent<Text>().text}");
            timer.SetBonusSecondsLeft(0);
            Console.WriteLine($"retention timer at 0 shown: {timer.gameObject.activeSelf}");
            Engine.Quit();
        }
    }
}
