/*
 * Input for creating an order: an external reference string, the Guid ids of the storages tied to
 * it, a decimal price and the id of the user who creates it.
 */
using System;

namespace GalraNo.OrderManagement.Abstractions.Models
{
    public class CreateOrderDto
    {
        public string ExternalId { get; set; }
        public Guid[] StoragesIds { get; set; }
        public decimal Price { get; set; }
        public Guid CreatedBy { get; set; }
    }
}
