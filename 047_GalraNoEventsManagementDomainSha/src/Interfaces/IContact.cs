/*
 * Declares a read-only contact contract: Email, FirstName and LastName are non-nullable strings,
 * the other text fields may be null, and AssetsDictionary holds further string-keyed string
 * values.
 */
using System.Collections.Generic;

namespace GalraNo.EventsManagement.Domain.Shared.Interfaces
{
    public interface IContact
    {
        string? ExternalId { get; }
        string Email { get; }
        string FirstName { get; }
        string LastName { get; }
        string? Phone { get; }
        string? Teams { get; }
        string? ExtensionNumber { get; }
        string? Address { get; }
        string? Description { get; }
        string? Position { get; }
        string? Department { get; }
        string? PinCode { get; }

        IDictionary<string, string> AssetsDictionary { get; }
    }
}
