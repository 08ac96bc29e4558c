namespace Game.Code.Utilities
{
    public enum LayerType
    {
        Default = 0,
        Turn = 8,
        Enemy = 9,
        Lamp = 10
    }
}
