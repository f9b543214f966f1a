/*
 * Links a content id and an OrderItemType to a string order id; the empty constructor leaves all
 * three at defaults, the other sets them together.
 */
using System;
using GalraNo.Common.Domain.Abstractions.Enums;

namespace GalraNo.ProjectManagement.Abstractions.Models
{
    public class ContentOrderIdDto
    {
        public ContentOrderIdDto(){}

        public ContentOrderIdDto(Guid id, OrderItemType orderItemType, string orderId)
        {
            Id = id;
            Type = orderItemType;
            OrderId = orderId;
        }

        public Guid Id { get; set; }

        public OrderItemType Type { get; set; }

        public string OrderId { get; set; }
    }
}
