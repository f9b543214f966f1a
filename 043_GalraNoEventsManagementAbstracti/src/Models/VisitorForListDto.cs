/*
 * Adds a root id and a platform company name to VisitorDto for list views.
 */
using System;

namespace GalraNo.EventsManagement.Abstractions.Models;

public class VisitorForListDto : VisitorDto
{
    public Guid RootId { get; set; }

    public string PlatformCompanyName { get; set; }
}
