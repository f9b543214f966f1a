/*
 * Wraps the last receipt number as a 64-bit long so it can be passed as an object.
 */
namespace GalraNo.OrderManagement.Abstractions.Models
{
    public class LastReceiptNumberDto
    {
        public long LastReceiptNumber { get; set; }
    }
}
