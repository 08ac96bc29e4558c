/*
 * Builds the whole game scene in code: config and asset objects first, then inactive root objects
 * whose serialized fields are wired by reflection through Set, then activation of all roots in one
 * pass, then one shop button per powerup. Load is the entry that builds gameplay, and Run then
 * advances the engine by a whole number of fixed frames. AdsConfig, CurrencyBonusWindow and
 * RetentionBonusTimerView each build a standalone piece that Program uses after the play. Roots
 * stay off until every reference is set, so components see their fields filled when they first
 * become active. Spawner and car events feed the GroupsSpawned and TurnsTaken counters.
 */
using System.Collections.Generic;
using System.Reflection;
using CalsaLio.Ads.API.Data;
using CalsaLio.Ads.Implementation.Configs;
using CalsaLio.API;
using CalsaLio.Economy.Currency;
using CalsaLio.Economy.Currency.Bonus;
using CalsaLio.Economy.RetentionBonus;
using CalsaLio.Utils.UI;
using Game.Code.Configs;
using Game.Code.Core;
using Game.Code.Gameplay.Cars;
using Game.Code.Gameplay.Environment;
using Game.Code.Gameplay.Player;
using Game.Code.Gameplay.PowerUps;
using Game.Code.Gameplay.Props;
using Game.Code.Gameplay.Road;
using Game.Code.Pool;
using Game.Code.Sound;
using Game.Code.Utilities;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// The host's part: builds what the game's scene, prefab and asset files would hold, as Unity
    /// loads them (serialized fields filled before Awake), and runs frames. Art is blank.
    /// </summary>
    public class GameScene
    {
        /// <summary>
        /// One simulated frame at 60 per second, so Run(1) advances 60 frames, and Program's own
        /// per-frame loop uses the same step.
        /// </summary>
        public const float FRAME_TIME = 1f / 60;

        public CustomConfig Config;
        public GameplayCore Core;
        public PlayerController Player;
        public PlayerCar Car;
        public Shadow Shadow;
        public Spawner Spawner;
        public AudioSource Audio;
        public Material BurnedMaterial;
        /// <summary>
        /// Filled by Load in PowerupList order; with a single shield entry, index 0 is the shield
        /// button that Program clicks.
        /// </summary>
        public readonly List<Button> ShopButtons = new List<Button>();
        /// <summary>
        /// Counts OnPresetSpawn events from the spawner from the moment of subscription in Load.
        /// </summary>
        public int GroupsSpawned;
        /// <summary>
        /// Counts every OnDirectionChanged from the player car, whatever the direction.
        /// </summary>
        public int TurnsTaken;

        /// <summary>
        /// Builds and activates the scene with the given saved balance; the seed fixes Unity's
        /// random sequence, so Random draws repeat for the same seed.
        /// </summary>
        public static GameScene Load(int balance, int seed = 1)
        {
            Random.InitState(seed);
            // Written under HApi's key, so GetSoftCurrency and TryRemoveSoftCurrency see this
            // balance when the shop is used.
            PlayerPrefs.SetInt(HApi.SOFT_CURRENCY_KEY, balance);
            // Nothing is Set on the config, so it keeps CustomConfig's field initializer defaults,
            // e.g. roadSegmentLength 20 and startSpeed 15.
            var scene = new GameScene { Config = ScriptableObject.CreateInstance<CustomConfig>(), BurnedMaterial = new Material() };

            // Field names given to Set must match the asset's serialized fields exactly; the trees
            // get two blank materials, and the turn prefab's collider is a trigger on the Turn
            // layer.
            var environment = Set(ScriptableObject.CreateInstance<EnvironmentAsset>(),
                ("roadSegment", RoadSegmentPrefab()),
                ("trees", Set(Prefab<Trees>("Trees", new Vector3(1, 2, 1)), ("treesMaterial", new List<Material> { new Material(), new Material() }))),
                ("lampPrefab", Prefab<Lamp>("Lamp", new Vector3(0.5f, 3, 0.5f), LayerType.Lamp)),
                ("turn", Prefab<Turn>("Turn", Vector3.one, LayerType.Turn, true)),
                ("roadSpawnables", new List<WeightedSpawnable>
                {
                    new WeightedSpawnable { Spawnable = Prop<Spawnable>(1.5f), Weight = 3 },
                    new WeightedSpawnable { Spawnable = Prop<DynamicSpawnables>(0.5f), Weight = 1 }
                }));
            var explosion = Prefab<ParticleSystem>("TruckExplosion");
            // The explosion prefab is marked as pooled through ParticleDestructor's serialized
            // flag.
            Set(explosion.gameObject.AddComponent<ParticleDestructor>(), ("pooled", true));
            var shield = Prefab<Shield>("Shield");
            shield.gameObject.AddComponent<Animator>().clips["hide"] = (0.5f, "Despawn");
            var powerups = Set(ScriptableObject.CreateInstance<PowerupAsset>(), ("powerupList", new List<PowerupData>
            {
                new PowerupData { Type = PowerupType.Shield, Icon = new Sprite(), Descriprion = "Shield", Prefab = shield.gameObject }
            }));
            // carPrefabs holds exactly one prefab per EnemyType, so GetCarPrefab returns a
            // single-element list for each type, while tutorialCar and gemCar stay outside that
            // list. Behind groups drive at 28 to 30, above the config's start speed of 15; ahead
            // groups use 0 to 8.
            var presets = Set(ScriptableObject.CreateInstance<PresetAsset>(),
                ("tutorialCar", EnemyPrefab(EnemyType.Car)),
                ("gemCar", EnemyPrefab(EnemyType.Car, "GemCar")),
                ("carPrefabs", new List<Enemy> { EnemyPrefab(EnemyType.Obstacle), EnemyPrefab(EnemyType.Car), EnemyPrefab(EnemyType.Truck) }),
                ("aheadPreset", new List<PresetData>
                {
                    Preset((EnemyType.Obstacle, LineType.Middle, 0), (EnemyType.Car, LineType.Right, 8)),
                    Preset((EnemyType.Car, LineType.Left, 6), (EnemyType.Truck, LineType.Right, 5)),
                    Preset((EnemyType.Truck, LineType.Middle, 4))
                }),
                ("behindPreset", new List<PresetData>
                {
                    Preset((EnemyType.Car, LineType.Middle, 30)),
                    Preset((EnemyType.Car, LineType.Left, 28), (EnemyType.Car, LineType.Right, 30))
                }));

            var core = Root("GameplayCore");
            // GameplayCore gets the config and all four assets; its static Environment, Particles,
            // Powerups and Presets accessors read these fields through Instance.
            scene.Core = Set(core.AddComponent<GameplayCore>(), ("gameConfig", scene.Config), ("environmentAsset", environment),
                ("particlesAsset", Set(ScriptableObject.CreateInstance<ParticlesAsset>(), ("truckExplosion", explosion))),
                ("powerupAsset", powerups), ("presetAsset", presets));
            var pool = Root("ObjectPool");
            pool.AddComponent<ObjectPool>();
            var sound = Root("SoundController");
            scene.Audio = sound.AddComponent<AudioSource>();
            // SoundController gets one blank clip; the AudioSource is kept on the scene so Program
            // can count what was played.
            Set(sound.AddComponent<SoundController>(), ("audioSource", scene.Audio), ("clips", new List<AudioClip> { new AudioClip() }));
            var road = Root("RoadGenerator");
            road.AddComponent<RoadGenerator>();

            // The player root carries the controller; its Car child has a renderer, animator,
            // body, a 1 by 1 by 2 collider and a Shadow child, and PlayerCar is given that shadow
            // and the burned material.
            var player = Root("Player");
            var car = Child("Car", player, Vector3.zero);
            car.AddComponent<MeshRenderer>().sharedMaterial = new Material();
            car.AddComponent<Animator>();
            car.AddComponent<Rigidbody>();
            car.AddComponent<Collider>().size = new Vector3(1, 1, 2);
            scene.Shadow = Child("Shadow", car, Vector3.zero).AddComponent<Shadow>();
            scene.Car = Set(car.AddComponent<PlayerCar>(), ("carShadow", scene.Shadow), ("burnedMaterial", scene.BurnedMaterial));
            scene.Player = Set(player.AddComponent<PlayerController>(), ("playerCar", scene.Car));
            var spawner = Child("Spawner", player, Vector3.zero);
            // As children of Spawner under the player, the spawn points sit 60 ahead, 15 behind
            // and 25 ahead along local z. The tutorial preset places two cars with velocity 0 in
            // the left and right lanes.
            scene.Spawner = Set(spawner.AddComponent<Spawner>(),
                ("aheadSpawnPoint", Child("Ahead", spawner, Vector3.forward * 60).transform),
                ("behindSpawnPoint", Child("Behind", spawner, Vector3.forward * -15).transform),
                ("tutorialSpawningPoint", Child("Tutorial", spawner, Vector3.forward * 25).transform),
                ("tutorialPreset", Preset((EnemyType.Car, LineType.Left, 0), (EnemyType.Car, LineType.Right, 0))));
            var sdk = Root("MoPubManager");
            sdk.AddComponent<MoPubManager>();

            // Activation waits until every field is wired and runs in this order: core, pool,
            // sound, road, then player and the SDK manager, so each later root comes on after the
            // earlier ones.
            foreach (var loaded in new[] { core, pool, sound, road, player, sdk })
            {
                loaded.SetActive(true);
            }
            // Subscribed after activation, so only preset spawns and turns from this point on are
            // counted.
            scene.Spawner.OnPresetSpawn += () => scene.GroupsSpawned++;
            scene.Car.OnDirectionChanged += direction => scene.TurnsTaken++;

            // The shop menu: one Powerup button for each PowerupData.
            var buttonPrefab = PowerupButtonPrefab();
            // Reads GameplayCore's static accessor, which goes through Instance, so this loop runs
            // after the core root is active.
            foreach (var data in GameplayCore.Powerups.PowerupList)
            {
                // Instantiate copies the inactive button prefab, so each copy is switched on
                // explicitly while the prefab itself stays off.
                var button = Object.Instantiate(buttonPrefab);
                button.SetActive(true);
                var powerup = button.GetComponent<Powerup>();
                // SetUp fills the button from its PowerupData before SetState runs on it.
                powerup.SetUp(data);
                powerup.SetState();
                scene.ShopButtons.Add(button.GetComponent<Button>());
            }
            return scene;
        }

        /// <summary>
        /// Advances whole frames only: round(seconds / FRAME_TIME). One second gives 60 frames and
        /// FRAME_TIME itself gives one; anything under half a frame gives none.
        /// </summary>
        public void Run(float seconds)
        {
            for (int frame = 0; frame < System.Math.Round(seconds / FRAME_TIME); frame++)
            {
                Engine.Frame(FRAME_TIME);
            }
        }

        public static AdsProviderConfig AdsConfig(string bannerId)
        {
            var placements = new List<AdPlacementData>();
            // A null bannerId leaves the list empty, so GetAdPlacementData returns null for
            // Banner; any non-null string becomes the Banner unit ID.
            if (bannerId != null)
            {
                placements.Add(new AdPlacementData { Placement = AdPlacement.Banner, ID = bannerId });
            }
            return Set(ScriptableObject.CreateInstance<AdsProviderConfig>(), ("placements", placements));
        }

        /// <summary>
        /// The currency bonus window as its prefab holds it: an icon and a bonus button.
        /// </summary>
        public static (CurrencyBonusWindow window, Image icon, Text amount) CurrencyBonusWindow()
        {
            // The image and text are returned alongside the window, so callers can read the icon
            // and amount after construction.
            var window = Root("CurrencyBonusWindow");
            var icon = Child("Icon", window, Vector3.zero);
            var image = icon.AddComponent<Image>();
            var button = Child("BonusButton", window, Vector3.zero);
            button.AddComponent<Button>();
            var amount = Child("Amount", button, Vector3.zero).AddComponent<Text>();
            // The Icon object holds both the Image and the SoftCurrencyIcon; the Amount text sits
            // under the bonus button and becomes its amountField.
            var built = Set(window.AddComponent<CurrencyBonusWindow>(), ("softCurrencyIcon", icon.AddComponent<SoftCurrencyIcon>()),
                ("bonusButton", Set(button.AddComponent<CurrencyBonusButton>(), ("amountField", amount))));
            // Activated only after both references are set.
            window.SetActive(true);
            return (built, image, amount);
        }

        public static RetentionBonusTimerView RetentionBonusTimerView()
        {
            // The Text sits on the same object as the TimerField and the view. The root stays
            // inactive here, and Program calls Show on the returned view.
            var view = Root("RetentionBonusTimer");
            var timer = Set(view.AddComponent<TimerField>(), ("timeField", view.AddComponent<Text>()));
            return Set(view.AddComponent<RetentionBonusTimerView>(), ("timerField", timer));
        }

        /// <summary>
        /// Fills serialized fields, as Unity's loader does from the scene and asset files.
        /// </summary>
        public static T Set<T>(T target, params (string field, object value)[] values)
        {
            // Pairs are applied in order, so a later pair for the same field overwrites an earlier
            // one. The value must be assignable to the field's type.
            foreach (var (field, value) in values)
            {
                FieldInfo info = null;
                // Searches the runtime type, then each base type in turn, across public and
                // private instance fields. It stops at the first type that declares the name, so
                // the name must exist somewhere in the chain.
                for (var type = target.GetType(); info == null; type = type.BaseType)
                {
                    info = type.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                }
                info.SetValue(target, value);
            }
            return target;
        }

        /// <summary>
        /// Created inactive so nothing on it becomes active until Load switches it on; Prefab uses
        /// this too, for templates that stay off.
        /// </summary>
        private static GameObject Root(string name)
        {
            var root = new GameObject(name);
            root.SetActive(false);
            return root;
        }

        /// <summary>
        /// Children are not deactivated themselves; they follow their parent's active state, and
        /// localPosition is relative to the parent.
        /// </summary>
        private static GameObject Child(string name, GameObject parent, Vector3 localPosition)
        {
            var child = new GameObject(name);
            child.transform.SetParent(parent.transform);
            child.transform.localPosition = localPosition;
            return child;
        }

        /// <summary>
        /// Every prefab gets a MeshRenderer and the requested component on a layer taken from
        /// LayerConverter. A collider is added only when a box size is given, and isTrigger applies
        /// only to that collider.
        /// </summary>
        private static T Prefab<T>(string name, Vector3? box = null, LayerType layer = LayerType.Default, bool isTrigger = false) where T : Component, new()
        {
            var prefab = Root(name);
            prefab.layer = LayerConverter.GetLayerId(layer);
            if (box.HasValue)
            {
                var collider = prefab.AddComponent<Collider>();
                collider.size = box.Value;
                collider.isTrigger = isTrigger;
            }
            prefab.AddComponent<MeshRenderer>();
            return prefab.AddComponent<T>();
        }

        private static Enemy EnemyPrefab(EnemyType type, string name = null)
        {
            // The name defaults to the type's name, e.g. EnemyType.Truck gives "Truck". All
            // enemies share a 1 by 1 by 2 box on the Enemy layer.
            return Set(Prefab<Enemy>(name ?? type.ToString(), new Vector3(1, 1, 2), LayerType.Enemy), ("type", type));
        }

        /// <summary>
        /// Adds one EnemyCarConfig per tuple, in argument order; e.g. (Car, Left, 6) becomes Type
        /// Car, Line Left (-1), Velocity 6.
        /// </summary>
        private static PresetData Preset(params (EnemyType type, LineType line, float velocity)[] cars)
        {
            var preset = new PresetData();
            foreach (var (type, line, velocity) in cars)
            {
                preset.EnemyCars.Add(new EnemyCarConfig { Type = type, Line = line, Velocity = velocity });
            }
            return preset;
        }

        /// <summary>
        /// Names the prefab after T, adds a Sprite child sized 1 wide by the given height, and
        /// gives the prop two blank sprites.
        /// </summary>
        private static T Prop<T>(float height) where T : Spawnable, new()
        {
            var prop = Prefab<T>(typeof(T).Name);
            var sprite = Child("Sprite", prop.gameObject, Vector3.zero).AddComponent<SpriteRenderer>();
            sprite.size = new Vector2(1, height);
            return Set(prop, ("spawnableSprites", new List<Sprite> { new Sprite(), new Sprite() }), ("spritePlacement", sprite));
        }

        private static RoadSegment RoadSegmentPrefab()
        {
            var segment = Prefab<RoadSegment>("RoadSegment");
            // Each of the four parts is its own child renderer; road and background each get two
            // material sets, each set with a solid and an alpha material.
            MeshRenderer Part(string name) => Child(name, segment.gameObject, Vector3.zero).AddComponent<MeshRenderer>();
            List<MaterialSet> Sets() => new List<MaterialSet>
            {
                new MaterialSet { solidMaterial = new Material(), alphaMaterial = new Material() },
                new MaterialSet { solidMaterial = new Material(), alphaMaterial = new Material() }
            };
            return Set(segment, ("road", Part("Road")), ("roadConnector", Part("RoadConnector")), ("background", Part("Background")),
                ("backgroundConnector", Part("BackgroundConnector")), ("roadSets", Sets()), ("backgroundSets", Sets()));
        }

        private static GameObject PowerupButtonPrefab()
        {
            // The price text lives under PriceContainer, which is also passed as its own field.
            // The prefab stays inactive, and only the instantiated copies are switched on.
            var prefab = Root("PowerupButton");
            var powerup = prefab.AddComponent<Powerup>();
            var priceContainer = Child("PriceContainer", prefab, Vector3.zero);
            Set(powerup, ("icon", Child("Icon", prefab, Vector3.zero).AddComponent<Image>()),
                ("description", Child("Description", prefab, Vector3.zero).AddComponent<TextMeshProUGUI>()),
                ("price", Child("Price", priceContainer, Vector3.zero).AddComponent<TextMeshProUGUI>()),
                ("button", prefab.AddComponent<Button>()),
                ("outline", Child("Outline", prefab, Vector3.zero).AddComponent<Image>()),
                ("priceContainer", priceContainer),
                ("activeContainer", Child("ActiveContainer", prefab, Vector3.zero)),
                ("background", Child("Background", prefab, Vector3.zero).AddComponent<Image>()));
            return prefab;
        }
    }
}
