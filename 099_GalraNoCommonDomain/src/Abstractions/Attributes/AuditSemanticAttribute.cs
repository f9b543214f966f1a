/*
 * Sealed, property-only, single-use attribute holding one display name, which the constructor
 * stores without any null check.
 */
using System;

namespace GalraNo.Common.Domain.Abstractions.Attributes;

[AttributeUsage(AttributeTargets.Property, Inherited = true, AllowMultiple = false)]
public sealed class AuditSemanticAttribute : Attribute
{
    public string DisplayName { get; }

    public AuditSemanticAttribute(string displayName)
    {
        DisplayName = displayName;
    }
}
