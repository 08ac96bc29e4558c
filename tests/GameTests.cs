/*
 * Plays the game through the stub UnityEngine classes: each test loads a GameScene with a
 * soft-currency balance and config overrides, advances time with scene.Run or single Engine.Frame
 * steps, then checks positions, speeds, scores and the objects found in the scene. Helpers place
 * enemies and turns through the object pool relative to the car's z, and NextGroup steps frames
 * until the scene's group count rises. Engine lists, Time and PlayerCar.GodMode are static, so
 * Dispose resets them after every test and parallel test runs are switched off.
 */
using System;
using System.Linq;
using System.Reflection;
using CalsaLio.API;
using Example;
using Game.Code.Core;
using Game.Code.Gameplay.Cars;
using Game.Code.Gameplay.Environment;
using Game.Code.Gameplay.Player;
using Game.Code.Gameplay.PowerUps;
using Game.Code.Gameplay.Props;
using Game.Code.Gameplay.Road;
using Game.Code.Pool;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public class GameTests : IDisposable
    {
        private GameScene scene;

        private GameplayCore Core => scene.Core;
        private float CarZ => scene.Car.transform.position.z;

        public void Dispose()
        {
            // GodMode is static, so a test that turns it on would otherwise leave every later test
            // with an immortal car.
            PlayerCar.GodMode = false;
            Engine.Quit();
        }

        /// <summary>
        /// Loads a new scene with the given balance, then writes each (field, value) pair into the
        /// scene's config by field name, as in ("maxSpeedAtPoint", 60f).
        /// </summary>
        private GameScene Load(int balance = 0, params (string field, object value)[] config)
        {
            scene = GameScene.Load(balance);
            GameScene.Set(scene.Config, config);
            return scene;
        }

        /// <summary>
        /// Spawns the first prefab the presets list for the type from the pool and sets it up in
        /// the given lane, ahead units in front of the car; the lane defaults to Middle.
        /// </summary>
        private Enemy PlaceEnemy(EnemyType type, float ahead, LineType line = LineType.Middle)
        {
            var enemy = ObjectPool.Instance.Spawn<Enemy>(GameplayCore.Presets.GetCarPrefab(type)[0].gameObject);
            enemy.SetUp(new EnemyCarConfig { Type = type, Line = line }, CarZ + ahead);
            return enemy;
        }

        /// <summary>
        /// Puts a turn of the given direction one unit ahead of the car in its current lane, x
        /// being the lane's enum value times the lane width; 0.2 s later the spawner must be
        /// blocked, and 8 s after that free again.
        /// </summary>
        private void TakeTurn(MovementType direction)
        {
            var turn = ObjectPool.Instance.Spawn<Turn>(GameplayCore.Environment.Turn.gameObject);
            // Overwrites the TurnDirection property's backing field, so the direction the turn
            // picked on spawning is replaced.
            GameScene.Set(turn, ("<TurnDirection>k__BackingField", direction));
            turn.transform.position = new Vector3((int)scene.Car.CurrentLine * Enemy.LINE_WIDTH, 0, CarZ + 1);
            scene.Run(0.2f);
            Assert.True(Spawner.Instance.IsBlocked);
            scene.Run(8);
            Assert.False(Spawner.Instance.IsBlocked);
        }

        /// <summary>
        /// Steps single frames until the scene's group count changes and returns the enemies that
        /// exist now but did not before; if no group ever spawns, this loop never ends.
        /// </summary>
        private Enemy[] NextGroup()
        {
            int groups = scene.GroupsSpawned;
            var before = Object.FindObjectsOfType<Enemy>();
            while (scene.GroupsSpawned == groups)
            {
                Engine.Frame(GameScene.FRAME_TIME);
            }
            // Except compares the components themselves, so an enemy that was already in before
            // and is reused by the pool for the new group is left out of the result.
            return Object.FindObjectsOfType<Enemy>().Except(before).ToArray();
        }

        private void Crash()
        {
            // An obstacle three units ahead in the middle lane, plus one second of driving, is
            // what the tests use to end a run by collision.
            PlaceEnemy(EnemyType.Obstacle, 3);
            scene.Run(1);
        }

        [Fact]
        public void Road_LaysThreeSegmentsAndRecyclesWhatTheCarHasPassed()
        {
            Load();
            var roads = RoadGenerator.Instance.SpawnedRoads;
            // Three road segments 20 units apart start at z -20, 0 and 20.
            Assert.Equal(new[] { -20f, 0, 20 }, roads.Select(r => r.transform.position.z));
            var lamps = Object.FindObjectsOfType<Lamp>().OrderBy(l => l.transform.position.z).ToArray();
            // This Assert.All overload passes each item's index within the skipped sequence, so
            // lamps[i] is the lamp just before it along z: neighbouring lamps must stand on
            // opposite sides of the road.
            Assert.All(lamps.Skip(1), (lamp, i) => Assert.NotEqual(Math.Sign(lamp.transform.position.x), Math.Sign(lamps[i].transform.position.x)));
            Assert.InRange(Object.FindObjectsOfType<Spawnable>().Length, 3, 45);
            int trees = Object.FindObjectsOfType<Trees>().Length;

            scene.Run(GameScene.FRAME_TIME);
            // After one frame some trees are gone, and none may stay within 0.75 along z of a lamp
            // on the same side.
            Assert.True(Object.FindObjectsOfType<Trees>().Length < trees);
            Assert.DoesNotContain(Object.FindObjectsOfType<Trees>(), t => lamps.Any(l => Math.Abs(l.transform.position.z - t.transform.position.z) < 0.75f && Math.Sign(l.transform.position.x) == Math.Sign(t.transform.position.x)));

            scene.Run(4.5f);
            // After 4.5 s the segment at -20 has been moved to 40, one step of 20 past the last,
            // and nothing placed along the road is left behind z 0.
            Assert.Equal(new[] { 0f, 20, 40 }, roads.Select(r => r.transform.position.z));
            Assert.All(Object.FindObjectsOfType<Spawnable>().Concat<Component>(Object.FindObjectsOfType<Trees>()).Concat(Object.FindObjectsOfType<Lamp>()),
                prop => Assert.True(prop.transform.position.z >= 0));
        }

        [Fact]
        public void Drive_TutorialSpeedThenTheCurveUpToMaxSpeed_ScoringOnlyInGameplay()
        {
            Load(0, ("maxSpeedAtPoint", 60f));
            scene.Run(1);
            // Before gameplay starts the car holds the tutorial speed of 5 and earns no score.
            Assert.Equal(5, scene.Player.Speed);
            Assert.Equal(0, Core.Score);

            Core.StartGameplay();
            float start = CarZ;
            scene.Run(1);
            // Speed is expected to climb from 15 by 15 for every 60 units driven, the lower bound
            // letting it lag up to 3 units; for example 20 units driven gives a range of 19.25 to
            // 20.
            Assert.InRange(scene.Player.Speed, 15 + 15 * (CarZ - start - 3) / 60, 15 + 15 * (CarZ - start) / 60);
            // Score is two points per unit driven since gameplay started, compared to two
            // decimals.
            Assert.Equal((CarZ - start) * 2, Core.Score, 2);

            scene.Run(3);
            // Three more seconds take the car well past 60 units, so speed is at 30, the top of
            // the curve.
            Assert.Equal(30, scene.Player.Speed);
        }

        [Fact]
        public void MeshGenerator_BuildsAnUpwardStripOfQuads()
        {
            // Six points in two columns: x is i % 2 and z is i / 2, so vertices 0 to 5 form rows
            // at z 0, 1 and 2, each listed left then right.
            var mesh = MeshGenerator.CreateMesh(Enumerable.Range(0, 6).Select(i => new Vector3(i % 2, 0, i / 2)).ToList());

            Assert.All(mesh.normals, n => Assert.Equal(Vector3.up, n));
            // u follows the column and v alternates 1, 0, 1 from row to row.
            Assert.Equal(new[] { 0f, 1, 0, 1, 0, 1 }, mesh.uv.Select(uv => uv.x));
            Assert.Equal(new[] { 1f, 1, 0, 0, 1, 1 }, mesh.uv.Select(uv => uv.y));
            // Each quad between rows r and r + 1 gives triangles (2r, 2r+2, 2r+3) and (2r, 2r+3,
            // 2r+1): 0,2,3 and 0,3,1 for the first, the same shifted by 2 for the second.
            Assert.Equal(new[] { 0, 2, 3, 0, 3, 1, 2, 4, 5, 2, 5, 3 }, mesh.triangles);
        }

        [Fact]
        public void Enemies_TutorialCarsThenGroupsAheadAfterTheSafeZone()
        {
            Load();
            var tutorial = Object.FindObjectsOfType<Enemy>();
            // Before gameplay there are exactly two tutorial enemies at z 25; one second later
            // both are at 30, so they keep moving ahead.
            Assert.Equal(2, tutorial.Length);
            Assert.All(tutorial, e => Assert.Equal(25, e.transform.position.z));
            scene.Run(1);
            Assert.All(tutorial, e => Assert.Equal(30, e.transform.position.z, 1));

            PlayerCar.GodMode = true;
            Core.StartGameplay();
            float start = CarZ;
            var group = NextGroup();
            // The first group arrives once the car has gone about 30 units, and all of it sits 60
            // units ahead of the car's z truncated to a whole number.
            Assert.InRange(CarZ - start, 29, 31);
            Assert.NotEmpty(group);
            Assert.All(group, e => Assert.Equal((int)CarZ + 60, e.transform.position.z));
        }

        [Fact]
        public void Spawner_GemSwapGapTurnBlockAndBehindPresets()
        {
            // gemChance 100 turns every enemy that is not an obstacle into the GemCar variant;
            // enemiesBeforeTurn 3 puts the turn after the third group.
            Load(0, ("gemChance", 100f), ("minGapAtPreset", 2f), ("enemiesBeforeTurn", 3));
            PlayerCar.GodMode = true;
            Core.StartGameplay();
            var first = NextGroup();
            Assert.All(first, e => Assert.Equal(e.Type == EnemyType.Obstacle ? "Obstacle" : "GemCar", e.gameObject.name));

            float z = CarZ;
            NextGroup();
            // Gaps are expected to be 30 units to the second group and 20 to the third, each with
            // half a unit of slack for frame steps.
            Assert.InRange(CarZ - z, 30, 30.5f);
            z = CarZ;
            NextGroup();
            Assert.InRange(CarZ - z, 20, 20.5f);

            Spawner.Instance.BlockSpawner();
            scene.Run(2);
            Assert.Empty(Object.FindObjectsOfType<Turn>());
            Spawner.Instance.UnblockSpawner();
            scene.Run(GameScene.FRAME_TIME);
            var turn = Assert.Single(Object.FindObjectsOfType<Turn>());
            Assert.Equal((0, CarZ + 60), (turn.transform.position.x, turn.transform.position.z));
            Assert.Equal(3, scene.GroupsSpawned);

            // Forcing a forward turn makes the next group a behind preset: it spawns once the
            // player is at least 30 past the turn, 15 units behind the player's truncated z.
            GameScene.Set(turn, ("<TurnDirection>k__BackingField", MovementType.Forward));
            var behind = NextGroup();
            Assert.True(scene.Player.transform.position.z >= turn.transform.position.z + 30);
            Assert.All(behind, e => Assert.Equal((int)scene.Player.transform.position.z - 15, e.transform.position.z));
        }

        [Fact]
        public void Turns_MoveTheCarOnceAndLightTheAnimator()
        {
            Load();
            var animator = scene.Car.GetComponent<Animator>();
            var turn = ObjectPool.Instance.Spawn<Turn>(GameplayCore.Environment.Turn.gameObject);
            // A pooled turn picks Left, Right or Forward; the test then forces Left and places it
            // one unit ahead of the car.
            Assert.Contains(turn.TurnDirection, new[] { MovementType.Left, MovementType.Right, MovementType.Forward });
            GameScene.Set(turn, ("<TurnDirection>k__BackingField", MovementType.Left));
            turn.transform.position = Vector3.forward * (CarZ + 1);
            scene.Run(1.5f);
            // Mid-turn the animator flag is set while the lane is still Middle; once done the flag
            // clears, the car is in Left at local x -1.3 and one turn is counted.
            Assert.True(animator.GetBool("turnLeft"));
            Assert.Equal(LineType.Middle, scene.Car.CurrentLine);
            scene.Run(3);
            Assert.False(animator.GetBool("turnLeft"));
            Assert.Equal(LineType.Left, scene.Car.CurrentLine);
            Assert.Equal(-1.3f, scene.Car.transform.localPosition.x, 3);
            Assert.Equal(1, scene.TurnsTaken);

            TakeTurn(MovementType.Right);
            Assert.Equal(LineType.Middle, scene.Car.CurrentLine);
            TakeTurn(MovementType.Forward);
            // Forward moves the car to the Top position at local z 7.5, and Backward returns it to
            // Bottom at 0.
            Assert.Equal((PositionType.Top, 7.5f), (scene.Car.CurrentPosition, scene.Car.transform.localPosition.z));
            TakeTurn(MovementType.Backward);
            Assert.Equal((PositionType.Bottom, 0f), (scene.Car.CurrentPosition, scene.Car.transform.localPosition.z));
            Assert.Equal(4, scene.TurnsTaken);
        }

        [Fact]
        public void Crash_BurnsTheCarStopsTheGameAndExplodes()
        {
            Load();
            Core.StartGameplay();
            scene.Run(0.5f);
            Crash();
            // A crash ends gameplay, swaps in the burned material, hides the shadow, makes the
            // body non-kinematic, plays three sounds and starts three particle systems.
            Assert.False(Core.IsInGameplay);
            Assert.Same(scene.BurnedMaterial, scene.Car.GetComponent<MeshRenderer>().sharedMaterial);
            Assert.False(scene.Shadow.gameObject.activeSelf);
            Assert.False(scene.Car.GetComponent<Rigidbody>().isKinematic);
            Assert.Equal(3, scene.Audio.played.Count);
            Assert.Equal(3, Object.FindObjectsOfType<ParticleSystem>().Length);
            float z = CarZ, score = Core.Score;
            int groups = scene.GroupsSpawned;
            scene.Run(2);
            // For two seconds afterwards the car does not move, the score holds, no group spawns,
            // and every particle system is gone.
            Assert.Equal((z, score, groups), (CarZ, Core.Score, scene.GroupsSpawned));
            Assert.Empty(Object.FindObjectsOfType<ParticleSystem>());
        }

        [Fact]
        public void ParticleDestructor_DespawnsDeactivatesOrDestroysDeadEffects()
        {
            Load();
            // Builds an effect inactive, sets its destructor's pooled and onlyDeactivate fields,
            // and only then activates it, so those values are already in place when it becomes
            // active.
            GameObject Effect(bool pooled, bool onlyDeactivate)
            {
                var effect = new GameObject();
                effect.SetActive(false);
                effect.AddComponent<ParticleSystem>();
                GameScene.Set(effect.AddComponent<ParticleDestructor>(), ("pooled", pooled), ("onlyDeactivate", onlyDeactivate));
                effect.SetActive(true);
                return effect;
            }
            var pooled = ObjectPool.Instance.Spawn<ParticleSystem>(GameplayCore.Particles.TruckExplosion.gameObject).gameObject;
            var deactivated = Effect(false, true);
            var destroyed = Effect(false, false);
            scene.Run(0.6f);
            // At 0.6 s all three effects are still alive.
            Assert.True(pooled.activeSelf && deactivated.activeSelf && destroyed != null);
            scene.Run(1);
            Assert.False(pooled.activeSelf || deactivated.activeSelf);
            // A destroyed object is expected to compare equal to null, while the deactivated one
            // still exists.
            Assert.True(destroyed == null && deactivated != null);
            // The pooled effect went back to its pool: spawning the same prefab hands out the same
            // object again.
            Assert.Same(pooled, ObjectPool.Instance.Spawn<ParticleSystem>(GameplayCore.Particles.TruckExplosion.gameObject).gameObject);
        }

        [Fact]
        public void Continue_RestoresTheCarAndGoesOnSlower()
        {
            Load(0, ("maxSpeedAtPoint", 30f), ("safeZoneLength", 1000));
            scene.Run(0.1f);
            Core.StartGameplay();
            scene.Run(3);
            Crash();
            int groups = scene.GroupsSpawned;
            float score = Core.Score;

            Core.ContinueGameplay();
            Assert.True(Core.IsInGameplay);
            // Continuing restores the car: middle lane, bottom position, normal material,
            // kinematic body and visible shadow.
            Assert.Equal((LineType.Middle, PositionType.Bottom), (scene.Car.CurrentLine, scene.Car.CurrentPosition));
            Assert.NotSame(scene.BurnedMaterial, scene.Car.GetComponent<MeshRenderer>().sharedMaterial);
            Assert.True(scene.Car.GetComponent<Rigidbody>().isKinematic && scene.Shadow.gameObject.activeSelf);
            scene.Run(GameScene.FRAME_TIME);
            // The car goes on at 22.5 to 23, below the 30 the curve tops out at.
            Assert.InRange(scene.Player.Speed, 22.5f, 23);
            // One frame after continuing exactly one new group has spawned, even with the
            // 1000-unit safe zone.
            Assert.Equal(groups + 1, scene.GroupsSpawned);
            Assert.True(Core.Score > score);
        }

        [Fact]
        public void AverageScore_AddsEachGameEndAndTakesBackAContinue()
        {
            Load();
            Assert.Equal(0, Core.AverageScoreController.AverageScore);
            Core.StartGameplay();
            scene.Run(1);
            Core.StopGameplay();
            int first = (int)Core.Score;
            // After one finished game the average is that game's score cut to a whole number.
            Assert.Equal(first, Core.AverageScoreController.AverageScore);

            Core.ContinueGameplay();
            // Continuing takes the first result back out, leaving 0.
            Assert.Equal(0, Core.AverageScoreController.AverageScore);
            scene.Run(1);
            Core.StopGameplay();
            // Ending the continued run adds its score as the only counted game, so a run and its
            // continue count once.
            Assert.Equal((int)Core.Score, Core.AverageScoreController.AverageScore);
            Assert.Equal(1, Core.AverageScoreController.Data.GamesCount);
        }

        [Fact]
        public void Shield_BoughtInTheShop_KillsTheConfiguredHitsThenDespawns()
        {
            Load(1000);
            var button = scene.ShopButtons[0];
            var powerup = button.GetComponent<Powerup>();
            // Reads Powerup's private instance fields by name through reflection.
            T Field<T>(string name) => (T)typeof(Powerup).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(powerup);
            Assert.Same(GameplayCore.Powerups.PowerupList[0].Icon, Field<Image>("icon").sprite);
            Assert.Equal(("Shield", "500"), (Field<TextMeshProUGUI>("description").text, Field<TextMeshProUGUI>("price").text));
            Assert.True(button.interactable);

            // The first click spends 500 of the 1000; the button then turns non-interactable, so
            // the second click, which goes through Click, buys nothing more.
            button.Click();
            button.Click();
            Assert.Equal(500, HApi.GetSoftCurrency());
            Assert.False(button.interactable);
            Assert.True(scene.Car.IsImmortal);
            var shield = Object.FindObjectOfType<Shield>();
            Assert.Same(scene.Car.transform, shield.transform.parent);

            // Each of three obstacles is killed on contact; the shield and immortality last
            // through the first two hits and end on the third.
            for (int hit = 1; hit <= 3; hit++)
            {
                var enemy = PlaceEnemy(EnemyType.Obstacle, 3);
                scene.Run(1);
                Assert.True(enemy.IsKilled);
                Assert.Equal(hit < 3, shield.gameObject.activeSelf && scene.Car.IsImmortal);
            }
            // With the shield gone the button can be bought again, and the car never took the
            // burned material.
            Assert.True(button.interactable);
            Assert.NotSame(scene.BurnedMaterial, scene.Car.GetComponent<MeshRenderer>().sharedMaterial);
        }

        [Fact]
        public void Shield_StaysUnboughtWhenTheBalanceIsShort()
        {
            Load(100);
            var button = scene.ShopButtons[0];
            // A balance of 100 is short of the 500 price: the button is non-interactable with a
            // colour multiplier of 5.
            Assert.False(button.interactable);
            Assert.Equal(5, button.colors.colorMultiplier);
            // Invoking onClick directly skips Click's interactable check, yet the balance stays
            // 100 and the car gets no shield.
            button.onClick.Invoke();
            Assert.Equal(100, HApi.GetSoftCurrency());
            Assert.False(scene.Car.IsImmortal);
        }

        [Fact]
        public void GodMode_KillsWhatTheCarHitsWithoutAShield()
        {
            Load();
            // ToggleImmortal makes the car immortal with no shield; the car it hits is killed and
            // the body stays kinematic, unlike after a crash.
            PlayerCar.ToggleImmortal();
            var enemy = PlaceEnemy(EnemyType.Car, 3);
            scene.Run(1);
            Assert.True(enemy.IsKilled);
            Assert.True(scene.Car.GetComponent<Rigidbody>().isKinematic);
        }
    }
}
