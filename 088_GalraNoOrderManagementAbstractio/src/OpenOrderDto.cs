/*
 * Request body for opening an order, carrying only the acting user's id.
 */
using System;

namespace GalraNo.OrderManagement.Abstractions.Models
{
    public class OpenOrderDto
    {
        public Guid UserId { get; set; }
    }
}
