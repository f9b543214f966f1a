namespace GalraNo.UserManagement.Models.Locations;

/// <summary>
/// Location as returned by the locations service; same fields as <see cref="LocationNameDto"/>.
/// </summary>
public sealed class LocationDto
{
    public Guid Id { get; set; }

    public string Name { get; set; }

    public string TimeZone { get; set; }

    public bool IsMain { get; set; }
}
