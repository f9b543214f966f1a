using GalraNo.EventsManagement.Domain.Shared.Interfaces;

namespace GalraNo.EventsManagement.Abstractions.Models;

/// <summary>
/// Editable fields of a visitor company, as the shared IVisitorCompany names them.
/// </summary>
public class VisitorCompanyPropertiesDto : IVisitorCompany
{
    public string Name { get; set; }
    public string? Description { get; set; }
    public string? Street { get; set; }
    public string? HouseNumber { get; set; }
    public string? City { get; set; }
    public string? ZipCode { get; set; }
    public string? Country { get; set; }
    public string? ContactPerson { get; set; }
    public string? Email { get; set; }
    public string? Phone { get; set; }
    public IDictionary<string, string> AssetsDictionary { get; set; }
}
