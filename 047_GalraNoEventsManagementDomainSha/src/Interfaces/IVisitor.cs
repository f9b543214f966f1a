/*
 * Declares a read-only visitor contract: email, names, company, mail language, name prefix and
 * gender are required, while contact details, birth date, static pin and WLAN credentials are
 * nullable, and AssetsDictionary carries further string pairs.
 */
using System;
using System.Collections.Generic;
using GalraNo.Common.Domain.Enums;

namespace GalraNo.EventsManagement.Domain.Shared.Interfaces
{
    public interface IVisitor
    {
        string? ExternalId { get; }
        string Email { get; }
        string FirstName { get; }
        string LastName { get; }
        string CompanyName { get; }
        NamePrefix NamePrefix { get; }
        Gender Gender { get; }
        string MailLanguage { get; }
        string? Description { get; }
        string? Address { get; }
        string? Phone { get; }
        string? Position { get; }
        DateTime? DateOfBirth { get; }
        string? StaticPin { get; }
        string? WlanLogin { get; }
        string? WlanPassword { get; }
        IDictionary<string, string> AssetsDictionary { get; }
    }
}
