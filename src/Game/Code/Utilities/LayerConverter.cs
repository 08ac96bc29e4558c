namespace Game.Code.Utilities
{
    public static class LayerConverter
    {
        public static int GetLayerId(LayerType layer)
        {
            return (int)layer;
        }
    }
}
