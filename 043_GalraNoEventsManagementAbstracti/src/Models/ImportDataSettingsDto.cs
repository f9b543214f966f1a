using GalraNo.Common.Domain.Abstractions.Enums;

namespace GalraNo.EventsManagement.Abstractions.Models;

#nullable enable
/// <summary>
/// Contains import data settings
/// </summary>
public sealed class ImportDataSettingsDto
{
    /// <summary>
    /// Company id
    /// </summary>
    public Guid CompanyId { get; set; }
    /// <summary>
    /// Cron expression for the import data, like once in 15 seconds is '*/15 * * * * *' (NCrotab)
    /// </summary>
    public string? CronExpression { get; set; }
    /// <summary>
    /// Type of the imported data, see <see cref="DataSource"/>
    /// </summary>
    public DataSource DataSource { get; set; }
}
