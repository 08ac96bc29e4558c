namespace Game.Code.Gameplay.Props
{
    /// <summary>
    /// A road prop and how often it is picked beside the others.
    /// </summary>
    [System.Serializable]
    public class WeightedSpawnable
    {
        public Spawnable Spawnable;
        public float Weight;
    }
}
