/*
 * Group view carrying identity, description, tags, manager users and per-status device counts.
 */
using System.Collections.Generic;

namespace GalraNo.DeviceManagement.Abstractions.Models
{
    public class GroupDto
    {
        public System.Guid Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// CompanyId is a string here, while GroupModel holds it as a nullable Guid.
        /// </summary>
        public string CompanyId { get; set; }
        public IEnumerable<UserManagement.Models.UserDto> Managers { get; set; }
        /// <summary>
        /// Each count is a long for one status; AllDevicesCount is its own field and is not
        /// computed here from the others.
        /// </summary>
        public long ExpiredDevicesCount { get; set; }
        public long SleepModeDevicesCount { get; set; }
        public long NotActivatedDevicesCount { get; set; }
        public long OfflineDevicesCount { get; set; }
        public long TurnedOffDevicesCount { get; set; }
        public long OnlineDevicesCount { get; set; }
        public long OnlineWithErrorsDevicesCount { get; set; }
        public long OnlineWithWarningsDevicesCount { get; set; }
        public long AllDevicesCount { get; set; }
        public string[] Tags { get; set; }
    }
}
