/*
 * Adds a Guid Id, a CompanyId and a Blocked flag to the inherited visitor company properties.
 */
using System;
using GalraNo.Common.Models.Interfaces;

namespace GalraNo.EventsManagement.Abstractions.Models;

public class VisitorCompanyDto : VisitorCompanyPropertiesDto
{
    public Guid Id { get; set; }

    public Guid CompanyId { get; set; }

    public bool Blocked { get; set; }
}
