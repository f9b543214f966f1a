/*
 * Declares a read-only visitor company contract in which only Name is a non-nullable string;
 * address, contact and description fields are optional, and extra values sit in AssetsDictionary.
 */
using System.Collections.Generic;

namespace GalraNo.EventsManagement.Domain.Shared.Interfaces
{
    public interface IVisitorCompany
    {
        string Name { get; }
        string? Description { get; }
        string? Street { get; }
        string? HouseNumber { get; }
        string? City { get; }
        string? ZipCode { get; }
        string? Country { get; }
        string? ContactPerson { get; }
        string? Email { get; }
        string? Phone { get; }
        IDictionary<string, string> AssetsDictionary { get; }
    }
}
