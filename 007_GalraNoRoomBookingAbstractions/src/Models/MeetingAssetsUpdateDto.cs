/*
 * Wraps an array of asset updates in one object.
 */
using GalraNo.Common.Domain.Abstractions.Models;

namespace GalraNo.RoomBooking.Abstractions.Models
{
    public class MeetingAssetsUpdateDto
    {
        public UpdateAssetDto[] Assets { get; set; }
    }
}
