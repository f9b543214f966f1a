/*
 * Request body for declining an order, naming only the user who performs it.
 */
using System;

namespace GalraNo.OrderManagement.Abstractions.Models
{
    public class DeclineOrderDto
    {
        public Guid UserId { get; set; }
    }
}
