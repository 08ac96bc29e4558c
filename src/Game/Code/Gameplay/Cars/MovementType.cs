/*
 * Directions of movement, valued 0 to 3 in declared order.
 */
namespace Game.Code.Gameplay.Cars
{
    public enum MovementType
    {
        Left,
        Right,
        Forward,
        Backward
    }
}
