/*
 * Lists kinds of change; each EnumMember gives the lowercase name used by serializers that honor
 * it.
 */
using System.Runtime.Serialization;

namespace GalraNo.RoomBooking.Domain.Shared
{
    public enum ChangeType
    {
        [EnumMember(Value = "created")]
        Created = 0,

        [EnumMember(Value = "updated")]
        Updated = 1,

        [EnumMember(Value = "deleted")]
        Deleted = 2
    }
}
