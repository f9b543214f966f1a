/*
 * Property-only, single-use attribute whose optional ScopeKeys array starts out null.
 */
using System;

namespace GalraNo.Common.Domain.Abstractions.Attributes;

[AttributeUsage(AttributeTargets.Property, Inherited = true, AllowMultiple = false)]
public class AuditIgnoredAttribute : Attribute
{
    public string[] ScopeKeys { get; set; } = default;
}
