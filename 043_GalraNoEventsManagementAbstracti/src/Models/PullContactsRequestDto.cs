/*
 * Names the DataSource for a contacts pull request and holds nothing else.
 */
using GalraNo.Common.Domain.Abstractions.Enums;

namespace GalraNo.EventsManagement.Abstractions.Models;

public sealed class PullContactsRequestDto
{
    public DataSource DataSource { get; set; }
}
