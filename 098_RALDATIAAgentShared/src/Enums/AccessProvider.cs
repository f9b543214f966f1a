/*
 * Lists the access-control providers; Dahua is the only member.
 */
namespace RALDATIA.Agent.Shared.Enums;

public enum AccessProvider
{
    Dahua
}
