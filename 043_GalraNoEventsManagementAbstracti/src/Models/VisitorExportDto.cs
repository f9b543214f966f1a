/*
 * Visitor export row made of the BaseVisitorDto fields plus a row number, identity and profile
 * fields, and the VisitorDto-style fields below, exposed by Id through IModelWithId.
 */
using System;
using GalraNo.Common.Domain.Abstractions.Models;
using GalraNo.Common.Domain.Enums;
using GalraNo.Common.Models.Interfaces;

namespace GalraNo.EventsManagement.Abstractions.Models;

public class VisitorExportDto : BaseVisitorDto, IModelWithId
{
    public int RowNumber { get; set; }

    public Guid Id { get; set; }

    public string ExternalId { get; set; }

    public NamePrefix NamePrefix { get; set; }

    public Gender Gender { get; set; }

    public string MailLanguage { get; set; }

    public string Address { get; set; }

    public string Position { get; set; }

    public DateTime? DateOfBirth { get; set; }

    // VisitorDto
    public string FullName { get; set; }

    public bool Blocked { get; set; }

    /// <summary>
    /// These values use the AssetValueDto type from GalraNo.Common.Domain.Abstractions.Models,
    /// imported above.
    /// </summary>
    public AssetValueDto[] Assets { get; set; }

    public VisitorCompanyDto VisitorCompany { get; set; }

    public string Company { get; set; }

    public bool SelfRegistered { get; set; }
    /// <summary>
    /// The visitor type's name, held as a plain string.
    /// </summary>
    public string VisitorTypeName { get; set; }
}
