namespace Game.Code.Gameplay.Cars
{
    /// <summary>
    /// One car of a preset group: its kind, lane and speed.
    /// </summary>
    [System.Serializable]
    public class EnemyCarConfig
    {
        public EnemyType Type;
        public LineType Line;
        public float Velocity;
    }
}
