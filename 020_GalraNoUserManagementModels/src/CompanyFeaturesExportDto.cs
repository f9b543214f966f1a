/*
 * Flat export row per company; Features is one string, not a feature list.
 */
namespace GalraNo.UserManagement.Models;

public sealed class CompanyFeaturesExportDto
{
    public string CompanyName { get; set; }
    public string ContactPerson { get; set; }
    public string ContactEmail { get; set; }
    public string Features { get; set; }
}
