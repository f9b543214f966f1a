namespace GalraNo.EventsManagement.Abstractions.Models;

public class VisitorCompanyInListDto : VisitorCompanyDto
{
    /// <summary>
    /// Last 30 days (month) visitors amount.
    /// </summary>
    public int VisitorsAmount { get; set; }

    /// <summary>
    /// Name of linked company in another platform describing current company.
    /// </summary>
    public string CompanyName { get; set; }
}
