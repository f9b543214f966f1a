namespace RALDATIA.Agent.Shared.Models;

public class CameraDto
{
    public string ModelName { get; set; }
    public string ManufacturerName { get; set; }
    public string InstanceName { get; set; }
    public string Name { get; set; }
}
