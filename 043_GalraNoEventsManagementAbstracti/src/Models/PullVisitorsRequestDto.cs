/*
 * Has the same shape as the contacts pull request, a single DataSource, but is used for visitors.
 */
using GalraNo.Common.Domain.Abstractions.Enums;

namespace GalraNo.EventsManagement.Abstractions.Models;

public sealed class PullVisitorsRequestDto
{
    public DataSource DataSource { get; set; }
}
