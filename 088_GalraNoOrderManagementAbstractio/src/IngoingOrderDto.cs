/*
 * Carries only a user id for an ingoing order request, the same shape as the open and decline
 * payloads.
 */
using System;

namespace GalraNo.OrderManagement.Abstractions.Models
{
    public class IngoingOrderDto
    {
        public Guid UserId { get; set; }
    }
}
