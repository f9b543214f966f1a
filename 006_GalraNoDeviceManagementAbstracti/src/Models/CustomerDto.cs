/*
 * Pairs an integer customer identifier with a company identifier held as a string.
 */
namespace GalraNo.DeviceManagement.Abstractions.Models;

public class CustomerDto
{
    public int CustomerId { get; set; }
    public string CompanyId { get; set; }
}
