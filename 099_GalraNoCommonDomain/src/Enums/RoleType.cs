/*
 * Role kinds numbered 1 to 7; the default 0 matches none.
 */
namespace GalraNo.Common.Domain.Enums;

public enum RoleType
{
    BaseOrigin = 1,
    BaseAll = 2,
    BaseCompany = 3,
    BaseOwn = 4,
    Default = 5,
    Custom = 6,
    Hidden = 7
}
