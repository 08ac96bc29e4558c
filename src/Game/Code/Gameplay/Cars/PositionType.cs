/*
 * Two positions: Bottom is explicitly 0, and Top follows as 1.
 */
namespace Game.Code.Gameplay.Cars
{
    public enum PositionType
    {
        Bottom = 0,
        Top
    }
}
