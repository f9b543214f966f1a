/*
 * Carries a category's id, name, description, resource status and modification time, exposing the
 * id through IModelWithId.
 */
using System;
using GalraNo.RoomBooking.Domain.Shared;

namespace GalraNo.RoomBooking.Abstractions.Models
{
    public sealed class CategoryDto
        : Common.Models.Interfaces.IModelWithId
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public ResourceStatus Status { get; set; }
        public DateTime ModifiedDate { get; set; }
    }
}
