namespace Game.Code.Gameplay.PowerUps
{
    public enum PowerupType
    {
        Shield
    }
}
