using System;
using GalraNo.Common.Models.Interfaces;

namespace GalraNo.EventsManagement.Abstractions.Models
{
    /// <summary>
    /// Represents a DTO (Data Transfer Object) for a visit type.
    /// Inherits from VisitTypeProperties and implements IModelWithId.
    /// </summary>
    public class VisitTypeDto : VisitTypeProperties, IModelWithId
    {
        /// <summary>
        /// Gets or sets the unique identifier for the visit type.
        /// </summary>
        public Guid Id { get; set; }
    }
}
