/*
 * Gender values, with None = 0 as the default when unset.
 */
namespace GalraNo.Common.Domain.Enums;

public enum Gender
{
    None = 0,
    Male = 1,
    Female = 2,
    Diverse = 3,
}
