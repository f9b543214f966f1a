/*
 * Sealed, stateless property attribute whose only member is the fixed Mask string.
 */
using System;

namespace GalraNo.Common.Domain.Abstractions.Attributes;

[AttributeUsage(AttributeTargets.Property, Inherited = true, AllowMultiple = false)]
public sealed class AuditSensitiveAttribute : Attribute
{
    public const string Mask = "*****";
}
