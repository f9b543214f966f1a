/*
 * Postal address of a device as free-text fields plus optional coordinates; Latitude and Longitude
 * are nullable, so an address can exist without a position.
 */
namespace GalraNo.DeviceManagement.Abstractions.Models;

public class DeviceAddressDto
{
    public string Country { get; set; }
    public string City { get; set; }
    public string State { get; set; }
    public string Street { get; set; }
    public string PostalCode { get; set; }
    public double? Latitude { get; set; }
    public double? Longitude { get; set; }
}
