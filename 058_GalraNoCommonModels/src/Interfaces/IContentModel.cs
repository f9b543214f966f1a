using System;
using GalraNo.Common.Domain.Enums;

namespace GalraNo.Common.Models.Interfaces
{
    /// <summary>
    /// Common fields of any content reference.
    /// </summary>
    public interface IContentModel
    {
        /// <summary>
        /// Id of Content
        /// </summary>
        Guid ContentId { get; set; }
        
        /// <summary>
        /// Title of Content
        /// </summary>
        string ContentTitle { get; set; }
        
        /// <summary>
        /// Type of current content
        /// </summary>
        ContentType ContentType { get; set; }
    }
}
