/*
 * Resource kinds with explicit values, where Group, as 0, is the default.
 */
namespace GalraNo.UserManagement.Domain.Shared.Enums
{
    public enum ResourceType
    {
        Group = 0,
        VisitType = 1,
        Location = 2
    }
}
