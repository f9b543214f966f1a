/*
 * Describes a location by Id, Name, TimeZone and IsMain. The parameterless constructor allows
 * object initializers, and the other constructor sets all four properties in one call.
 */
namespace GalraNo.UserManagement.Models.Locations;

public sealed class LocationNameDto
{
    public LocationNameDto()
    {
    }

    public LocationNameDto(Guid id, string name, string timeZone, bool isMain)
    {
        Id = id;
        Name = name;
        TimeZone = timeZone;
        IsMain = isMain;
    }

    public Guid Id { get; set; }

    public string Name { get; set; }

    public string TimeZone { get; set; }

    public bool IsMain { get; set; }
}
