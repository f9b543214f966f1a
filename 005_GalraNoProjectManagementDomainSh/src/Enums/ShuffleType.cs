/*
 * Play-order modes, with implicit values 0, 1 and 2 in declaration order.
 */
namespace GalraNo.ProjectManagement.Domain.Shared.Enums
{
    public enum ShuffleType
    {
        Normal,

        Shuffle,

        Dynamic

    }
}
