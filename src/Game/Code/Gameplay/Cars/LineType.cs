/*
 * Lanes valued -1, 0 and 1; Enemy multiplies the value by LINE_WIDTH to get x.
 */
namespace Game.Code.Gameplay.Cars
{
    public enum LineType
    {
        Left = -1,
        Middle = 0,
        Right = 1
    }
}
