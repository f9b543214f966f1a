/*
 * Property-only, single-use attribute holding two required strings: a display name for the audited
 * property and a property path that leads to the related entity's display name.
 */
using System;

namespace GalraNo.Common.Domain.Abstractions.Attributes;

[AttributeUsage(AttributeTargets.Property, Inherited = true, AllowMultiple = false)]
public class AuditRelationLookupAttribute : Attribute
{
    public string AuditPropertyDisplayName { get; }
    public string RelatedEntityDisplayNamePropertyPath { get; }

    public AuditRelationLookupAttribute(
        string auditPropertyDisplayName,
        string relatedEntityDisplayNamePropertyPath)
    {
        // Only null is rejected, with ArgumentNullException naming the parameter; an empty string
        // passes and is stored unchanged.
        AuditPropertyDisplayName = auditPropertyDisplayName ?? throw new ArgumentNullException(nameof(auditPropertyDisplayName));
        RelatedEntityDisplayNamePropertyPath = relatedEntityDisplayNamePropertyPath ?? throw new ArgumentNullException(nameof(relatedEntityDisplayNamePropertyPath));
    }
}
