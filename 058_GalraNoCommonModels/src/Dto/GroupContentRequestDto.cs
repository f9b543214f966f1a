/*
 * Request that names a group by id, with a time-zone string, both set after construction.
 */
using System;

namespace GalraNo.Common.Models.Dto
{
    public class GroupContentRequestDto
    {
        public Guid GroupId { get; set; }

        /// <summary>
        /// Time Zone
        /// </summary>
        public string TimeZone { get; set; }

        public GroupContentRequestDto()
        {
        }
    }
}
