/*
 * Input for a report: a terminal id and free text, with an optional location id that may be left
 * null.
 */
using System;

namespace GalraNo.OrderManagement.Abstractions.Models
{
    public class CreateReportDto
    {
        public string TerminalId { get; set; }
        public string Text { get; set; }
        public Guid? LocationId { get; set; }
    }
}
