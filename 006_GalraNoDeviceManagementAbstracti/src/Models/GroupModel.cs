/*
 * Group write shape in which managers and the company are referenced by Guid, with CompanyId
 * optional.
 */
using System;

namespace GalraNo.DeviceManagement.Abstractions.Models
{
    public class GroupModel
    {
        public Guid GroupId { get; set; }
        public Guid? CompanyId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public Guid[] ManagerIds { get; set; }
        public string[] Tags { get; set; }
    }
}
