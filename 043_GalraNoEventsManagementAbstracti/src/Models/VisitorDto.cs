/*
 * Full visitor read model: the inherited visitor properties plus an Id exposed through
 * IModelWithId, a CompanyId, block and deletion flags, a full name, company details and a photo
 * modification time.
 */
using System;
using GalraNo.Common.Models.Interfaces;

namespace GalraNo.EventsManagement.Abstractions.Models;

public class VisitorDto : VisitorPropertiesDto, IModelWithId
{
    public Guid Id { get; set; }

    public Guid CompanyId { get; set; }

    public bool Blocked { get; set; }

    public string FullName { get; set; }

    public VisitorCompanyDto VisitorCompany { get; set; }

    public string Company { get; set; }

    public bool VisitorDeleted { get; set; }

    public DateTime? PhotoModifiedDate { get; set; }
}
