/*
 * Adds a group id and a time-zone string to the fields inherited from DeviceContentDto.
 */
using System;
using JetBrains.Annotations;

namespace GalraNo.Common.Models.Dto
{
    public class GroupContentDto : DeviceContentDto
    {
        public Guid GroupId { get; set; }

        /// <summary>
        /// Time Zone for start play
        /// </summary>
        public string DeviceTimeZone { get; set; }

        [UsedImplicitly]
        public GroupContentDto()
        {
        }
    }
}
