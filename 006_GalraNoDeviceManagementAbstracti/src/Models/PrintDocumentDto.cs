/*
 * Print job record for a device: the file, who created it and when, and a status with a
 * description. The Id property satisfies IModelWithId.
 */
using System;
using GalraNo.Common.Models.Interfaces;
using GalraNo.DeviceManagement.Domain.Shared.Enums;

namespace GalraNo.DeviceManagement.Abstractions.Models
{
    public class PrintDocumentDto : IModelWithId
    {
        public Guid Id { get; set; }
        public Guid DeviceId { get; set; }
        public Guid FileId { get; set; }
        public string FileName { get; set; }
        /// <summary>
        /// CreatedBy is a Guid; the display name travels separately in CreatedByFullName.
        /// </summary>
        public Guid CreatedBy { get; set; }
        public string CreatedByFullName { get; set; }
        public DateTime CreatedDate { get; set; }
        public string Description { get; set; }
        public PrintDocumentStatus Status { get; set; }
    }
}
