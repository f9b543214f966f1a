/*
 * Class-level, single-use attribute, inherited by subclasses, storing a type label, an id property
 * name and a display-name template, none of which is null-checked.
 */
using System;

namespace GalraNo.Common.Domain.Abstractions.Attributes;

[AttributeUsage(AttributeTargets.Class, Inherited = true, AllowMultiple = false)]
public sealed class AuditableAttribute : Attribute
{
    public string Type { get; }
    public string IdPropName { get; }
    public string DisplayNameTemplate { get; }

    public AuditableAttribute(string type, string idPropName, string displayNameTemplate)
    {
        Type = type;
        IdPropName = idPropName;
        DisplayNameTemplate = displayNameTemplate;
    }
}
