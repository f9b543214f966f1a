/*
 * Project states numbered from 1, so the default 0 matches no member.
 */
namespace GalraNo.Common.Domain.Enums;

public enum ProjectStatus
{
    Draft = 1,
    Published = 2,
    Edited = 3
}
