namespace GalraNo.UserManagement.Models.Resources;

/// <summary>
/// Fields shared by the resource create and update payloads.
/// </summary>
public abstract class ResourceBasePropertiesDto
{
    public string Name { get; set; }
}
