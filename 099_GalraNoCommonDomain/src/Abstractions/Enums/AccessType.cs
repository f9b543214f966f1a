/*
 * Access kinds; View, with value 0, is the only member.
 */
namespace GalraNo.Common.Domain.Abstractions.Enums;

public enum AccessType
{
    View = 0,
}
