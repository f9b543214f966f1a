/*
 * Pairs a record Id, required by IModelWithId, with the file Id it points to.
 */
using System;
using GalraNo.Common.Models.Interfaces;
using GalraNo.DeviceManagement.Domain.Shared.Enums;

namespace GalraNo.DeviceManagement.Abstractions.Models
{
    public class PrintDocumentFileDto : IModelWithId
    {
        public Guid Id { get; set; }
        public Guid FileId { get; set; }
    }
}
