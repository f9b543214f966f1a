/*
 * User id kinds: user, visitor or contact, numbered 0 to 2.
 */
namespace GalraNo.Common.Domain.Abstractions.Enums;

public enum UserIdType
{
    User = 0,
    Visitor = 1,
    Contact = 2
}
