/*
 * Terminal creation input that adds an optional, nullable company id to the shared fields.
 */
using System;

namespace GalraNo.OrderManagement.Abstractions.Models.PaymentTerminals
{
    public sealed class PaymentTerminalCreateDto : PaymentTerminalBaseProperties
    {
        public Guid? CompanyId { get; set; }
    }
}
