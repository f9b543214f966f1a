namespace RALDATIA.Monitors.Generic
{
    /// <summary>
    /// An attached monitor as the system lists it.
    /// </summary>
    public class MonitorInfo
    {
        public string Description { get; set; }
        public string DeviceInstanceId { get; set; }
    }
}
