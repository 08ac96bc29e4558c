// Stand-in for the device-display plugin: the device's scale factor, set by the host for the
// device it stands for.
namespace DeviseDisplay
{
    public static class DeviceDisplay
    {
        public static float ScaleFactor { get; set; } = 2.625f;
    }
}
