namespace CalsaLio.Ads.API.Data
{
    /// <summary>
    /// The provider's ad unit ID for one placement.
    /// </summary>
    [System.Serializable]
    public class AdPlacementData
    {
        public AdPlacement Placement;
        public string ID;
    }
}
