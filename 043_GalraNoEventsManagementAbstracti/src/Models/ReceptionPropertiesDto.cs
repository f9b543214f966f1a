/*
 * Holds the editable reception fields, a name, an address and an integer timeout, which
 * ReceptionDto inherits.
 */
namespace GalraNo.EventsManagement.Abstractions.Models;

public class ReceptionPropertiesDto
{
    public string Name { get; set; }

    public string Address { get; set; }

    public int Timeout { get; set; }
}
