/*
 * Terminal read model: the shared Name and TerminalId plus a Guid Id. TerminalId is a string and
 * is separate from this Id.
 */
using System;
using GalraNo.OrderManagement.Abstractions.Models.PaymentTerminals;
using GalraNo.OrderManagement.Domain.Shared.Enums;

namespace GalraNo.OrderManagement.Abstractions.Models.PaymentTerminals
{
    public sealed class PaymentTerminalDto : PaymentTerminalBaseProperties
    {
        public Guid Id { get; set; }
    }
}
