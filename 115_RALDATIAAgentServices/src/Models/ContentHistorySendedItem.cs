using System;
using GalraNo.Common.Domain.Abstractions.Enums;
using GalraNo.Common.Domain.Enums;

namespace RALDATIA.Agent.Services.Models
{
    /// <summary>
    /// A content play whose start was recorded; RecivedId is the id the platform answered the start
    /// with (empty when the start was not sent).
    /// </summary>
    public class ContentHistorySendedItem
    {
        public Guid RecivedId { get; set; }
        public Guid? Id { get; set; }
        public Guid? ParentId { get; set; }
        public Guid ContentId { get; set; }
        public ContentType ContentType { get; set; }
        public ContentPlayType ContentPlayType { get; set; }
        public DateTime StartDateTime { get; set; }
        public OrderItemType? OrderItemType { get; set; }
        public Guid? OrderItemId { get; set; }
    }
}
