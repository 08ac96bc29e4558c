/*
 * Ad placements the ads services know; a banner is the only one.
 */
namespace CalsaLio.Ads.API.Data
{
    public enum AdPlacement
    {
        Banner
    }
}
