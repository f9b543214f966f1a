/*
 * Scope levels My, Company and All, numbered 0 to 2.
 */
namespace GalraNo.Common.Domain.Enums;

public enum EntitiesScope
{
    My = 0,
    Company = 1,
    All = 2,
}
