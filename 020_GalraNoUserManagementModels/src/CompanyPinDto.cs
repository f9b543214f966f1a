/*
 * Wraps a single company PIN string.
 */
namespace GalraNo.UserManagement.Models;

public class CompanyPinDto
{
    public string Pin { get; set; }
}
