/*
 * Kinds of enemy; GameScene builds one car prefab per kind.
 */
namespace Game.Code.Gameplay.Cars
{
    public enum EnemyType
    {
        Obstacle,
        Car,
        Truck
    }
}
