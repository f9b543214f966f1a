namespace RALDATIA.Agent.Shared.Models
{
    /// <summary>
    /// One configured device as listed by api/Devices; enum values are carried as their names.
    /// </summary>
    public class DeviceDto
    {
        public string FunctionalClass { get; set; }

        public string InstanceName { get; set; }

        public string ModelName { get; set; }

        public string State { get; set; }
    }
}
