namespace Game.Code.Sound
{
    public enum SoundType
    {
        TruckExplosion
    }
}
