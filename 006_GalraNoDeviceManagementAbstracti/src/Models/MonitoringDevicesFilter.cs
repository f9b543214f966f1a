/*
 * Criteria for selecting monitored devices by group, company, status and a text query.
 */
using System;
using GalraNo.DeviceManagement.Domain.Shared.Enums;
using System.Collections.Generic;

namespace GalraNo.DeviceManagement.Abstractions.Models
{
    public class MonitoringDevicesFilter
    {
        /// <summary>
        /// The HashSet properties collapse duplicate ids or statuses, and any of them may be left
        /// null.
        /// </summary>
        public HashSet<Guid> GroupsIds { get; set; }
        public HashSet<Guid> CompaniesIds { get; set; }
        public HashSet<DeviceStatus> Statuses { get; set; }
        public bool ExcludeOutOfMonitoring { get; set; }
        public string QueryFilter { get; set; }
    }
}
