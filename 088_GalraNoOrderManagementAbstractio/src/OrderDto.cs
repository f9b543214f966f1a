/*
 * Read model of an order: its Guid Id, external reference, linked storage ids, price and an
 * OrderStatus value from the shared domain enums. Unlike the create input it does not carry the
 * creating user's id.
 */
using System;
using GalraNo.OrderManagement.Domain.Shared.Enums;

namespace GalraNo.OrderManagement.Abstractions.Models
{
    public class OrderDto
    {
        public Guid Id { get; set; }
        public string ExternalId { get; set; }
        public Guid[] StoragesIds { get; set; }
        public decimal Price { get; set; }
        public OrderStatus Status { get; set; }
    }
}
