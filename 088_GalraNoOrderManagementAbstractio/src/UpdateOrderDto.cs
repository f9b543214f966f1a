/*
 * Order update input with the external reference, price and storage ids; it has no CreatedBy
 * field, unlike the create input.
 */
using System;

namespace GalraNo.OrderManagement.Abstractions.Models
{
    public class UpdateOrderDto
    {
        public string ExternalId { get; set; }
        public decimal Price { get; set; }
        public Guid[] StoragesIds { get; set; }
    }
}
