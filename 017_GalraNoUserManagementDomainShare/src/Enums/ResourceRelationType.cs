/*
 * Kinds of relation to a resource, explicitly numbered 0 through 4.
 */
namespace GalraNo.UserManagement.Domain.Shared.Enums
{
    public enum ResourceRelationType
    {
        Manager = 0,
        Viewer = 1,
        Editor = 2,
        HistoryViewer = 3,
        WaitListViewer = 4
    }
}
