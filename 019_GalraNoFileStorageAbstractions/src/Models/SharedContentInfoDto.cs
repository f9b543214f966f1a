/*
 * Sharing record for one item: the user groups it is shared with and the access type they get. The
 * array is kept because the object is serialized, per the suppressed analyzer rule.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using GalraNo.Common.Domain.Abstractions.Enums;

namespace GalraNo.FileStorage.Abstractions.Models;

[SuppressMessage("Performance", "CA1819:Properties should not return arrays", Justification = "This object is serializable")]
public class SharedContentInfoDto
{
    public Guid Id { get; set; }
    public Guid[] UserGroupIds { get; set; }
    public AccessType AccessType { get; set; }
}
